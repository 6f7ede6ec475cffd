/*
 * Switches a character's Animator between walk and swim bools, and plays an Animation clip
 * whenever a 2D trigger is entered.
 */
using UnityEngine;

public class OutroAnimation : MonoBehaviour 
{
    [SerializeField]
    private Animator _pirate;

    [SerializeField]
    private Animation _animation;


	void Start () 
    {
	
	}
	
	void Update () 
    {
        
	}

    public void Run()
    {
        _pirate.SetBool("walk", true);
    }

    public void Swim()
    {
        _pirate.SetBool("walk", false);
        _pirate.SetBool("swim", true);
    }

    [ContextMenu("TRIGGER")]
    private void OnTriggerEnter2D(Collider2D other)
    {
        _animation.Play();
    }
}
