using UnityEngine;

public class PlayerControls : MonoBehaviour {
    public SlashAttack slash;
    public RangedAttack ranged;
    public DeflectProjectile deflect;

    public HealthTracker hp;
    public float MaxHP;

    public SpriteRenderer mainBodyRenderer;

    public Sprite spriteCharacterDead;

    public AudioSource[] onHitSounds;

    public bool Immunity = false;

    public static PlayerControls player;

    public bool AbilityInProgress;

    private void Awake() {
        player = this;
        this.hp = new HealthTracker(this.MaxHP);
    }

    // Update is called once per frame
    void Update() {
        // Because of the else if, a click and E in the same frame only slash.
        if(Input.GetKeyDown(KeyCode.Mouse0) && !AbilityInProgress) {
            Debug.Log("attacking");
            slash.Attack();
        } else if(Input.GetKeyDown(KeyCode.E) && !AbilityInProgress) {
            Debug.Log("ranged");
            ranged.Attack(EOType.ENEMY);
        }

        if(Input.GetKeyDown(KeyCode.Q) && !AbilityInProgress) {
            Debug.Log("deflect skill");
            deflect.Deflect();
        }

        if(Input.GetKeyDown(KeyCode.I)){
            Immunity = !Immunity;
        }
    }

    /// <summary>
    /// Called directly, this still runs while the component is disabled during dialogs.
    /// </summary>
    public void RecieveDamage(float damage){
        if(this.Immunity)
            return;
        hp.TakeDamage(damage);
        onHitSounds[Random.Range(0, onHitSounds.Length)].Play();
        if(hp.IsDepleted){
            // Every child sprite is hidden, then only the main body is shown again, as the dead
            // sprite.
            foreach(var spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
            {
              spriteRenderer.enabled = false;
            }
            mainBodyRenderer.enabled = true;
            mainBodyRenderer.sprite = spriteCharacterDead;
            mainBodyRenderer.transform.localPosition = new Vector3(0.5f, 0f, 0f);
            mainBodyRenderer.transform.localScale = new Vector3 (0.4f, 0.4f, 1f);
            GameController.instance.OnPlayerDied();
            Debug.Log("Player died");
        }
    }
}
