/*
 * Handles the player's melee swing. When the cooldown is ready, Attack restarts it, flags an
 * ability in progress on PlayerControls.player and starts a coroutine. The coroutine hides the
 * static weapon, shows the slash animation and enables the hit collider for 0.2 s, then restores
 * all three and clears the flag. While the collider is enabled, each entering collider with an
 * IEnemy takes damage.
 */
using System.Collections;
using UnityEngine;

public class SlashAttack : MonoBehaviour
{
    public float damage = 1f;

    public CooldownTracker cooldown;

    public Collider2D slashArea;

    public Animator slashAnimation;

    public GameObject staticWeapon;

    public void Attack()
    {
        if(cooldown.IsReady()){
            cooldown.Set();
            PlayerControls.player.AbilityInProgress = true;
            StartCoroutine(SlashCoroutine());
        }
    }

    private IEnumerator SlashCoroutine(){
        staticWeapon.SetActive(false);
        slashAnimation.gameObject.SetActive(true);
        slashAnimation.Play("slash");
        slashArea.enabled = true;

        // The slash window lasts 0.2 s of scaled time.
        yield return new WaitForSeconds(0.2f);

        slashArea.enabled = false;
        slashAnimation.gameObject.SetActive(false);
        staticWeapon.SetActive(true);
        PlayerControls.player.AbilityInProgress = false;
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if(!slashArea.enabled)
            return;

        if(other.TryGetComponent<IEnemy>(out var enemy)){
            enemy.ReceiveDamage(damage);
        }
    }
}
