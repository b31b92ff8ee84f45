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
        
        // Cooldown ties the attack rate to cd.duration in scaled time.
        if(cd.IsReady()){
            cd.Set();
            PlayerControls.player.AbilityInProgress = true;
            StartCoroutine(AttackCoroutine(targetType));
        }
    }


    /// <summary>
    /// Plays the wind-up, releases the projectile after 0.21 s and restores the weapon 0.09 s
    /// later.
    /// </summary>
    IEnumerator AttackCoroutine(EOType targetType){
        staticWeapon.SetActive(false);
        animator.gameObject.SetActive(true);
        animator.Play("rangedStart");
        yield return new WaitForSeconds(0.21f);
        var result = Instantiate(prefab);
        result.Setup(dmg, speed, targetType);
        result.transform.position = shootPoint.position;
        
        // Aim uses the mouse position at release, not at the key press.
        Vector3 mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0f;
        Vector3 aimDirection = mousePos - shootPoint.position;

        float angle = Mathf.Atan2(aimDirection.y, aimDirection.x) * Mathf.Rad2Deg;
        result.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        yield return new WaitForSeconds(0.09f);
        
        staticWeapon.SetActive(true);
        animator.gameObject.SetActive(false);
        PlayerControls.player.AbilityInProgress = false;
    }
    
}
