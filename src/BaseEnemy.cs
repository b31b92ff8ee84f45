/*
 * Holds shared enemy state. Start creates health from MaxHP, finds the Player-tagged object and
 * sets the NavMeshAgent up for 2D. Update refreshes direction, angle and distance each frame, and
 * derived classes read these after calling base.
 */
using UnityEngine;
using UnityEngine.AI;

public abstract class BaseEnemy : MonoBehaviour{

    public float displacement = 1.5f;
    public Sprite replacementDead;

    public float MaxHP = 5f;
    protected HealthTracker hp;

    protected GameObject target;
    protected NavMeshAgent agent;
    
    public float detectionR = 7f;

    public float threshold = 5f;
    public float rotationSpeed = 1.5f;

    public float shotCooldown = 2f;

    protected float distance;
    protected Vector3 direction;
    protected float angle;

    protected IsActive isActive = IsActive.NO;

    public virtual void Start(){
        hp = new HealthTracker(MaxHP);
        target = GameObject.FindGameObjectWithTag("Player");
        agent = GetComponent<NavMeshAgent>();
        agent.updateRotation = false;
        agent.updateUpAxis = false;
    }

    public virtual void Update(){
        direction = target.transform.position - agent.transform.position;
        direction.Normalize();

        angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        distance = Vector2.Distance(agent.transform.position, target.transform.position);
        // Lerp turns rotationSpeed * deltaTime of the way each frame, for example 1.5 * 0.02 = 3%
        // at 50 fps. With timeScale 0, deltaTime is 0, so turning stops.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.AngleAxis(angle, Vector3.forward), rotationSpeed * Time.deltaTime);
    }
}
