/// <summary>
/// What the cheat menu unlocks.
/// </summary>
[System.Serializable]
public class CheaterOptions
{
    public bool EnableExpUnlock;
}
