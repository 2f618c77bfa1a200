using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts game events towards the achievements.
/// </summary>
public static class AchievementUpdateHelper
{
    /// <summary>
    /// One more upgrade star; skipped when the scene has no AchievementManager.
    /// </summary>
    public static void UpdateUpgradeStars()
    {
        AchievementManager achievementManager = Object.FindObjectOfType<AchievementManager>();

        if (achievementManager != null)
        {
            achievementManager.UpdateAchievements(new Dictionary<string, int> { { "upgrade_star", 1 } });
        }
    }
}
