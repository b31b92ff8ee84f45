/*
 * Runs the level as a state machine held in the static state. Awake publishes the singleton and
 * sets UNDEFINED, and Start moves on to STARTING_DIALOG. Dialog states stop time and player input
 * while DialogController plays their file; when it ends, GetNextExpectedState picks FIRST_TEST for
 * play or QUIT for the start scene. Enemies, the player and the exit call the On* methods to jump
 * into the matching state.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public PlayerControls playerControls;
    public PlayerMovement playerMovement;
    public DialogController dialog;
    public string startingDialogFile;
    public string harmlessKilledDialogFile;
    public string playerKilledDialogFile;
    public string playerWonDialogFile;
    public string playerLostDialogFile;
    public string bossDiedDialogFile;
    public UnityEvent onGamePause;

    public GameObject sceneExit;

    public GameObject pauseMenu;
    
    public static EGameState state {
        get; private set;
    }

    public static GameController instance {
        get;
        private set;
    }

    private void Awake() {
        instance = this;
        state = EGameState.UNDEFINED;
    }
    // Start is called before the first frame update
    void Start()
    {
        this.ChangeToState(GetNextExpectedState());
    }

    private void Update() {
        if(Input.GetKeyDown(KeyCode.Escape)){
            // Escape opens the pause menu in any state, including during a dialog, where Resume
            // leaves time stopped.
            PauseGame();
            pauseMenu.SetActive(true);
        }
    }

    public void PauseGame(){
        // Listeners run before time stops; PlayerMovement uses this to silence footsteps.
        onGamePause.Invoke();
        Time.timeScale = 0f;
    }

    public void UnpauseGame(){
        Time.timeScale = 1f;
    }

    public void LeaveScene(){
        SceneManager.LoadScene("StartScene");
    }

    public void Resume(){
        // A dialog keeps the game paused until it ends.
        if(state == EGameState.FIRST_TEST)
            UnpauseGame();
        pauseMenu.SetActive(false);
    }

    /// <summary>
    /// Records the new state, then starts its action; the state is set before SetupDialog, so a
    /// dialog whose file is missing moves on from the new state.
    /// </summary>
    public void ChangeToState(EGameState newState){
        GameController.state = newState;
        switch(newState){
            case EGameState.STARTING_DIALOG:
                SetupDialog(this.startingDialogFile);
                break;
            case EGameState.HARMLESS_KILLED:
                SetupDialog(this.harmlessKilledDialogFile);
                break;
            case EGameState.FIRST_TEST:
                this.EnablePlayerInput();
                UnpauseGame();
                break;
            case EGameState.END_PLAYERDIED:
                SetupDialog(this.playerKilledDialogFile);
                break;
            case EGameState.BOSS_DIED:
                SetupDialog(this.bossDiedDialogFile);
                break;
            case EGameState.END_GOOD:
                SetupDialog(this.playerWonDialogFile);
                break;
            case EGameState.END_BAD:
                SetupDialog(this.playerLostDialogFile);
                break;
            case EGameState.QUIT:
                SceneManager.LoadScene("StartScene");
                break;
        }
    }

    private void SetupDialog(string filename){
        // Pausing and disabling input must come before Setup. On a missing file, Setup calls
        // ChangeToState at once, and FIRST_TEST there re-enables input and unpauses, which the
        // reverse order would undo. Next then shows the first entry, or returns at once when no
        // file was read.
        PauseGame();
        this.DisablePlayerInput();
        dialog.Setup(filename);
        dialog.Next();
    }

    public EGameState GetNextExpectedState(){
        // FIRST_TEST and QUIT fall to the default and give UNDEFINED, which ChangeToState only
        // records.
        switch(state){
            case EGameState.HARMLESS_KILLED:
            case EGameState.STARTING_DIALOG:
            case EGameState.BOSS_DIED:
                return EGameState.FIRST_TEST;
            case EGameState.END_PLAYERDIED:
            case EGameState.END_GOOD:
            case EGameState.END_BAD:
                return EGameState.QUIT;
            case EGameState.UNDEFINED:
                return EGameState.STARTING_DIALOG;
            default:
                return EGameState.UNDEFINED;
        }
    }

    public void OnFirstHarmlessEnemyKilled(){
        this.ChangeToState(EGameState.HARMLESS_KILLED);
    }

    public void OnPlayerDied(){

        this.ChangeToState(EGameState.END_PLAYERDIED);
    }

    public void OnBossDied(){
        Debug.Log("Boss died");
        // The exit is enabled before the dialog starts, so it is there once play resumes.
        sceneExit.SetActive(true);
        this.ChangeToState(EGameState.BOSS_DIED);
    }

    public void OnSceneExit(){
        var deadCnt = (float)HarmlessEntityManager.inst.deadCnt;
        var totalCnt = (float)HarmlessEntityManager.inst.totalCnt;
        // The share of harmless creatures killed picks the ending: 5 of 10 gives 0.5 and END_BAD,
        // while 4 of 10 gives 0.4 and END_GOOD. With none counted, 0/0 is NaN, the comparison is
        // false and the ending is good.
        if(deadCnt/totalCnt > 0.49){
            this.ChangeToState(EGameState.END_BAD);
        }
        else{
            this.ChangeToState(EGameState.END_GOOD);
        }
    }


    public void DisablePlayerInput(){
        playerMovement.enabled = false;
        playerControls.enabled = false;
    }

    public void EnablePlayerInput(){
        playerMovement.enabled = true;
        playerControls.enabled=true;
    }

}
