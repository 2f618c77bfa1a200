using UnityEngine;

/// <summary>
/// The cheat menu of test builds; off unless IsActive is set.
/// </summary>
public class Cheater : MonoBehaviour
{
    public static bool IsActive;
    public static Cheater Instance;

    public CheaterOptions CheaterOptions;

    private void Awake()
    {
        Instance = this;
    }
}
