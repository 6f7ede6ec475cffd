/*
 * Places one animal prefab at a random point in a width-by-height box centred on this object when
 * the scene starts, sets its mass, and on a coin flip gives it the pig shape.
 */
using UnityEngine;

public class AnimalSpawnPoint : MonoBehaviour {
	public float AreaWidth;
	public float AreaHeight;
	public float[] ChanceForPig;
	public float[] ChanceForChicken;

	// Use this for initialization
	void Start () {
		Spawn();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Spawn () {
		Vector3 pos = transform.position;
		if (AreaWidth != 0) {
			pos.x += UnityEngine.Random.Range(-AreaWidth/2, AreaWidth/2);
		}
		if (AreaHeight != 0) {
			pos.y += UnityEngine.Random.Range(-AreaHeight/2, AreaHeight/2);
		}

		// Create our Animal object.
		GameObject animal = Instantiate(Resources.Load("Prefabs/Animal"), pos, Quaternion.identity) as GameObject;
		animal.GetComponent<Cell>().SetMass(50);
		// Integer Range excludes its maximum, so this yields only 0 or 1.
		if (UnityEngine.Random.Range(0, 2) == 0) {
			animal.GetComponent<Cell>().SetShape(CellShapeList.SHAPE.PIG);
		}
	}
}
