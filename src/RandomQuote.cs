/*
 * Shows one quote, chosen at random from a fixed list, on a text mesh when the object starts;
 * integer Range excludes the length, so every index is valid.
 */
using UnityEngine;

public class RandomQuote : MonoBehaviour {

	[SerializeField]
	private TextMesh quote;

	static string[] quotes = {
		"No,\nI am your\nfather!", 
		"That's\nnot a knife!", 
		"Hasta\nla vista\nbaby!", 
		"I'm the\nparty\npooper!", 
		"Such\nheroic\nnonsene.", 
		"Ho ho ho,\nnow i have a\nmachine gun",
		"I'll buy\nthat for\na dollar!",
		"Can you fly,\nBobby?"
	};


	// Use this for initialization
	void Start () {
		quote.text = quotes[Random.Range(0,quotes.Length)];
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
