/// <summary>
/// The side a projectile hurts.
/// </summary>
public enum EOType
{
    PLAYER,
    ENEMY
}
