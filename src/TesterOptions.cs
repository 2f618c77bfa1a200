/// <summary>
/// Switches that speed up testing; both off in a release.
/// </summary>
public static class TesterOptions
{
    public static bool IsTestActive = false;
    public static bool UnlockTheLevels = false;
}
