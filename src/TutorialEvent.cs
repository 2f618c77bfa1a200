/// <summary>
/// What a tutorial step waits for.
/// </summary>
public enum TutorialEvent
{
    ItemUnlocked,
    ItemDropped,
    CellTapped,
    Swiped
}
