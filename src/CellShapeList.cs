/*
 * Maps cell shapes to prefab resource paths and picks random shapes by theme and role. SHAPE
 * values index _shapePrefab, and SHAPE_SET values index the rows of the eat, split and money
 * tables, so enum order and array order must stay in step. GetRandomShape returns a SHAPE while
 * RandomPrefab returns a path, and the two route roles to tables differently.
 */
using UnityEngine;


public class CellShapeList
{
    /// <summary>
    /// Values serve as indexes into _shapePrefab, so adding a member means adding a prefab name at
    /// the same position; there are 46 members and 46 names.
    /// </summary>
    public enum SHAPE : int
    {
        CIRCLE = 0,
        HEXAGON,
        PYRAMID,
        SQUARE,
        STAR,
        SPLITTER,
        VIRUS_1,
        VIRUS_2,
        VIRUS_3,
        VIRUS_4,
        VIRUS_5,
        VIRUS_6,
        VIRUS_7,
        FISH_1,
        FISH_2,
        FISH_3,
        FISH_4,
        FISH_5,
        FISH_6,
        ZOMBIE_1_1,
        MONEY,
        SKIN_CIRCLE,
        PIRATE_1_SWORD,
        PIRATE_2_SWORD,
        PIRATE_3_GUN,
        PIRATE_4,
        PIRATE_5_SWORD,
        PIRATE_6_GUN,
        ZOMBIE_1,
        ZOMBIE_2,
        ZOMBIE_3,
        ZOMBIE_4,
        ZOMBIE_1_2,
        ZOMBIE_1_3,
        ZOMBIE_1_4,
        ZOMBIE_1_5,
        ZOMBIE_1_6,
        PIRATE_1,
        PIRATE_2,
        PIRATE_5,
        ZOMBIE_1_7,
        ZOMBIE_1_8,
        ZOMBIE_1_9,
        CHICKEN,
        PIG,
        FIRE
    }
    /// <summary>
    /// Each value selects a row in _eatShapes, _splitShapes and _moneyShapes, which each hold
    /// exactly five rows in this order.
    /// </summary>
    public enum SHAPE_SET : int
    {
        GEO = 0,
        VIRUS,
        FISH,
        ZOMBIE,
        PIRATE
    }
    /// <summary>
    /// The role a shape serves; it decides which table a random pick reads.
    /// </summary>
    public enum FUNCTION
    {
        EAT = 0,
        SPLIT,
        PAY,
        NONE,
        HERD,
        HIT,
        BONUS
    }

    /// <summary>
    /// Prepended to every prefab name returned by ShapePrefab and RandomPrefab.
    /// </summary>
    private static string       _prefabPath = "Prefabs/BaseCells/";
    
    /// <summary>
    /// Position matters, not spelling: entry i is the prefab for SHAPE value i, for example
    /// PIRATE_3_GUN with value 24 maps to Pirate3.
    /// </summary>
    private static string[]     _shapePrefab = new string[] {   "Circle",
                                                                "Hexagon",
                                                                "Pyramid",
                                                                "Square",
                                                                "Star",
                                                                "Splitter",
                                                                "Virus01",
                                                                "Virus02",
                                                                "Virus03",
                                                                "Virus04",
                                                                "Virus05",
                                                                "Virus06",
                                                                "Virus07",
                                                                "Fish1",
                                                                "Fish2",
                                                                "Fish3",
                                                                "Fish4",
                                                                "Fish5",
                                                                "Fish6",
																"Zombie1_1",
                                                                "Money",
                                                                "SkinCircle",
                                                                "Pirate1Sword",
                                                                "Pirate2Sword",
                                                                "Pirate3",
                                                                "Pirate4",
                                                                "Pirate5Sword",
                                                                "Pirate6",
                                                                "Zombie1",
                                                                "Zombie2",
                                                                "Zombie3",
                                                                "Zombie4",
                                                                "Zombie1_2",
                                                                "Zombie1_3",
                                                                "Zombie1_4",
                                                                "Zombie1_5",
                                                                "Zombie1_6",
                                                                "Pirate1",
                                                                "Pirate2",
                                                                "Pirate5",
                                                                "Zombie1_7",
                                                                "Zombie1_8",
                                                                "Zombie1_9",
                                                                "Chicken",
                                                                "Pig",
                                                                "Fire" 
                                                            };

    /// <summary>
    /// Eat rows per set: FISH_6 is absent from the fish row and serves as that set's split shape,
    /// and PIRATE_4 appears in no table.
    /// </summary>
    private static SHAPE[][]    _eatShapes = new SHAPE[][] {
                                                    new SHAPE[] {   SHAPE.CIRCLE,
                                                                    SHAPE.HEXAGON,
                                                                    SHAPE.PYRAMID,
                                                                    SHAPE.SQUARE,
                                                                    SHAPE.STAR,
                                                    },
                                                    new SHAPE[] 
                                                    {   SHAPE.VIRUS_1,
                                                        SHAPE.VIRUS_2,
                                                        SHAPE.VIRUS_3,
                                                        SHAPE.VIRUS_4,
                                                        SHAPE.VIRUS_5,
                                                        SHAPE.VIRUS_6,
                                                        SHAPE.VIRUS_7,
                                                    },
                                                    new SHAPE[] 
                                                    {   SHAPE.FISH_1,
                                                        SHAPE.FISH_2,
                                                        SHAPE.FISH_3,
                                                        SHAPE.FISH_4,
                                                        SHAPE.FISH_5,
                                                    },
                                                    new SHAPE[] 
                                                    {   SHAPE.ZOMBIE_1_1, 
                                                        SHAPE.ZOMBIE_1, 
                                                        SHAPE.ZOMBIE_2, 
                                                        SHAPE.ZOMBIE_3, 
                                                        SHAPE.ZOMBIE_4,
                                                    },
                                                     new SHAPE[] 
                                                    {   SHAPE.PIRATE_1_SWORD, 
                                                        SHAPE.PIRATE_2_SWORD, 
                                                        SHAPE.PIRATE_3_GUN,
                                                        SHAPE.PIRATE_5_SWORD,
                                                        SHAPE.PIRATE_6_GUN,
                                                    },
                                                };

    /// <summary>
    /// One shape per set: the fish set splits as FISH_6 and every other set as SPLITTER.
    /// </summary>
    private static SHAPE[][]    _splitShapes = new SHAPE[][] {
                                                    new SHAPE[] {   SHAPE.SPLITTER,
                                                    },
                                                    new SHAPE[] {   SHAPE.SPLITTER,},
                                                    new SHAPE[] {   SHAPE.FISH_6,},
                                                    new SHAPE[] {   SHAPE.SPLITTER,},
                                                    new SHAPE[] {   SHAPE.SPLITTER,},
                                                };

    /// <summary>
    /// Every set's pay row holds only MONEY, so PAY picks from GetRandomShape always return MONEY.
    /// </summary>
    private static SHAPE[][] _moneyShapes = new SHAPE[][]{
                                                    new SHAPE[] {   SHAPE.MONEY,},
                                                    new SHAPE[] {   SHAPE.MONEY,},
                                                    new SHAPE[] {   SHAPE.MONEY,},
                                                    new SHAPE[] {   SHAPE.MONEY,},
                                                    new SHAPE[] {   SHAPE.MONEY,},
                                                  };

    //---------------------------------------------------------------------------
    public static string ShapePrefab( SHAPE shape )
    {
        // Example: SHAPE.FISH_2 has value 14, giving Prefabs/BaseCells/Fish2; an integer cast to
        // SHAPE outside 0 to 45 throws IndexOutOfRangeException.
        return _prefabPath + _shapePrefab[(int)shape];
    }

    //---------------------------------------------------------------------------
    public static SHAPE GetRandomShape(SHAPE_SET set, FUNCTION function)
    {
        SHAPE shape;
        int randomIndex;
        int setIndex = (int)set;
        SHAPE[] randomList;

        // EAT, NONE and HERD read the eat row, PAY reads the money row, and SPLIT, HIT and BONUS
        // fall through to the split row.
        switch (function)
        {
            case FUNCTION.EAT:
            case FUNCTION.NONE:			// test mode
		    case FUNCTION.HERD:		
				{
                    randomList = _eatShapes[setIndex];
                    // The integer overload of Random.Range excludes its upper bound, so indexes
                    // run from 0 to Length-1 and every entry is equally likely.
                    randomIndex = Random.Range(0, randomList.Length);
		            shape = randomList[randomIndex];
				}
                break;
            case FUNCTION.PAY:
                randomList = _moneyShapes[setIndex];
                randomIndex = Random.Range(0, randomList.Length);
	             shape = randomList[randomIndex];
                break;
		    default:
                // Every split row has one entry, so this pick is fixed per set.
                randomList = _splitShapes[setIndex];
                randomIndex = Random.Range(0, randomList.Length);
	             shape = randomList[randomIndex];
                break;    
        }

        return shape;
    }

    //---------------------------------------------------------------------------
    public static string RandomPrefab( SHAPE_SET set, FUNCTION function )
    {
        SHAPE   shape;
        int     setIndex = (int)set;
        int     randomIndex;
        SHAPE[] randomList;

        // Unlike GetRandomShape, only EAT and NONE use the eat row here; PAY and HERD fall through
        // to the split row, so a PAY request yields a splitter path, not MONEY.
        switch( function )
        {
            case FUNCTION.EAT:
            {
                randomList = _eatShapes[setIndex];
                randomIndex = Random.Range( 0, randomList.Length );
	            shape = randomList[randomIndex];
            }
            break;
		
		    case FUNCTION.NONE:			// test mode
            {
                randomList = _eatShapes[setIndex];
                randomIndex = Random.Range( 0, randomList.Length );
	            shape = randomList[randomIndex];
            }
            break;
		
            default:
            {
                randomList = _splitShapes[setIndex];
                randomIndex = Random.Range( 0, randomList.Length );
	            shape = randomList[randomIndex];
            }
            break;    
        }

        // Builds the path the same way ShapePrefab does.
        return _prefabPath + _shapePrefab[(int)shape];
    }
}
