/*
 * Four-way neighbour links for a block layout of herd nodes.
 */
using UnityEngine;

public class HerdNodeBlock {

	public HerdNode Up;
	public HerdNode Down;
	public HerdNode Left;
	public HerdNode Right;
}
