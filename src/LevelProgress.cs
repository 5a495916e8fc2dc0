/*
 * Stores the highest unlocked level index in PlayerPrefs. Reading it when the key is absent writes
 * 0 and returns 0.
 */
using UnityEngine;

public static class LevelProgress
{
    private const string Key = "LevelProgress";

    public static int Progress
    {
        get
        {
            if (PlayerPrefs.HasKey(Key))
            {
                return PlayerPrefs.GetInt(Key);
            }

            PlayerPrefs.SetInt(Key,0);
            return 0;
        }
        set => PlayerPrefs.SetInt(Key, value);
    }
}
