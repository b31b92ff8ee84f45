/*
 * Spawns an enemy projectile displacement units ahead of body along its facing, with body's
 * rotation so it flies that way. The cooldown gates each shot, and z is dropped to 0.
 */
using UnityEngine;

public class RangedAttackAI : MonoBehaviour {
    public float dmg = 1f;
    public float speed = 5f;
    public CooldownTracker cd;
    public LayerMask playerAttackLayer;

    public Transform body;
    public RangedProjectile prefab;

    public float displacement = 1.5f;

    public void Attack(EOType targetType){
        
        if(cd.IsReady()){
            cd.Set();
            
            var pos = transform.position + body.transform.rotation * Vector3.right * displacement;
            var result = Instantiate(prefab, new Vector3(pos.x, pos.y), body.transform.rotation);
            result.Setup(dmg, speed, targetType);
        }
    }
    
}
