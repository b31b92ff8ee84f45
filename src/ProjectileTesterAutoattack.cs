/*
 * Fires RangedAttack at the player every attackRate scaled seconds, each coroutine starting the
 * next; the weapon's cooldown can still drop shots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileTesterAutoattack : MonoBehaviour
{
    public float attackRate = 1.0f;

    private void Start()
    {
        StartCoroutine(Shoot());
    }
    IEnumerator Shoot(){
        yield return new WaitForSeconds(attackRate);
        GetComponent<RangedAttack>().Attack(EOType.PLAYER);
        StartCoroutine(Shoot());
    }
}
