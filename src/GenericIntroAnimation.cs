/*
 * Plays a level's intro cutscene as a small state machine: animation triggers set flags, and
 * Update consumes them in order. Trigger 0 starts the main Animator and moves LIMBO to STARTED;
 * trigger 1 then raises OnStart and moves to TOLD_GAME. Start spawns a sprite chosen from the
 * player's shape under the zombie object. Other public methods switch pirate animator bools and
 * halt the zombie sprite's animation.
 */
using UnityEngine;

public class GenericIntroAnimation : MonoBehaviour, ILevelAnimation {
    private enum STATE{
        LIMBO,
        STARTED,
        TOLD_GAME,
        DONE
    }

    [SerializeField]
    private AnimationTrigger[] _triggers;

    [SerializeField]
    private Animator _doomedPirate;

    [SerializeField]
    private GameObject _zombie;

    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private Animator _pirate2;

    [SerializeField]
    private Animator _pirate5;

    private GameObject _zombieSprite;

    public event System.Action<ILevelAnimation> OnStart;
    public event System.Action<ILevelAnimation> OnDone;

    /// <summary>
    /// Serialized, so it can also be set from the Inspector; Update clears it once consumed, so the
    /// start happens only once.
    /// </summary>
    [SerializeField]
    private bool _startAnimation;

    /// <summary>
    /// If trigger 1 fires while still in LIMBO, this flag stays set and is acted on once the state
    /// reaches STARTED.
    /// </summary>
    private bool _letGameKnow;

    private STATE _state = STATE.LIMBO;

	void Start () {
        for (int i = 0; i < _triggers.Length; i++ ) {
            _triggers[i].OnTrigger += OnTrigger;
        }

        // The prefab path comes from CellShapeList for the current Player.Shape, so the spawned
        // sprite matches that shape.
        _zombieSprite = Instantiate(Resources.Load(CellShapeList.ShapePrefab(Player.Shape)), _zombie.transform.position, Quaternion.identity) as GameObject;
        _zombieSprite.transform.parent = _zombie.transform;
	}

    void Update() {
        switch(_state){

        case STATE.LIMBO:
            if ( _startAnimation ) {
                _startAnimation = false;
                _animator.SetBool("start", true);
                _state = STATE.STARTED;
            }

            break;

        case STATE.STARTED:
            if ( _letGameKnow ) {
                _letGameKnow = false;

                if ( OnStart != null ){
                    OnStart(this);
                }

                _state = STATE.TOLD_GAME;
            }

            break;

        case STATE.TOLD_GAME:

            break;
        }
    }

    public void StartAnimation() {

    }

    public void StopAnimation() {

    }

    public void Done() {
        
    }

    public void Skip() {
        
    }   

    public void SetActive(bool activate) {
        gameObject.SetActive(activate);
    }

    /// <summary>
    /// Trigger IDs other than 0 and 1 are only logged.
    /// </summary>
    private void OnTrigger(int triggerID) {
        Debug.Log ("Trigger:" + triggerID);
        if (triggerID == 0) {
            _startAnimation = true;
        }  
        else if (triggerID == 1) {
            _letGameKnow = true;
        }
    }

    private void OnPirateTransformed() {
        if ( OnDone != null ) {
            OnDone(this);
        }
    }

    public void Pirate1Swim() {
        Debug.Log ("Swim");
        // Walk and swim are always set as a pair, so at most one of them is true on the doomed
        // pirate.
        _doomedPirate.SetBool("walk", false);
        _doomedPirate.SetBool("swim", true);
    }

    public void Pirate1Walk() {
        _doomedPirate.SetBool("walk", true);
        _doomedPirate.SetBool("swim", false);
    }

    public void Priate1Stop() {
        _doomedPirate.SetBool("walk", false);
        _doomedPirate.SetBool("swim", false);
    }

    public void StopZombieFromWalking() {
        // Searched in children because the component sits under the spawned prefab; if none is
        // found, nothing is played.
        Ixrito.Animation.SpriteAnimator animator = _zombieSprite.GetComponentInChildren<Ixrito.Animation.SpriteAnimator>();
        if ( animator != null ) {
            animator.Play((int)Ixrito.Animation.SpriteAnimator.ANIMATION_STATE.INERT, false);
        }
    }

    public void Pirate2Run() {
        _pirate2.SetBool("walk", true);
    }

    public void Pirate5Run() {
        _pirate5.SetBool("walk", true);
    }
}
