/*
 * Tracks a static difficulty index that steps up once per configured duration, timed against
 * Time.timeSinceLevelLoad. ResetDifficulty starts at the range start and schedules the first step.
 * IncreaseDifficulty is polled and advances at most one level per call once that deadline has
 * passed. PauseDifficultyTimer pushes the deadline back by the paused span. The per-level
 * durations are read from and written to a binary stream as an int count followed by that many
 * floats.
 */
using UnityEngine;
using System;
using System.IO;

[System.Serializable]
public class Difficulty
{
    public static int DifficultyLevels = 5;
    public static int CurrentDifficulty = 0;
    private static float _timeToIncreaseDifficulty = 0f;

    private static int _start = 0;
    /// <summary>
    /// Defaults to the last index, which is 4 for five levels.
    /// </summary>
    private static int _final = DifficultyLevels - 1;

    public static float[] _difficultyDuration = 
        new float[]{60f, 60f, 60f, 60f, 60f};

    private static float _pauseTime = 0f;


    public static void SetDifficultyRange(int start, int final)
    {
        _start = start;
        _final = final;
    }

    public static void ResetDifficulty()
    {
        CurrentDifficulty = _start;
        // Example: with start 0 and a duration of 60, a reset at 5 s schedules the first step at
        // 65 s.
        _timeToIncreaseDifficulty = Time.timeSinceLevelLoad + _difficultyDuration[CurrentDifficulty];
    }

    public static void PauseDifficultyTimer(bool pause)
    {
        if (pause)
        {
            _pauseTime = Time.timeSinceLevelLoad;
        }
        else
        {
            // Pausing at 20 s and resuming at 30 s moves the deadline 10 s later.
            float pausedTime = Time.timeSinceLevelLoad - _pauseTime;
            _pauseTime = Time.timeSinceLevelLoad;
            _timeToIncreaseDifficulty += pausedTime;
        }
    }

    public static void IncreaseDifficulty()
    {
        // The array length and _final both cap the level, and the lower of the two wins.
        if (((Time.timeSinceLevelLoad) >= _timeToIncreaseDifficulty) &&
            (CurrentDifficulty < (_difficultyDuration.Length - 1)) &&
            (CurrentDifficulty < _final))
        {
            CurrentDifficulty++;
            _timeToIncreaseDifficulty = Time.timeSinceLevelLoad + _difficultyDuration[CurrentDifficulty];
        }
    }

    public static void Save(BinaryWriter bw)
    {
        if (_difficultyDuration != null)
        {
            // The written count is taken from the array itself, so it always matches the floats
            // that follow.
            DifficultyLevels = _difficultyDuration.Length;
        }
        else
        {
            DifficultyLevels = 0;
        }

        bw.Write(DifficultyLevels);

        if (DifficultyLevels > 0)
        {
            for (int i = 0; i < DifficultyLevels; i++)
            {
                bw.Write(_difficultyDuration[i]);
            }
        }
    }

    public static void Load()
    {
        // The "difficulty" resource is expected in the same format that Save writes.
        TextAsset asset = Resources.Load("difficulty") as TextAsset;
        Stream stream = new MemoryStream(asset.bytes);
        BinaryReader reader = new BinaryReader(stream);

        Load(reader);
        reader.Close();
        stream.Close();
    }

    public static void Load(BinaryReader br)
    {
        DifficultyLevels = br.ReadInt32();

        // A count of zero or less leaves the previous durations in place.
        if (DifficultyLevels > 0)
        {
            _difficultyDuration = new float[DifficultyLevels];

            for (int i = 0; i < DifficultyLevels; i++)
            {
                _difficultyDuration[i] = br.ReadSingle();
            }
        }
    }
}
