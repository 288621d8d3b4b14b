/*
 * Static helpers over PlayerPrefs: sound and music flags stored as ints where 0 means on, and an
 * XP counter whose level-up threshold grows linearly with the stored level. currentXP and
 * currentLevel are shared caches that are refreshed from PlayerPrefs on each call.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Constants {


    public static int currentXP;
    public static int currentLevel;

    //check sound on or off
    public static bool isSoundOn()
    {
        // An absent key reads as 0, so sound counts as on until setSound stores a non-zero value.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //check music on or off
    public static bool isMusicOn()
    {
        if (PlayerPrefs.GetInt("music") == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //music
    public static void setMusic(int val)
    {
        PlayerPrefs.SetInt("music", val);
    }

    //sound
    public static void setSound(int val)
    {
        PlayerPrefs.SetInt("sound", val);
    }

    public const string levelPref = "LevelXP";
    public const string xpPref = "XP";
    private const int xpFactor = 124;


    public static int GetRequiredXP()
    {
        currentLevel = PlayerPrefs.GetInt(levelPref, 1);
        // Level 1 needs 100 + 124 = 224 XP, and level 2 needs 348.
        return currentLevel > 0 ? 100 + (currentLevel * xpFactor) : 0;
    }


    /// <summary>
    /// Adds XP when called
    /// </summary>
    /// <param name="val"></param>
    public static void AddXP(int val)
    {
      
        currentXP =  PlayerPrefs.GetInt(xpPref);
        MonoBehaviour.print("Current XP : " + currentXP);
        PlayerPrefs.SetInt(xpPref, currentXP + val);
        currentXP = PlayerPrefs.GetInt(xpPref);

        if (currentXP >= GetRequiredXP())
        {
            MonoBehaviour.print("Hello");
            // GetRequiredXP reloads currentLevel from PlayerPrefs before the increment. For
            // example, 200 XP plus 50 at level 1 gives 26 XP at level 2, and at most one level is
            // gained per call.
            currentXP -= GetRequiredXP();
            currentLevel++;
            PlayerPrefs.SetInt(levelPref, currentLevel);
            PlayerPrefs.SetInt(xpPref, currentXP);
        }

        currentXP = PlayerPrefs.GetInt(xpPref);
        MonoBehaviour.print("xp pref : " + currentXP);
    }
}
