/*
 * Awake schedules destruction after lifetime, and Update moves the projectile each frame. The
 * trigger handler damages the matching side, lets the shot pass the other side and the player's
 * child colliders, and stops on anything else.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Travels along its right axis and damages only the side stored in target.
/// </summary>
public class RangedProjectile : MonoBehaviour {
    float damage;
    float speed;
    EOType target;

    public float lifetime;

    public AudioSource onCreateSound;

    public AudioSource onImpactSound;

    public UnityEvent onHit;

    public void Setup(float damage, float speed, EOType target) {
        this.damage = damage;
        this.speed = speed;
        this.target = target;
    }

    public void ChangeTarget(EOType newTarget){
        target = newTarget;
    }

    public void Update() {
        Vector3 direction = transform.right;
        transform.position += direction * speed * Time.deltaTime;
    }

    private void Awake() {
        Destroy(gameObject,lifetime);

    }

    private void OnTriggerEnter2D(Collider2D collision) {
        // A hit on the side named in target deals damage, then falls through to destruction; the
        // other side returns early, so the shot flies on.
        if(collision.TryGetComponent<PlayerControls>(out var player)) {
            if(target == EOType.PLAYER){
                player.RecieveDamage(damage);
                if(onImpactSound != null){
                    // PlayClipAtPoint plays from a temporary object, so the sound outlives the
                    // projectile.
                    AudioSource.PlayClipAtPoint(onImpactSound.clip, transform.position);
                }
            }
            else{
                return;
            }
        }
        
        else if(collision.TryGetComponent<IEnemy>(out var enemy)) {
            if(target == EOType.ENEMY){
                enemy.ReceiveDamage(damage);
                if(onImpactSound != null){
                    AudioSource.PlayClipAtPoint(onImpactSound.clip, transform.position);
                }
            }
            else{
                return;
            }
        }
        else if(collision.GetComponentInParent<PlayerControls>()){
            return;
        }
        StartCoroutine(DelayedDestroy());
    }

    IEnumerator DelayedDestroy() {
        onHit.Invoke();
        // Disabling the collider first stops a second hit during the 0.1 s before destruction.
        GetComponent<Collider2D>().enabled = false;
        yield return new WaitForSeconds(0.1f);
        
        Destroy(this.gameObject);
    }
}
