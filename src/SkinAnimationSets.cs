/*
 * Static tables that give each zombie animation ID a prefab name for each of five skins, in the
 * shape that SpriteAnimationManager.OverrideAnimation(idList, prefabStrings) takes.
 */
using UnityEngine;
using Ixrito.Animation;

public class SkinAnimationSets {
	/// <summary>
	/// 34 IDs in a fixed order; the 1_7 and 1_8 groups have no DIE entry, so every row below must
	/// keep this exact order and length for names to line up.
	/// </summary>
	public static ANIMATION_ID[] _animationID = {
			ANIMATION_ID.ZOMBIE1_1_IDLE,ANIMATION_ID.ZOMBIE1_1_WALK,ANIMATION_ID.ZOMBIE1_1_ATTACK,ANIMATION_ID.ZOMBIE1_1_DIE,
			ANIMATION_ID.ZOMBIE1_2_IDLE,ANIMATION_ID.ZOMBIE1_2_WALK,ANIMATION_ID.ZOMBIE1_2_ATTACK,ANIMATION_ID.ZOMBIE1_2_DIE,
			ANIMATION_ID.ZOMBIE1_3_IDLE,ANIMATION_ID.ZOMBIE1_3_WALK,ANIMATION_ID.ZOMBIE1_3_ATTACK,ANIMATION_ID.ZOMBIE1_3_DIE,
			ANIMATION_ID.ZOMBIE1_4_IDLE,ANIMATION_ID.ZOMBIE1_4_WALK,ANIMATION_ID.ZOMBIE1_4_ATTACK,ANIMATION_ID.ZOMBIE1_4_DIE,
			ANIMATION_ID.ZOMBIE1_5_IDLE,ANIMATION_ID.ZOMBIE1_5_WALK,ANIMATION_ID.ZOMBIE1_5_ATTACK,ANIMATION_ID.ZOMBIE1_5_DIE,
			ANIMATION_ID.ZOMBIE1_6_IDLE,ANIMATION_ID.ZOMBIE1_6_WALK,ANIMATION_ID.ZOMBIE1_6_ATTACK,ANIMATION_ID.ZOMBIE1_6_DIE,
			ANIMATION_ID.ZOMBIE1_7_IDLE,ANIMATION_ID.ZOMBIE1_7_WALK,ANIMATION_ID.ZOMBIE1_7_ATTACK,
			ANIMATION_ID.ZOMBIE1_8_IDLE,ANIMATION_ID.ZOMBIE1_8_WALK,ANIMATION_ID.ZOMBIE1_8_ATTACK,
			ANIMATION_ID.ZOMBIE1_9_IDLE,ANIMATION_ID.ZOMBIE1_9_WALK,ANIMATION_ID.ZOMBIE1_9_ATTACK,ANIMATION_ID.ZOMBIE1_9_DIE
		};
	
	/// <summary>
	/// Each row runs parallel to _animationID, and row 0 repeats the default PrefabName entries for
	/// these IDs. Rows 1 to 4 change only the folder part of each name and keep the file name.
	/// Example: index 2 is ZOMBIE1_1_ATTACK, so row 2 maps it to "Zombie3_1/Zombie1_1Attack", which
	/// the manager then loads as "Animations/Zombie3_1/Zombie1_1Attack".
	/// </summary>
	public static string[][] _prefabStrings = { 
		new string[] {
			"Zombie1_1/Zombie1_1Idle","Zombie1_1/Zombie1_1Walk","Zombie1_1/Zombie1_1Attack","Zombie1_1/Zombie1_1Die",
			"Zombie1_2/Zombie1_2Idle","Zombie1_2/Zombie1_2Walk","Zombie1_2/Zombie1_2Attack","Zombie1_2/Zombie1_2Die",
			"Zombie1_3/Zombie1_3Idle","Zombie1_3/Zombie1_3Walk","Zombie1_3/Zombie1_3Attack","Zombie1_3/Zombie1_3Die",
			"Zombie1_4/Zombie1_4Idle","Zombie1_4/Zombie1_4Walk","Zombie1_4/Zombie1_4Attack","Zombie1_4/Zombie1_4Die",
			"Zombie1_5/Zombie1_5Idle","Zombie1_5/Zombie1_5Walk","Zombie1_5/Zombie1_5Attack","Zombie1_5/Zombie1_5Die",
			"Zombie1_6/Zombie1_6Idle","Zombie1_6/Zombie1_6Walk","Zombie1_6/Zombie1_6Attack","Zombie1_6/Zombie1_6Die",
			"Zombie1_7/Zombie1_7Idle","Zombie1_7/Zombie1_7Walk","Zombie1_7/Zombie1_7Attack",
			"Zombie1_8/Zombie1_8Idle","Zombie1_8/Zombie1_8Walk","Zombie1_8/Zombie1_8Attack",
			"Zombie1_9/Zombie1_9Idle","Zombie1_9/Zombie1_9Walk","Zombie1_9/Zombie1_9Attack","Zombie1_9/Zombie1_9Die"
			},
		new string[] {
			"Zombie2_1/Zombie1_1Idle","Zombie2_1/Zombie1_1Walk","Zombie2_1/Zombie1_1Attack","Zombie2_1/Zombie1_1Die",
			"Zombie2_2/Zombie1_2Idle","Zombie2_2/Zombie1_2Walk","Zombie2_2/Zombie1_2Attack","Zombie2_2/Zombie1_2Die",
			"Zombie2_3/Zombie1_3Idle","Zombie2_3/Zombie1_3Walk","Zombie2_3/Zombie1_3Attack","Zombie2_3/Zombie1_3Die",
			"Zombie2_4/Zombie1_4Idle","Zombie2_4/Zombie1_4Walk","Zombie2_4/Zombie1_4Attack","Zombie2_4/Zombie1_4Die",
			"Zombie2_5/Zombie1_5Idle","Zombie2_5/Zombie1_5Walk","Zombie2_5/Zombie1_5Attack","Zombie2_5/Zombie1_5Die",
			"Zombie2_6/Zombie1_6Idle","Zombie2_6/Zombie1_6Walk","Zombie2_6/Zombie1_6Attack","Zombie2_6/Zombie1_6Die",
			"Zombie2_7/Zombie1_7Idle","Zombie2_7/Zombie1_7Walk","Zombie2_7/Zombie1_7Attack",
			"Zombie2_8/Zombie1_8Idle","Zombie2_8/Zombie1_8Walk","Zombie2_8/Zombie1_8Attack",
			"Zombie2_9/Zombie1_9Idle","Zombie2_9/Zombie1_9Walk","Zombie2_9/Zombie1_9Attack","Zombie2_9/Zombie1_9Die"
			},
		new string[] {
			"Zombie3_1/Zombie1_1Idle","Zombie3_1/Zombie1_1Walk","Zombie3_1/Zombie1_1Attack","Zombie3_1/Zombie1_1Die",
			"Zombie3_2/Zombie1_2Idle","Zombie3_2/Zombie1_2Walk","Zombie3_2/Zombie1_2Attack","Zombie3_2/Zombie1_2Die",
			"Zombie3_3/Zombie1_3Idle","Zombie3_3/Zombie1_3Walk","Zombie3_3/Zombie1_3Attack","Zombie3_3/Zombie1_3Die",
			"Zombie3_4/Zombie1_4Idle","Zombie3_4/Zombie1_4Walk","Zombie3_4/Zombie1_4Attack","Zombie3_4/Zombie1_4Die",
			"Zombie3_5/Zombie1_5Idle","Zombie3_5/Zombie1_5Walk","Zombie3_5/Zombie1_5Attack","Zombie3_5/Zombie1_5Die",
			"Zombie3_6/Zombie1_6Idle","Zombie3_6/Zombie1_6Walk","Zombie3_6/Zombie1_6Attack","Zombie3_6/Zombie1_6Die",
			"Zombie3_7/Zombie1_7Idle","Zombie3_7/Zombie1_7Walk","Zombie3_7/Zombie1_7Attack",
			"Zombie3_8/Zombie1_8Idle","Zombie3_8/Zombie1_8Walk","Zombie3_8/Zombie1_8Attack",
			"Zombie3_9/Zombie1_9Idle","Zombie3_9/Zombie1_9Walk","Zombie3_9/Zombie1_9Attack","Zombie3_9/Zombie1_9Die"
			},
		new string[] {
			"Zombie4_1/Zombie1_1Idle","Zombie4_1/Zombie1_1Walk","Zombie4_1/Zombie1_1Attack","Zombie4_1/Zombie1_1Die",
			"Zombie4_2/Zombie1_2Idle","Zombie4_2/Zombie1_2Walk","Zombie4_2/Zombie1_2Attack","Zombie4_2/Zombie1_2Die",
			"Zombie4_3/Zombie1_3Idle","Zombie4_3/Zombie1_3Walk","Zombie4_3/Zombie1_3Attack","Zombie4_3/Zombie1_3Die",
			"Zombie4_4/Zombie1_4Idle","Zombie4_4/Zombie1_4Walk","Zombie4_4/Zombie1_4Attack","Zombie4_4/Zombie1_4Die",
			"Zombie4_5/Zombie1_5Idle","Zombie4_5/Zombie1_5Walk","Zombie4_5/Zombie1_5Attack","Zombie4_5/Zombie1_5Die",
			"Zombie4_6/Zombie1_6Idle","Zombie4_6/Zombie1_6Walk","Zombie4_6/Zombie1_6Attack","Zombie4_6/Zombie1_6Die",
			"Zombie4_7/Zombie1_7Idle","Zombie4_7/Zombie1_7Walk","Zombie4_7/Zombie1_7Attack",
			"Zombie4_8/Zombie1_8Idle","Zombie4_8/Zombie1_8Walk","Zombie4_8/Zombie1_8Attack",
			"Zombie4_9/Zombie1_9Idle","Zombie4_9/Zombie1_9Walk","Zombie4_9/Zombie1_9Attack","Zombie4_9/Zombie1_9Die"
		},
		new string[] {
			"Zombie5_1/Zombie1_1Idle","Zombie5_1/Zombie1_1Walk","Zombie5_1/Zombie1_1Attack","Zombie5_1/Zombie1_1Die",
			"Zombie5_2/Zombie1_2Idle","Zombie5_2/Zombie1_2Walk","Zombie5_2/Zombie1_2Attack","Zombie5_2/Zombie1_2Die",
			"Zombie5_3/Zombie1_3Idle","Zombie5_3/Zombie1_3Walk","Zombie5_3/Zombie1_3Attack","Zombie5_3/Zombie1_3Die",
			"Zombie5_4/Zombie1_4Idle","Zombie5_4/Zombie1_4Walk","Zombie5_4/Zombie1_4Attack","Zombie5_4/Zombie1_4Die",
			"Zombie5_5/Zombie1_5Idle","Zombie5_5/Zombie1_5Walk","Zombie5_5/Zombie1_5Attack","Zombie5_5/Zombie1_5Die",
			"Zombie5_6/Zombie1_6Idle","Zombie5_6/Zombie1_6Walk","Zombie5_6/Zombie1_6Attack","Zombie5_6/Zombie1_6Die",
			"Zombie5_7/Zombie1_7Idle","Zombie5_7/Zombie1_7Walk","Zombie5_7/Zombie1_7Attack",
			"Zombie5_8/Zombie1_8Idle","Zombie5_8/Zombie1_8Walk","Zombie5_8/Zombie1_8Attack",
			"Zombie5_9/Zombie1_9Idle","Zombie5_9/Zombie1_9Walk","Zombie5_9/Zombie1_9Attack","Zombie5_9/Zombie1_9Die"
		}
	};
}
