/*
 * Loads SpriteAnimation prefabs from Resources into one static table shared by all callers, one
 * prefab per frame so the work is spread out. Load() sets a static flag; the next Update in IDLE
 * builds the list of IDs to load, LOADING then loads one entry per frame, and DONE makes IsReady
 * true. The integer value of an ANIMATION_ID indexes PrefabName, so the enum and the name list
 * must stay in the same order. OverrideAnimation replaces names in PrefabName, and only loads that
 * run afterwards use them.
 */
using UnityEngine;

namespace Ixrito.Animation {
	public class SpriteAnimationManager : MonoBehaviour {
		/// <summary>
		/// Prefix joined to each PrefabName entry to form the Resources path.
		/// </summary>
		public static string PrefabPath="Animations/";
		/// <summary>
		/// Indexed by the integer value of ANIMATION_ID; entries can be replaced at runtime by
		/// OverrideAnimation.
		/// </summary>
		public static string[] PrefabName = new string[] {
			"ChickenWalk",
			"ChickenDie",
			"ChickenIdle",
			"Campfire",
			"PigWalk",
			"PigDie",
			"PigIdle",
			"Zombie1_1/Zombie1_1Idle","Zombie1_1/Zombie1_1Walk","Zombie1_1/Zombie1_1Attack","Zombie1_1/Zombie1_1Die",
			"Zombie1_2/Zombie1_2Idle","Zombie1_2/Zombie1_2Walk","Zombie1_2/Zombie1_2Attack","Zombie1_2/Zombie1_2Die",
			"Zombie1_3/Zombie1_3Idle","Zombie1_3/Zombie1_3Walk","Zombie1_3/Zombie1_3Attack","Zombie1_3/Zombie1_3Die",
			"Zombie1_4/Zombie1_4Idle","Zombie1_4/Zombie1_4Walk","Zombie1_4/Zombie1_4Attack","Zombie1_4/Zombie1_4Die",
			"Zombie1_5/Zombie1_5Idle","Zombie1_5/Zombie1_5Walk","Zombie1_5/Zombie1_5Attack","Zombie1_5/Zombie1_5Die",
			"Zombie1_6/Zombie1_6Idle","Zombie1_6/Zombie1_6Walk","Zombie1_6/Zombie1_6Attack","Zombie1_6/Zombie1_6Die",
			"Zombie1_7/Zombie1_7Idle","Zombie1_7/Zombie1_7Walk","Zombie1_7/Zombie1_7Attack",
			"Zombie1_8/Zombie1_8Idle","Zombie1_8/Zombie1_8Walk","Zombie1_8/Zombie1_8Attack",
			"Zombie1_9/Zombie1_9Idle","Zombie1_9/Zombie1_9Walk","Zombie1_9/Zombie1_9Attack","Zombie1_9/Zombie1_9Die",
			"Pirate1/Pirate1_Idle","Pirate1/Pirate1_Walk","Pirate1/Pirate1_Die","Pirate1/Pirate1_Swim","Pirate1/Pirate1_Still",
			"Pirate1_Sword/Pirate1_SwordIdle","Pirate1_Sword/Pirate1_SwordWalk","Pirate1_Sword/Pirate1_SwordAttack","Pirate1_Sword/Pirate1_SwordStill",
			"Pirate2/Pirate2_Idle","Pirate2/Pirate2_Walk","Pirate2/Pirate2_Die","Pirate2/Pirate2_Swim","Pirate2/Pirate2_Still",
			"Pirate2_Sword/Pirate2_SwordIdle","Pirate2_Sword/Pirate2_SwordWalk","Pirate2_Sword/Pirate2_SwordAttack","Pirate2_Sword/Pirate2_SwordStill",
			"Pirate3/Pirate3_Idle","Pirate3/Pirate3_Walk","Pirate3/Pirate3_Die","Pirate3/Pirate3_Swim","Pirate3/Pirate3_Still",
			"Pirate4/Pirate4_Idle","Pirate4/Pirate4_Walk","Pirate4/Pirate4_Die","Pirate4/Pirate4_Swim","Pirate4/Pirate4_Still",
			"Pirate5/Pirate5_Idle","Pirate5/Pirate5_Walk","Pirate5/Pirate5_Die","Pirate5/Pirate5_Swim","Pirate5/Pirate5_Still",
			"Pirate5_Sword/Pirate5_SwordIdle","Pirate5_Sword/Pirate5_SwordWalk","Pirate5_Sword/Pirate5_SwordAttack","Pirate5_Sword/Pirate5_SwordStill",
			"Pirate6/Pirate6_Idle","Pirate6/Pirate6_Walk","Pirate6/Pirate6_Die","Pirate6/Pirate6_Swim","Pirate6/Pirate6_Still"
				};
		/// <summary>
		/// IDs to load; when empty, InitLoad fills it with every index of PrefabName.
		/// </summary>
		public ANIMATION_ID[] AnimationSet;

		/// <summary>
		/// Request flag set by the static Load() and consumed by the IDLE state of Update.
		/// </summary>
		static bool _load=false;
		enum STATE {LIMBO,IDLE,LOADING,DONE};

		int _total;
		int _currentAnimation;
		/// <summary>
		/// Static so IsReady can read it, but Update overwrites it each frame from the per-instance
		/// _nextState, which is what drives the machine.
		/// </summary>
		static STATE _state = STATE.LIMBO;
		STATE _nextState;
		/// <summary>
		/// Table read by GetAnimation; slots whose prefab failed to load stay null.
		/// </summary>
		static SpriteAnimation[] _animations; 

		void Start () {
			_state = STATE.LIMBO;
		}

		void OnDestroy() {
			// Resetting the shared flags means a later instance starts from LIMBO and needs a new
			// Load() call.
			_load = false;
			_state = STATE.LIMBO;
		}

		void Update () {
			// A transition chosen in one frame takes effect at the start of the next Update, so
			// each state lasts at least one frame.
			_state = _nextState;
			switch (_state) {
			case STATE.LIMBO:
				_nextState = STATE.IDLE;
				break;
			case STATE.IDLE:
				if (_load) {
					_load = false;
					InitLoad();
					_nextState = STATE.LOADING;
				}
				break;
			case STATE.LOADING:
				if (LoadNext()) {
					_nextState = STATE.DONE;	
				}
				break;
			case STATE.DONE:
				break;
			}
		}

		void InitLoad() {
			//if animation set is not defined then load all animations
			if (AnimationSet == null || AnimationSet.Length == 0) {
				// Example: with three names, AnimationSet becomes the IDs 0, 1 and 2.
				_total = PrefabName.Length;
				AnimationSet = new ANIMATION_ID[_total];
				for (int i = 0; i < _total; i++) {
					AnimationSet [i] = (ANIMATION_ID)i;
				}
			} else {
				_total = AnimationSet.Length;
			}
			// A new array replaces any earlier table, so animations from a previous load are
			// dropped.
			_animations = new SpriteAnimation[_total];
			_currentAnimation = 0;
		}

		/// <summary>
		/// Loads the entry at _currentAnimation and advances; it returns true right after the last
		/// entry, so a set of N IDs takes N frames in LOADING.
		/// </summary>
		bool LoadNext() {
			string prefabName = PrefabName [(int)AnimationSet [_currentAnimation]];
			_animations [_currentAnimation] = Resources.Load<SpriteAnimation> (PrefabPath + prefabName);
			if (_animations[_currentAnimation] == null) {
				// A missing prefab is only logged, and GetAnimation skips its null slot.
				Debug.Log ("failed:" +_currentAnimation+ PrefabPath + prefabName);
			}
			bool done;
			if (_currentAnimation < _total - 1) {
				_currentAnimation++;
				done = false;
			} else {
				done = true;
			}
			return done;
		}

		/// <summary>
		/// Inspector context-menu entry that requests a load while the game runs.
		/// </summary>
		[ContextMenu ("LOAD")]
		public void TestLoad() {
			Load ();
		}
		public static void Load() {
			_load = true;
		}

		public static bool IsReady() {
			return (_state==STATE.DONE);
		}

		/// <summary>
		/// Scans the whole loaded table, so if several entries share the ID the last one wins, and
		/// null is returned when none match; a load must have created _animations first.
		/// </summary>
		public static SpriteAnimation GetAnimation(ANIMATION_ID id) {
			SpriteAnimation animation = null;
			for (int i = 0; i < _animations.Length; i++) {
				if (_animations[i] != null && _animations[i].ID == id){
					animation = _animations[i];
				}
			}
			return animation;
		}

		//Util methods to override the animation with a new animation
		public static void OverrideAnimation(SpriteAnimationSet set) {
			// Each PrefabName slot named by set.Animations[i] takes set.PrefabStrings[i].
			for (int i = 0; i < set.Animations.Length; i++) {
				PrefabName [(int)set.Animations [i]] = set.PrefabStrings [i];
			}
		}
		/// <summary>
		/// prefabStrings must be at least as long as idList.
		/// </summary>
		public static void OverrideAnimation(ANIMATION_ID[] idList, string[] prefabStrings) {
			for (int i = 0; i < idList.Length; i++) {
				PrefabName [(int)idList[i]] = prefabStrings [i];
			}
		}
	}
}
