/*
 * Runs a harmless creature that wanders around its start point, flees from the player when hit,
 * and changes visuals at half health and at death. Start registers it with HarmlessEntityManager.
 * Its death reports back there and heals the player.
 */
using UnityEngine;
using UnityEngine.AI;

public class HarmlessEntity : MonoBehaviour, IEnemy {
    public float MaxHealth;
    HealthTracker health;

    public NavMeshAgent agent;
    public float roamRadius;

    public GameObject healthy, damaged, dead;

    public float healOnDeath = 1f;

    public Collider2D coll;

    Vector3 startPos;

    public void ReceiveDamage(float damage) {
        // A dead creature takes no further hits, so its death is counted once.
        if(health.IsDepleted)
            return;
        health.TakeDamage(damage);

        Vector3 fleeDirection = transform.position - PlayerControls.player.transform.position;
        agent.SetDestination(transform.position + fleeDirection.normalized * 10);

        // With MaxHealth 3, two points of damage leave 1, which is below 1.5, so the damaged
        // visual replaces the healthy one.
        if (health.Health < health.MaxHealth / 2) {
            healthy.SetActive(false);
            damaged.SetActive(true);
        }

        if(health.IsDepleted) {
            HarmlessEntityManager.inst.EnemyDied();
            PlayerControls.player.hp.Heal(healOnDeath);

            agent.enabled = false;
            coll.enabled = false;
            // A one-hit kill turns damaged on in the check above, so it is turned off again here.
            damaged.SetActive(false);
            dead.SetActive(true);

            GetComponent<AudioSource>().Stop();
        }
    }

    void Start() {
        health = new HealthTracker(MaxHealth);
        HarmlessEntityManager.inst.AddEnemyCnt();
        startPos = transform.position;

        agent.updateRotation = false;
        agent.updateUpAxis = false;

        agent.SetDestination(PickDestination());
    }

    private Vector3 PickDestination() {
        Vector2 dir = Random.insideUnitCircle.normalized;
        Vector3 dir3 = new Vector3(dir.x, dir.y);
        // The destination lies 0 to roamRadius from the start point, not from the current
        // position.
        return startPos + dir3 * Random.Range(0,roamRadius);
    }

    // Update is called once per frame
    void Update() {
        if (!health.IsDepleted && agent.remainingDistance < .2) {
            agent.SetDestination(PickDestination());
        }
    }

    public void DetectPlayer(float detectionRadius) {
    }

    public void Attack() {
    }
}
