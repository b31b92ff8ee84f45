/*
 * Fires a ranged weapon after checking and setting its cooldown. A coroutine hides the static
 * weapon and plays rangedStart. After 0.21 scaled seconds it spawns a RangedProjectile at
 * shootPoint and aims its right axis at the target, then restores the weapon 0.09 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RangedAttack : MonoBehaviour {
    public float dmg = 1f;
    public float speed = 5f;
    public CooldownTracker cd;
    public LayerMask playerAttackLayer;

    public Transform shootPoint;
    public Animator animator;
    public RangedProjectile prefab;

    public GameObject staticWeapon;

    Camera cam;

    public void Start(){
        cam = Camera.main;
    }

    public void Attack(EOType targetType){
        
        if(cd.IsReady()){
            cd.Set();
            // Only the player's own shot, at enemies, blocks the player's other abilities.
            if(targetType == EOType.ENEMY)
                PlayerControls.player.AbilityInProgress = true;
            StartCoroutine(AttackCoroutine(targetType));
        }
    }


    IEnumerator AttackCoroutine(EOType targetType){
        staticWeapon.SetActive(false);
        animator.gameObject.SetActive(true);
        animator.Play("rangedStart");
        yield return new WaitForSeconds(0.21f);
        var result = Instantiate(prefab);
        // Until Setup runs, the projectile has zero speed and zero damage.
        result.Setup(dmg, speed, targetType);
        result.transform.position = shootPoint.position;
        
        // Aim uses the mouse position at release, not at the key press; a shot at the player aims at
        // the player.
        Vector3 aimPoint = targetType == EOType.PLAYER ? PlayerControls.player.transform.position : cam.ScreenToWorldPoint(Input.mousePosition);
        // With the mouse's z of 0, ScreenToWorldPoint returns the camera's z, so z is zeroed to
        // aim in the 2D plane.
        aimPoint.z = 0f;
        Vector3 aimDirection = aimPoint - shootPoint.position;

        float angle = Mathf.Atan2(aimDirection.y, aimDirection.x) * Mathf.Rad2Deg;
        // RangedProjectile moves along its right axis, so this rotation about z sends it toward
        // aimPoint.
        result.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        yield return new WaitForSeconds(0.09f);
        
        staticWeapon.SetActive(true);
        animator.gameObject.SetActive(false);
        if(targetType == EOType.ENEMY)
            PlayerControls.player.AbilityInProgress = false;
    }
    
}
