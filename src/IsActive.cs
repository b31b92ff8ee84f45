/// <summary>
/// Whether an enemy has noticed the player, or is dead.
/// </summary>
public enum IsActive
{
    NO,
    YES,
    DEAD
}
