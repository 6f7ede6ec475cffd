/*
 * Copies the inspector's _attack flag into the Animator's attack parameter every frame, and logs
 * the name of any object that either of two CellColliders reports on enter or stay.
 */
using UnityEngine;
using Ixrito.CellEngine;

public class TestAnimationSetter : MonoBehaviour
{
	[SerializeField]
	private Animator _animator;

    [SerializeField]
    private CellCollider _coll;
    [SerializeField]
    private CellCollider _coll2;
    
    [SerializeField]
	private bool _attack;


    void Start()
    {
        _coll.OnCellEnter += CellEnter;
        _coll.OnCellStay += CellStay;
        _coll2.OnCellEnter += CellEnter;
        _coll2.OnCellStay += CellStay;
    }

	void Update () 
    {
        _animator.SetBool("attack", _attack);
	}

    private void CellEnter(GameObject other)
    {
        Debug.Log("Enter " + other.name);
    }

    private void CellStay(GameObject other)
    {
        Debug.Log("Stay " + other.name);
    }
}
