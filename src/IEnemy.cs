/// <summary>
/// Anything the player's slash and projectiles can hurt.
/// </summary>
public interface IEnemy
{
    void ReceiveDamage(float damage);
    void DetectPlayer(float detectionRadius);
    void Attack();
}
