using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps each achievement's progress in the saves.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    private const string achievementKeyPrefix = "Achievement_";

    /// <summary>
    /// Adds each count to that achievement's saved progress.
    /// </summary>
    public void UpdateAchievements(Dictionary<string, int> achievementCounts)
    {
        foreach (KeyValuePair<string, int> achievement in achievementCounts)
        {
            string key = achievementKeyPrefix + achievement.Key;
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + achievement.Value);
        }
        PlayerPrefs.Save();
    }
}
