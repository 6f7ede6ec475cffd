/*
 * Describes which hazard may spawn at each difficulty level and picks one at random by cumulative
 * chance. Each HazardSpawnChance pairs a hazard with its chance at each difficulty, and a
 * HazardSet holds a list of these entries. Both types save and load themselves through a binary
 * stream. A set writes its entry count, then each entry writes its hazard as an int, a chance
 * count and the chances.
 */
using UnityEngine;
using System;
using System.IO;

[System.Serializable]
public class HazardSpawnChance
{
    public Hazards.HAZARD Hazard = Hazards.HAZARD.HAZARD_NONE;
    public float[] SpawnChance;
    
    public HazardSpawnChance()
    {
    }

    /// <summary>
    /// The chances are copied element by element, so the entry does not share the caller's array;
    /// null yields an empty array.
    /// </summary>
    public HazardSpawnChance(Hazards.HAZARD hazard, float[] spawnChance)
    {
        Hazard = hazard;

        int count;
        if (spawnChance != null)
        {
            count = spawnChance.Length;
        }
        else
        {
            count = 0;
        }

        SpawnChance = new float[count];
        for (int i = 0; i < count; i++)
        {
            SpawnChance[i] = spawnChance[i];
        }
    }

    public void Save(BinaryWriter bw)
    {
        bw.Write((int)Hazard);

        int count;
        if (SpawnChance != null)
        {
            count = SpawnChance.Length;
        }
        else
        {
            count = 0;
        }

        bw.Write(count);

        for (int i = 0; i < count; i++)
        {
            bw.Write(SpawnChance[i]);
        }
    }

    public void Load(BinaryReader br)
    {
        Hazard = (Hazards.HAZARD)br.ReadInt32();
        int count = br.ReadInt32();
        // With a count of zero the previous SpawnChance array, possibly null, is kept.
        if (count > 0)
        {
            SpawnChance = new float[count];
            for (int i = 0; i < count; i++)
            {
                SpawnChance[i] = br.ReadSingle();
            }
        }
    }
}

[System.Serializable]
public class HazardSet
{
    public HazardSpawnChance[] Hazard;

    public HazardSet()
    {
    }

    public HazardSet(HazardSpawnChance[] spawnChance)
    {
        // Keeps the caller's array reference rather than a copy.
        Hazard = spawnChance;
    }

    /// <summary>
    /// Walks the entries in order, adding each nonzero chance at this difficulty to a running
    /// total, and returns the first hazard whose total reaches the random value in [0,1]. Example:
    /// with chances 0.2 and 0.3 and r = 0.45, the totals are 0.2 then 0.5, so the second hazard is
    /// chosen. If the totals never reach r, HAZARD_NONE is returned. difficulty must be a valid
    /// index into every non-empty SpawnChance.
    /// </summary>
    public Hazards.HAZARD GetRandomHazard(int difficulty)
    {
        Hazards.HAZARD hazard = Hazards.HAZARD.HAZARD_NONE;
        float r = UnityEngine.Random.value;
        float chance;
        float base_chance = 0f;

        bool done = false;
        if (Hazard != null)
        {
            for (int i = 0; i < Hazard.Length && !done; i++)
            {
                if (Hazard[i] == null || Hazard[i].SpawnChance == null || Hazard[i].SpawnChance.Length == 0)
                {
                    chance = 0f;
                }
                else
                {
                    chance = Hazard[i].SpawnChance[difficulty];
                }
                if (chance != 0f)
                {
                    base_chance += chance;

                    if (r <= base_chance)
                    {
                        hazard = Hazard[i].Hazard;
                        done = true;
                    }
                }
            }
        }

        return hazard;
    }

    public void Save(BinaryWriter bw)
    {
        int count;
        if (Hazard != null)
        {
            count = Hazard.Length;
        }
        else
        {
            count = 0;
        }

        bw.Write(count);

        for (int i = 0; i < count; i++)
        {
            // Each entry must be non-null here, because Save is called on it directly.
            Hazard[i].Save(bw);
        }
    }

    public void Load(BinaryReader br)
    {
        int count = br.ReadInt32();
        if (count > 0)
        {
            Hazard = new HazardSpawnChance[count];
            for (int i = 0; i < count; i++)
            {
                Hazard[i] = new HazardSpawnChance();
                Hazard[i].Load(br);
            }
        }
    }
}
