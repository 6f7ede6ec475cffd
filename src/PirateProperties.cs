/*
 * Describes one pirate spawn configuration: a name, candidate cell shapes, whether it carries a
 * shield or bombs, its AI behaviour and its timing ranges. The constructor copies the shape list
 * and fills the attack interval and duration ranges. Charge speed, behaviour and shield health
 * keep their field defaults unless they are set afterwards. Pirate() picks one shape from the
 * copied list each time a pirate is spawned.
 */
using UnityEngine;
using System;
using Ixrito.Core.Random;

[Serializable()]
public class PirateProperties
{
    public enum NAME
    {
        SWORD_PIR_STAY_LOW = 0,
        SWORD_PIR_BESER_LOW,
        SWORD_PIR_SHIELD_LOW,
        SWORD_PIR_BESER_SHIELD_LOW,
        BOMB_PIR_LOW,
        BOMB_PIR_SHIELD_LOW,
        SWORD_PIR_STAY_HIGH,
        SWORD_PIR_BESER_HIGH,
        ANIMALS_SET1,
        FIRE_SET1,
        GUN_PIRATE_STAY_LOW,
        GUN_PIRATE_BESER_HIGH,
        GUN_PIRATE_DIFF_2,
        GUN_PIRATE_DIFF_3,
        GUN_PIRATE_DIFF_4,
        GUN_PIRATE_DIFF_5,
        GUN_PIRATE_DIFF_6,
        GUN_PIRATE_DIFF_7,
        GUN_PIRATE_DIFF_8,
        GUN_PIRATE_DIFF_9,
        UNARMED_PIRATE_RUNAWAY,
        UNARMED_PIRATE_DIFF_1,
        UNARMED_PIRATE_DIFF_2,
        UNARMED_PIRATE_DIFF_3,
        UNARMED_PIRATE_DIFF_4,
        UNARMED_PIRATE_DIFF_5,
        UNARMED_PIRATE_DIFF_6,
        UNARMED_PIRATE_DIFF_7,
        UNARMED_PIRATE_DIFF_8,
        UNARMED_PIRATE_DIFF_9
    }

    public NAME PirateName;
    public bool Shield;
    public bool Bomb;
    public CellShapeList.SHAPE[] Pirates;

    public CellAI.BEHAVIOUR Behaviour = CellAI.BEHAVIOUR.STATIONARY_RUN_AWAY;
    public float RunAwaySpeed = 0.5f;
    public FloatRange ChargeSpeed = new FloatRange();
    public FloatRange AttackInterval = new FloatRange();
    public FloatRange AttackDuration = new FloatRange();
    public float ShieldHealth = 10.0f;

    public PirateProperties(NAME name, CellShapeList.SHAPE[] shapes, float intervalMin, float intervalMax,
                            float durationMin, float durationMax, float runAwaySpeed)
    {
        // Copies into a new array so later changes to the caller's array don't alter this entry; a
        // null shapes argument throws here.
        Pirates = new CellShapeList.SHAPE[shapes.Length];
        for (int i = 0; i < shapes.Length; i++)
            Pirates[i] = shapes[i];

        AttackInterval.Min = intervalMin;
        AttackInterval.Max = intervalMax;

        AttackDuration.Min = durationMin;
        AttackDuration.Max = durationMax;

        RunAwaySpeed = runAwaySpeed;

        PirateName = name;
    }

    public CellShapeList.SHAPE Pirate()
    {
        // A null or empty list falls back to the first sword pirate shape instead of throwing.
        if (Pirates == null || Pirates.Length == 0)
        {
            return CellShapeList.SHAPE.PIRATE_1_SWORD;
        }

        int index = 0;
        int size = Pirates.Length ;

        if (size > 1)
        {
            // The integer Range excludes its maximum, so with 3 shapes the index is 0, 1 or 2.
            index = UnityEngine.Random.Range(0, size);
        }

        return Pirates[index];
    }
}
