/*
 * Counts harmless creatures as a singleton and fires onValueChanged with (alive, total, dead)
 * after each change.
 */
using UnityEngine;
using UnityEngine.Events;

public class HarmlessEntityManager : MonoBehaviour
{
    public static HarmlessEntityManager inst;

    public UnityEvent<int,int,int> onValueChanged;

    public int aliveCnt;
    public int totalCnt;
    public int deadCnt;

    void Awake() {
        inst = this;
    }

    public void AddEnemyCnt() { 
        aliveCnt++;
        totalCnt++;
        onValueChanged.Invoke(aliveCnt, totalCnt, deadCnt);
    }

    public void EnemyDied() {
        aliveCnt--;
        deadCnt++;
        onValueChanged.Invoke(aliveCnt, totalCnt, deadCnt);
        // Only the first death starts the HARMLESS_KILLED dialog; later deaths only update the
        // counts.
        if (deadCnt == 1) {
            GameController.instance.OnFirstHarmlessEnemyKilled();
        }
    }
}
