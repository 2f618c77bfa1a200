/*
 * Holds per-level star counts and play counts as two parallel arrays indexed by level. The
 * parameterless constructor fixes both at 40 entries.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class LevelUnlockInfo
{
    public int[] LevelStars;    
    public int[] PlayCountForStar;

    public LevelUnlockInfo()
    {
        LevelStars = new int[40];        
        PlayCountForStar = new int[40];

    }

    public LevelUnlockInfo(int levelCount)
    {
        LevelStars = new int[levelCount];
        PlayCountForStar = new int[levelCount];

        //To speed up testing
        if(TesterOptions.IsTestActive && TesterOptions.UnlockTheLevels)
        {
            // When tester unlock is active, the first 90% of levels get one star, using integer
            // maths. For example, levelCount 40 gives 40*9/10 = 36, so indices 0 to 35.
            for (int i = 0; i < levelCount*9/10; i++)
            {
                LevelStars[i] = 1;
            }
        }
    }
}
