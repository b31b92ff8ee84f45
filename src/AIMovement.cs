/*
 * Runs a ranged enemy on top of BaseEnemy's per-frame direction and distance. It idles until a ray
 * within detectionR finds the player. From then on, each frame it either fires through
 * RangedAttackAI or steers its NavMeshAgent. Firing needs three things: a clear line to the
 * player, a current facing that also hits the player, and the coroutine cooldown. ReceiveDamage
 * ends all of this by marking the enemy DEAD.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AIMovement : BaseEnemy, IEnemy
{
    
    
    RangedAttackAI rangedAttack;
    public string name = "Reg";

    public override void Start()
    {
        base.Start();
        rangedAttack = gameObject.GetComponent<RangedAttackAI>();
    }

    private bool ableToShoot = true;

    public override void Update()
    {
        if(isActive == IsActive.DEAD)
            return;
        base.Update();
        if(isActive == IsActive.YES){
            Attack();
        }
        else{
            // Nothing here sets isActive back to NO, so once the player is seen the enemy keeps
            // hunting.
            DetectPlayer(detectionR);
        }
        
    }

    /// <summary>
    /// Within threshold, it fires when ready and facing the player. Otherwise it moves to distance
    /// - threshold along the line: 3 units closer at distance 8 with threshold 5, or 2 units back
    /// at distance 3. With the line blocked, it heads straight for the player's position.
    /// </summary>
    public void Attack(){

        if(IsShotAvailable()){
            if (distance <= threshold && ableToShoot && IsShotDirect())
            {
                // A shot happens only when both this flag and RangedAttackAI's own cd allow it.
                rangedAttack.Attack(EOType.PLAYER);
                StartCoroutine(ShootCooldown());
            }
            else{
                agent.SetDestination((Vector2)agent.transform.position + (Vector2)direction * (distance - threshold));
            }
        }
        else{
            agent.SetDestination((Vector2)agent.transform.position + (Vector2)direction * distance);
        }
    }

    private void OnDrawGizmos() {
        Gizmos.DrawRay(transform.position + transform.rotation * Vector3.right * displacement, transform.right);
        Gizmos.color = Color.red;
        Gizmos.DrawRay(transform.position + direction * displacement, direction);
    }

    //zistuje ci je za mnou steny
    private bool IsShotDirect(){
        // The ray has no length limit, so a wall hit first fails the test.
        var hit = Physics2D.Raycast(transform.position + transform.rotation * Vector3.right * displacement, transform.right);
        if(hit.collider != null && hit.collider.tag.Equals("Player")){
            return true;
        }
        else{
            return false;
        }
    }

    //zistuje ci je pred mnou steny
    private bool IsShotAvailable(){
        var hit = Physics2D.Raycast(transform.position + direction * displacement, direction);
        if(hit.collider != null && hit.collider.tag.Equals("Player")){
            return true;
        }
        else{
            return false;
        }
    }

    /// <summary>
    /// Scaled wait, so this cooldown stops while the game is paused with timeScale 0.
    /// </summary>
    private IEnumerator ShootCooldown(){
        ableToShoot = false;
        yield return new WaitForSeconds(shotCooldown);
        ableToShoot = true;
    }

    //zisti ci v skene sa nachadza hrac
    public void DetectPlayer(float detectionRadius){
        var hit = Physics2D.Raycast(transform.position + direction * displacement, direction, detectionRadius);
        if(hit.collider != null && hit.collider.tag.Equals("Player")){
            isActive = IsActive.YES;
        }
    }

    public void ReceiveDamage(float damage){
        hp.TakeDamage(damage);
        if(hp.IsDepleted){
            isActive = IsActive.DEAD;
            PlayerControls.player.hp.Heal(0.5f);
            var spriteRenderer = transform.GetComponentInChildren<SpriteRenderer>();
            transform.GetComponentInChildren<BoxCollider2D>().enabled = false;
            spriteRenderer.sprite = replacementDead;
            agent.updatePosition = false;

            // This reads the class's own name field, which is "Reg" by default.
            if(this.name == "Boss"){
                GameController.instance.OnBossDied();
            }
        }
    }
}
