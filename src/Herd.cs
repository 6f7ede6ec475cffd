/*
 * Keeps a herd of zombie cells in a grid of HerdNode slots linked as a pyramid, where a slot may
 * be empty. Update waits for PirateList, adds the first cell, then every frame lets active cells
 * swap upward into empty or inactive parent slots, re-targeting all nodes after any swap. Each
 * non-root cell follows another cell by a formation-dependent offset, while the root steers to a
 * target X that moves back as rows fill.
 */
using UnityEngine;
using System.Collections.Generic;

public class Herd : MonoBehaviour {
	public enum FORMATION {
		PYRAMID,
		SINGLE_FILE,
		BLOCK,
		SINGLE_FILE_MERGED
	}
	
	public System.Action<int> OnDepthChange;
	public System.Action OnSizeChange;
	
	private float _maxWidth = 4; //Width of middle row
	private float _maxNodes = 30;
	private enum STATE{
		LIMBO,
		READY
	}
	/// <summary>
	/// Copied into _state at the top of Update, so IsReady turns true one frame after the first
	/// cell is added.
	/// </summary>
	private STATE _nextState;
	private STATE _state;
	
	private Vector3 _offset = new Vector3(0.7f, 0.7f, 0);
	
	public FORMATION Formation;
	public float RootStartX = -3;
	public float RootGrow = -0.7f;
	public Vector3 RootTargetPos = Vector3.zero;
	
	public HerdNode _root;
	
	[SerializeField] private List<HerdNode> _nodes = new List<HerdNode>();
	[SerializeField] private Transform _spawnPoint;
	
	private int _nodeNumber;
	
	/// <summary>
	/// Counts occupied nodes; slots emptied by DeleteCell stay in the list but are not counted.
	/// </summary>
	public int Size{
		get{
			int size = 0;
			if(_nodes != null){
				for(int i = 0; i < _nodes.Count; i++){
					if(_nodes[i].Zombie != null){
						size++;
					}
				}
			}
			return size;
		}
	}
	
	public HerdNode Root{
		get{
			return _root;
		}
	}

	void Start () {
		_root = null;
	}
	
	void Update () {
		_state = _nextState;
		switch(_state){
		case STATE.LIMBO:
			if(PirateList.IsReady()){
				for(int i = 0; i < 1; i++){
					AddNode(Player.Shape);
				}
				_nextState = STATE.READY;
			}
			break;
		case STATE.READY:
			FixHoles();
			break;
		}
	}
	
	public bool IsReady(){
		return _state == STATE.READY;	
	}
	
	public void ChangeFormation(FORMATION newFormation){
		Formation = newFormation;
		for(int i = 0; i < _nodes.Count; i++){
			SetTargetPos(_nodes[i]);
		}	
		AdjustRootTargetPos();
	}
	
	/// <summary>
	/// Only clears the first matching slot; the node stays in the grid for FixHoles and AddNode to
	/// reuse.
	/// </summary>
	public void DeleteCell(Cell cell){
		bool found = false;
		int i;
		for(i = 0; !found && i < _nodes.Count; i++){
			if(_nodes[i].Zombie == cell){
				found = true;
				_nodes[i].Zombie = null;
				if(OnSizeChange != null){
					OnSizeChange();	
				}
			}			
		}
	}
	
	private void FixHoles(){
		HerdNode node;
		bool done;
		bool retarget = false;
		// Repeats full passes until one makes no swap, since a cell that moved up a row may be
		// able to move up again.
		for(done = false; !done; ){
			bool swappedParent = false;
			for(int i = 0; i < _nodes.Count; i++){
				node = _nodes[i];
				if(node.SwapParent()){
					retarget = true;
					swappedParent = true;
				}
			}
			if(!swappedParent)
				done = true;
		}
		if(retarget){
			for(int i = 0; i < _nodes.Count; i++){
				SetTargetPos(_nodes[i]);
			}	
			AdjustRootTargetPos();
		}
	}
	
	public Cell AddNode(CellShapeList.SHAPE shape = CellShapeList.SHAPE.ZOMBIE_1_1){
		Cell zombie = null;
		HerdNode node = FindEmptyNode();
		// A cell is created when an empty slot exists or the grid has fewer than 30 nodes;
		// otherwise null is returned.
		if(node != null || _nodes.Count < _maxNodes){
			zombie = (Instantiate(PirateList.ZombiePrefab, transform.position, Quaternion.identity) as GameObject).GetComponent<Cell>();
			zombie.gameObject.transform.parent = transform;
			zombie.gameObject.name = "Zombie"+_nodeNumber;
			zombie.SetShape(shape);
			_nodeNumber++;
			zombie.HerdContainer = this;
			if(node != null){
				node.Zombie = zombie;
				SetTargetPos(node, true);
			}else{
				_nodes.Add(AddNode(zombie));
			}
			if(OnSizeChange != null){
				OnSizeChange();	
			}
			
			AdjustRootTargetPos();
		}
		
		return zombie;
	}
	
	/// <summary>
	/// The target moves back 0.7 per row beyond the second: with RootStartX -3 and depth 4, X
	/// becomes -4.4.
	/// </summary>
	private void AdjustRootTargetPos(){
		int depth = Depth();
		if(depth > 2){
			RootTargetPos.x = RootStartX - (depth-2) * 0.7f;
		}else{
			RootTargetPos.x = RootStartX;
		}
		SetTargetPos(_root);
		if(OnDepthChange != null){
			OnDepthChange(depth);	
		}
	}
	
	/// <summary>
	/// Walks rows down the left-child chain, each left to right along Right links, returning the
	/// first node without a cell.
	/// </summary>
	private HerdNode FindEmptyNode(){
		bool found = false;
		HerdNode target = null;

		HerdNode tail = _root;
		HerdNode iterator = _root;
		while(tail != null && !found){
			iterator = tail;
			while(iterator != null && !found){
				if(iterator.Zombie == null && !found){
					found = true;
					target = iterator;
				}
				iterator = iterator.Pyramid.Right;
			}
			tail = tail.Pyramid.LeftChild;
		}
		return target;
	}
	
	/// <summary>
	/// From the root, a node missing its left child takes the new node there, linked to its own
	/// right child and its left neighbour's right child. One missing its right child takes it
	/// there, between its left child and its right neighbour's left child, and the node is shared
	/// as that neighbour's left child. When both children exist, the walk goes right while the row
	/// width stays under 4, else drops to the left child's row.
	/// </summary>
	private HerdNode AddNode(Cell zombie){
		HerdNode node = new HerdNode();
		node.Zombie = zombie;
		if(_root == null){
			_root = node;
			node.Pyramid.RightParent = null;
			node.Pyramid.LeftParent = null;
			node.Pyramid.Left = null;
			node.Pyramid.Right = null;
			node.Pyramid.LeftChild = null;
			node.Pyramid.RightChild = null;
			RootTargetPos.x = RootStartX;
			node.Offset = RootTargetPos;
		}else{
			HerdNode tail = _root;
			HerdNode iterator;
			bool found = false;
			while(tail != null && !found){
				if(tail.Pyramid.LeftChild == null){
					node.Pyramid.LeftParent = null;
					node.Pyramid.RightParent = tail;
					node.Pyramid.Left = null;
					if(tail.Pyramid.Left != null){
						node.Pyramid.Left = tail.Pyramid.Left.Pyramid.RightChild;
					}
					node.Pyramid.Right = tail.Pyramid.RightChild;
					node.Pyramid.LeftChild = null;
					node.Pyramid.RightChild = null;
					tail.Pyramid.LeftChild = node;
					found = true;
				}else if(tail.Pyramid.RightChild == null){
					node.Pyramid.LeftParent = tail;
					node.Pyramid.RightParent = tail.Pyramid.Right;
					node.Pyramid.Left = tail.Pyramid.LeftChild;
					tail.Pyramid.LeftChild.Pyramid.Right = node;
					node.Pyramid.Right = null;
					if(tail.Pyramid.Right != null){
						node.Pyramid.Right = tail.Pyramid.Right.Pyramid.RightChild;
						tail.Pyramid.Right.Pyramid.LeftChild = node;
					}
					node.Pyramid.LeftChild = null;
					node.Pyramid.RightChild = null;
					tail.Pyramid.RightChild = node;
					found = true;
				}else{
					bool foundRight = false;
					int size = 1;
					iterator = tail.Pyramid.Right;
					if(iterator != null){
						size += iterator.GetLeftSize();
					}
					
					for(foundRight = false; iterator != null && !foundRight && size < _maxWidth; ){
						if(iterator.Pyramid.RightChild == null){
							tail = iterator;
							foundRight = true;
							
						}else{
							iterator = iterator.Pyramid.Right;
							size++;
						}
					}
					if(!foundRight){
						tail = tail.Pyramid.LeftChild;
					}
				}
			}
		}
		SetTargetPos(node, true);		
		return node;
	}
	
	/// <summary>
	/// The root goes on layer 12 and steers to the fixed root target with no leader; other nodes go
	/// on layer 11 and follow the transform picked by the formation. resetPos puts a new cell at
	/// the spawn point.
	/// </summary>
	private void SetTargetPos(HerdNode node, bool resetPos = false){
		if(node.Zombie != null){
			HerdInstinct h = node.Zombie.GetComponent<HerdInstinct>();
			if(node == _root){
				node.Zombie.gameObject.layer = 12;
				h.SetTarget(null, RootTargetPos.x, RootTargetPos.y);		
				if(resetPos){
					node.Zombie.transform.position = _spawnPoint.position;
				}
			}else{
				Transform next = node.GetParentTrackTransform(Formation, _offset, _maxWidth);
				h.SetTarget(next, node.Offset.x, node.Offset.y);
				if(resetPos){
					node.Zombie.transform.position = _spawnPoint.position;
				}	
				node.Zombie.gameObject.layer = 11;
			}
		}
	}
	
	/// <summary>
	/// Counts only rows holding at least one cell, so the result can be less than the grid's row
	/// count.
	/// </summary>
	private int Depth()
	{
		HerdNode head = _root;
		HerdNode iterator;
		int depth = 0;
		while(head!= null){
			bool found = false;
			if(head.Zombie != null){
				found = true;
			}
			if(!found){
				iterator = head.Pyramid.Right;
				while(iterator != null){
					if(iterator.Zombie != null){
						found = true;
					}
					iterator = iterator.Pyramid.Right;
				}
			}
			if(found){
				depth++;
			}
			head = head.Pyramid.LeftChild;
		}
		return depth;
	}
	
	public void StandStill(){
		for(int i = 0; i < _nodes.Count; i++){
			Cell zombie = _nodes[i].Zombie;
			if(zombie != null){
				zombie.Sleep();
			}
		}
	}
	
	public void ResumeWalking(){
		for(int i = 0; i < _nodes.Count; i++){
			Cell zombie = _nodes[i].Zombie;
			if(zombie != null){
				zombie.WakeUp();
			}
		}	
	}
}
