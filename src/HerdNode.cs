/*
 * One slot in the herd grid: it may hold a cell and stores the follow offset computed for it.
 * SwapParent moves an active cell up into an empty or inactive parent slot, and
 * GetParentTrackTransform picks which cell to follow and sets Offset for the formation.
 */
using UnityEngine;
using Ixrito.Core;

[System.Serializable]
public class HerdNode {
	public Cell Zombie;
	public Vector3 Offset = Vector3.zero;
	
	public HerdNodePyramid Pyramid = new HerdNodePyramid();
	public HerdNodeSingleFile SingleFile = new HerdNodeSingleFile();
	public HerdNodeBlock Block = new HerdNodeBlock();
	
	public int GetLeftSize(){
		return Pyramid.GetLeftSize();	
	}

	public int GetRightSize(){
		return Pyramid.GetRightSize();	
	}

	public int GetDepth(){
		return Pyramid.GetDepth();	
	}
	
	public bool SwapParent(){
		bool swapped = false;
		if(Zombie != null && Zombie.IsActive()) {
			HerdNode target = Pyramid.GetSwapParent();
			if(target != null){
				// Exchanging the cells drops any inactive cell from the parent slot down into this
				// one.
				Cell temp = target.Zombie;
				target.Zombie = Zombie;
				Zombie = temp;
				swapped = true;
			}
		}
		return swapped;	
	}
	
	/// <summary>
	/// Pyramid nodes follow the right parent raised by offset.y, or the left parent lowered; merged
	/// single file keeps Y at 0. Odd depths at or beyond maxWidth shift down by twice offset.y, so
	/// 0.7 becomes -0.7. Plain single file follows the nearest cell to the left.
	/// </summary>
	public Transform GetParentTrackTransform(Herd.FORMATION formation, Vector3 offset, float maxWidth){
		Transform target = null;	
		if(formation == Herd.FORMATION.PYRAMID|| formation == Herd.FORMATION.SINGLE_FILE_MERGED) {
			if(Pyramid.RightParent != null){
				if(Pyramid.RightParent.Zombie != null){
					target = Pyramid.RightParent.Zombie.transform;
				}	
				if(formation == Herd.FORMATION.PYRAMID){
					Offset.y = offset.y;
				}else{
					Offset.y = 0;
				}
			}else if(Pyramid.LeftParent != null){
				if(Pyramid.LeftParent.Zombie != null){
					target = Pyramid.LeftParent.Zombie.transform;
				}
				if(formation == Herd.FORMATION.PYRAMID){
					Offset.y = -offset.y;
				}else{
					Offset.y = 0;
				}
			}
			Offset.x = offset.x;
			int Depth = GetDepth();
			if(formation == Herd.FORMATION.PYRAMID && Depth >= maxWidth && Depth  % 2 == 1){
				Offset.y -= 2.0f*offset.y;
			}
		}else if(formation == Herd.FORMATION.SINGLE_FILE){
			Cell first = GetFirstLeftZombie();
			if(first != null){
				target = first.transform;
			}
			Offset.x = offset.x;
			Offset.y = 0;
		}
		
		return target;	
	}
	
	/// <summary>
	/// At a row's left end the search continues from the rightmost node of the right parent's row.
	/// </summary>
	private Cell GetFirstLeftZombie(){
		Cell zombie = null;
		if(Pyramid.Left != null){
			if(Pyramid.Left.Zombie != null){
				zombie = Pyramid.Left.Zombie;
			}else{
				zombie = Pyramid.Left.GetFirstLeftZombie();
			}
		}else if(Pyramid.RightParent != null){
			HerdNode n = Pyramid.RightParent.GetRightMostNode();
			if(n != null){
				if(n.Zombie == null){
					zombie = n.GetFirstLeftZombie();	
				}else{
					zombie = n.Zombie;
				}
				
			}
		}
		return zombie;
	}
	
	private HerdNode GetRightMostNode(){
		HerdNode node = this;
		if(Pyramid.Right != null){
			node = Pyramid.Right.GetRightMostNode();	
		}
		return node;
	}
} // HerdNode
