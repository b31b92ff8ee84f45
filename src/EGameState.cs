/// <summary>
/// Story states driven by GameController.
/// </summary>
public enum EGameState
{
    UNDEFINED,
    STARTING_DIALOG,
    HARMLESS_KILLED,
    FIRST_TEST,
    END_PLAYERDIED,
    BOSS_DIED,
    END_GOOD,
    END_BAD,
    QUIT
}
