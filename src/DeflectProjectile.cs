/*
 * Gives the player a timed deflect. Deflect checks the cooldown and marks an ability in progress,
 * so PlayerControls ignores other inputs. A coroutine then swaps the weapon for the deflect
 * animation and enables the trigger area for 0.22 scaled seconds. Projectiles that enter the area
 * while it is enabled are turned around and retargeted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeflectProjectile : MonoBehaviour
{
    public Collider2D deflectArea;

    public Animator deflectAnimation;
    public EOType myEotype;

    public CooldownTracker cooldown;

    public GameObject staticWeapon;

    public AudioSource deflectSound;


    public void Deflect()
    {
        if(cooldown.IsReady()){
            cooldown.Set();
            PlayerControls.player.AbilityInProgress = true;
            StartCoroutine(DeflectCoroutine());

        }

    }

    private IEnumerator DeflectCoroutine(){
        staticWeapon.SetActive(false);
        deflectAnimation.gameObject.SetActive(true);
        deflectAnimation.Play("deflect");
        
        deflectSound.Play();
        
        var scale = transform.localScale;
        transform.localScale = Vector3.zero;
        deflectArea.enabled = true;
        transform.localScale = scale;

        yield return new WaitForSeconds(0.22f);

        deflectArea.enabled = false;
        deflectAnimation.gameObject.SetActive(false);
        staticWeapon.SetActive(true);
        PlayerControls.player.AbilityInProgress = false;
    }
    private void OnTriggerEnter2D(Collider2D other) {
        if(!deflectArea.enabled)
            return;
        
        if(other.TryGetComponent<RangedProjectile>(out var projectile)){
            // The new target comes from myEotype, not from the projectile's current target: with
            // myEotype PLAYER, every deflected shot is set to ENEMY.
            projectile.ChangeTarget(TargetSwapper(myEotype));
            projectile.transform.right = -projectile.transform.right;
            Debug.Log("Projectile Collided " + projectile.name);
        }
    }

    /// <summary>
    /// Swaps PLAYER and ENEMY; any other value comes back unchanged.
    /// </summary>
    private EOType TargetSwapper(EOType targetType){
        if(targetType == EOType.PLAYER){
            return EOType.ENEMY;
        }
        else if(targetType == EOType.ENEMY){
            return EOType.PLAYER;
        }

        return targetType;
    }
}
