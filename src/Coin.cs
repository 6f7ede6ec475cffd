/*
 * A thrown object with no behaviour beyond the inherited ThrowObject flight.
 */
using UnityEngine;

public class Coin : ThrowObject 
{
	
	void Start () 
	{
	
	}
}
