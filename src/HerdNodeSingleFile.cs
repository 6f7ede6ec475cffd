/*
 * Previous and next links for a single-file ordering of herd nodes.
 */
using UnityEngine;

public class HerdNodeSingleFile {

	public HerdNode Next;
	public HerdNode Previous;
}
