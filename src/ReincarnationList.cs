/*
 * Builds a static lookup from a pirate shape to the zombie shape it becomes, sized for two sets of
 * 64 slots indexed by the shape's enum value. Constructing an instance rebuilds the shared table,
 * so it has to run before ReincarnatedShape is read.
 */
using UnityEngine;

public class ReincarnationList {

	static int SETS = 2 ;
	static int TOTAL_SHAPES = 64 ;

	public static CellShapeList.SHAPE[][]	ReincarnatedShape ;

	public ReincarnationList()
	{
		ReincarnatedShape = new CellShapeList.SHAPE[SETS][] ;
		int i ;
		for (int j=0 ; j<SETS ; j++)
		{
			ReincarnatedShape[j] = new CellShapeList.SHAPE[TOTAL_SHAPES] ;
		}
		
		// Shapes not listed here keep the shape enum's default value.
		i=0 ;
		ReincarnatedShape[i][(int)CellShapeList.SHAPE.PIRATE_1] = CellShapeList.SHAPE.ZOMBIE_1_2 ;
		ReincarnatedShape[i][(int)CellShapeList.SHAPE.PIRATE_1_SWORD] = CellShapeList.SHAPE.ZOMBIE_1_3 ;
		ReincarnatedShape[i][(int)CellShapeList.SHAPE.PIRATE_2_SWORD] = CellShapeList.SHAPE.ZOMBIE_1_4 ;
		ReincarnatedShape[i][(int)CellShapeList.SHAPE.PIRATE_3_GUN] = CellShapeList.SHAPE.ZOMBIE_1_1 ;
		ReincarnatedShape[i][(int)CellShapeList.SHAPE.PIRATE_6_GUN] = CellShapeList.SHAPE.ZOMBIE_1_9 ;
		ReincarnatedShape[i][(int)CellShapeList.SHAPE.PIRATE_5_SWORD] = CellShapeList.SHAPE.ZOMBIE_1_6 ;
		ReincarnatedShape[i][(int)CellShapeList.SHAPE.PIRATE_4] = CellShapeList.SHAPE.ZOMBIE_1_7 ;
		ReincarnatedShape[i][(int)CellShapeList.SHAPE.PIRATE_5] = CellShapeList.SHAPE.ZOMBIE_1_8 ;
		ReincarnatedShape[i][(int)CellShapeList.SHAPE.PIRATE_2] = CellShapeList.SHAPE.ZOMBIE_1_5 ;
	}
}
