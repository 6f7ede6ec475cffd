/*
 * Plays a level intro cutscene built from several animators and a zombie sprite. A 2D trigger
 * entry raises OnStart, and StartAnimation spawns the player's shape prefab under the zombie
 * anchor and sets the walk and start flags. StopPirate5, StopZombie and StartRunning then change
 * those flags. Done and Skip both move the start graphic up to the grandparent, but only Done
 * raises OnDone.
 */
using Ixrito.Animation;
using UnityEngine;

public class AnimatorSetter : MonoBehaviour,ILevelAnimation
{
    [SerializeField]
    private Animator _introAnimation = null;

    [SerializeField]
    private Animator _pirate5 = null;

    [SerializeField]
    private Animator _pirate1 = null;

    [SerializeField]
    private Animator _duck = null;

    [SerializeField]
    private GameObject _zombie = null;

    /// <summary>
    /// Filled by StartAnimation; StopZombie uses _zombieAnimator, so StartAnimation must run before
    /// it.
    /// </summary>
    private GameObject _zombieSprite;
    private SpriteAnimator _zombieAnimator;

    [SerializeField]
    private GameObject _zombieStartGraphic = null;

    public event System.Action<ILevelAnimation> OnStart;
    public event System.Action<ILevelAnimation> OnDone;

    public void SetActive(bool activate)
    {
        gameObject.SetActive(activate);
    }

    public void StopAnimation()
    {
        _introAnimation.SetBool("start", false);
    }

    public void StartAnimation()
    {
        _zombieSprite = Instantiate(Resources.Load(CellShapeList.ShapePrefab(Player.Shape)), _zombie.transform.position, Quaternion.identity) as GameObject;
        _zombieSprite.transform.parent = _zombie.transform;

        _zombieAnimator = _zombieSprite.GetComponentInChildren<SpriteAnimator>();
        _zombieAnimator.Play((int)SpriteAnimator.ANIMATION_STATE.ALIVE, false);

        _pirate5.SetBool("walk", true);
        _introAnimation.SetBool("start", true);
    }

    public void StopPirate5()
    {
        _pirate5.SetBool("walk", false);
    }

    public void StopZombie()
    {
        _zombieAnimator.Play((int)SpriteAnimator.ANIMATION_STATE.INERT, false);
    }

    public void StartRunning()
    {
        _pirate1.SetBool("walk", true);
        _duck.SetBool("walk", true);
        _pirate5.SetBool("walk", true);
    }

    public void Done()
    {
        EndAnimation();
        if (OnDone != null) OnDone(this);
    }

    private void EndAnimation()
    {
        // Reparenting to the grandparent takes the graphic out of this object's subtree before it
        // can be deactivated.
        _zombieStartGraphic.transform.parent = gameObject.transform.parent.parent;
    }

    public void Skip()
    {
        EndAnimation();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // No filter on other, so any 2D collider entering fires OnStart.
        if (OnStart != null) OnStart(this);
    }
}
