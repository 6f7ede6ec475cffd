/*
 * Links for a node in a pyramid grid, where a node has up to two parents, side neighbours, and two
 * children shared with neighbouring nodes.
 */
using UnityEngine;

public class HerdNodePyramid {
	public HerdNode LeftParent;
	public HerdNode RightParent;
	public HerdNode Left;
	public HerdNode Right;
	public HerdNode LeftChild;
	public HerdNode RightChild;
	
	public int GetLeftSize(){
		int size = 0;
		if(Left != null){
			size = 1 + Left.GetLeftSize();	
		}
		return size;
	}

	public int GetRightSize(){
		int size = 0;
		if(Right != null){
			size = 1 + Right.GetRightSize();	
		}
		return size;
	}

	/// <summary>
	/// Counts rows up to the root, preferring the right parent; the root is depth 1.
	/// </summary>
	public int GetDepth(){
		int depth =1;
		if(RightParent != null){
			depth += RightParent.GetDepth();
		}else if(LeftParent != null){
			depth += LeftParent.GetDepth();
		}
		return depth;
	}
	
	/// <summary>
	/// Checks the left parent, its right neighbour, the right parent, then its right neighbour,
	/// returning the first that is empty or holds an inactive cell.
	/// </summary>
	public HerdNode GetSwapParent(){
		HerdNode swap = null;
		if(LeftParent != null && (LeftParent.Zombie == null || !LeftParent.Zombie.IsActive())){
			swap = LeftParent;
		}else if(LeftParent != null && LeftParent.Pyramid.Right != null && (LeftParent.Pyramid.Right.Zombie == null || !LeftParent.Pyramid.Right.Zombie.IsActive()) ){
			swap = LeftParent.Pyramid.Right;
		}else if(RightParent != null && (RightParent.Zombie == null || !RightParent.Zombie.IsActive())){
			swap = RightParent;
		}else if(RightParent != null && RightParent.Pyramid.Right != null && ( RightParent.Pyramid.Right.Zombie == null || !RightParent.Pyramid.Right.Zombie.IsActive()) ){
			swap = RightParent.Pyramid.Right;
		}
		return swap;
	}
}
