using UnityEngine;

public class RandomHint : MonoBehaviour {
	public GameObject Hint1;
	public GameObject Hint2;
	public GameObject Hint3;

	// Use this for initialization
	void Start () {
		float rand = UnityEngine.Random.value;

		// Each hint is shown about a third of the time.
		if(rand > 0.66f){
			Hint2.SetActive(true);
		}
		else if (rand > 0.33f){
			 Hint1.SetActive(true);
		}
		else{
			Hint3.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
