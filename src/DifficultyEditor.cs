/*
 * Holds a serialized Difficulty field on a component; Start and Update do nothing.
 */
using UnityEngine;

public class DifficultyEditor : MonoBehaviour
{
    [SerializeField]
    private Difficulty _difficulty;

    void Start()
    {

    }
	
    void Update()
    {
	
    }
}
