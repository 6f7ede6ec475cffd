/*
 * Wraps the PlayerPrefs keys for the herd score and the per-mode best results. The herd score is
 * stored exactly as given. The mass score and survival time only grow, and the Giganticus time
 * only shrinks; each of these is keyed by SCORE_KEY plus the mode name.
 */
using UnityEngine;

public class ScoreStore
{
    private const string SCORE_KEY = "SAVE_SCORE_MODE_";

    public static int SavedScore
    {
        get
        {
            return PlayerPrefs.GetInt("SAVE_SCORE_HERD", 0);
        }
        set
        {
            PlayerPrefs.SetInt("SAVE_SCORE_HERD", value);
        }
    }

    public static int MassScore
    {
        get
        {
            return PlayerPrefs.GetInt(SCORE_KEY + Game.GAME_MODE.EAT.ToString(), 0);
        }
        set
        {
            if (MassScore < value)
            {
                PlayerPrefs.SetInt(SCORE_KEY + Game.GAME_MODE.EAT.ToString(), value);
            }
        }
    }

    public static float GigantusTime
    {
        get
        {
            // Defaults to positive infinity, so the first finite time saved counts as a new best.
            return PlayerPrefs.GetFloat(SCORE_KEY + Game.GAME_MODE.GIGANTICUS.ToString(), float.PositiveInfinity);
        }
        set
        {
            if (GigantusTime > value)
            {
                PlayerPrefs.SetFloat(SCORE_KEY + Game.GAME_MODE.GIGANTICUS.ToString(), value);
            }
        }
    }

    public static float SurvivalTime
    {
        get
        {
            return PlayerPrefs.GetFloat(SCORE_KEY + Game.GAME_MODE.SURVIVAL.ToString(), 0.0f);
        }
        set
        {
            if (SurvivalTime < value)
            {
                PlayerPrefs.SetFloat(SCORE_KEY + Game.GAME_MODE.SURVIVAL.ToString(), value);
            }
        }
    }

    public static string SurvivalTimeString
    {
        get
        {
            return TimeToString(SurvivalTime);
        }
    }

    public static string GigantusString
    {
        get
        {
            // With nothing saved yet the time reads as zero, as an unsaved survival time does.
            float time = GigantusTime;
            return TimeToString(float.IsInfinity(time) ? 0f : time);
        }
    }

    public static string TimeToString(float time)
    {
        // Rounded to hundredths first, as the seconds are shown, so 59.996 carries into the minutes.
        time = Mathf.Round(time * 100f) / 100f;
        // For example, 3725.5 gives hours 1, minutes 2 and seconds 5.5, printed as 01:02:05.50.
        float seconds = time % 60;
        int hours = (int)(time / 3600);
        int minutes = (int)((time / 60) % 60);

        // Seconds below 10 get their leading zero added here, because F2 does not pad the integer
        // part.
        return hours.ToString("d2") + ":" + minutes.ToString("d2") + (seconds < 10 ? ":0" : ":") + seconds.ToString("F2");
    }
}
