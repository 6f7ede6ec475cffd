/*
 * Keeps the running score, restored from ScoreStore at Start, and counts the displayed number up
 * by one point per frame toward it. The shown high score rises once the count has caught up. The
 * static Add methods multiply a count by a per-kind value, add it to the score, and spawn a
 * floating Points label that is destroyed after one second.
 */
using UnityEngine;
using Ixrito.UI;

public class ScoreCatcher : MonoBehaviour 
{
    public static int PIRATE_SCORE = 10;
    public static int COIN_SCORE = 1;
    public static int ZOMBIE_SCORE = 50;

    public SpriteNumber HighScore;
    public SpriteNumber PointsText;
    public int Score;
    private int _highScore;

    public Points PointsPrefab;

    private int _animatingScore = 0;

    private static ScoreCatcher _instance;

	private void Start () 
    {
        _instance = this;
        Score = ScoreStore.SavedScore;
        _animatingScore = Score;
        PointsText.SetNumber(_animatingScore);
        Leaderboards.Load();
        if (HighScore != null)
        {
            _highScore = Leaderboards.GetHighScore(0);
            HighScore.SetNumber(_highScore);
        }
	}
	
	void Update () 
    {
        // A gain of 50 takes 50 frames to show; the high score changes only in a frame where the
        // display already matches Score.
        if (_animatingScore < Score)
        {
            _animatingScore ++;
            PointsText.SetNumber(_animatingScore);
        }
        else if (HighScore != null && Score > _highScore)
        {
            _highScore = Score;
            HighScore.SetNumber(_highScore);
        }

        // If Score drops, the display jumps straight down instead of counting.
        if (_animatingScore > Score)
        {
            _animatingScore = Score;
            PointsText.SetNumber(_animatingScore);
        }
	}

    public static void SaveScore()
    {
        if (_instance != null)
        {
            // Only the running score is stored here; the high score is read from Leaderboards.
            ScoreStore.SavedScore = _instance.Score;
        }
    }

    public static void AddCoinScore(int coins, Vector3 pos)
    {
        int gain = coins * COIN_SCORE;
        _instance.Score += gain;
        Points p = Instantiate(_instance.PointsPrefab, pos, Quaternion.identity) as Points;
        p.SetScore(gain);
        Destroy(p.gameObject, 1.0f);
    }

    public static void AddPirateScore(int pirates, Vector3 pos)
    {
        int gain = pirates * PIRATE_SCORE;
        _instance.Score += gain;
        Points p = Instantiate(_instance.PointsPrefab, pos, Quaternion.identity) as Points;
        p.SetScore(gain);
        Destroy(p.gameObject, 1.0f);
    }

    public static void AddZombieScore(int zombies, Vector3 pos)
    {
        int gain = zombies * ZOMBIE_SCORE;
        _instance.Score += gain;
        Points p = Instantiate(_instance.PointsPrefab, pos, Quaternion.identity) as Points;
        p.SetScore(gain);
        Destroy(p.gameObject, 1.0f);
    }
}
