/*
 * Holds a serialized Level field on a component; Start and Update do nothing.
 */
using UnityEngine;

public class DrawerTest : MonoBehaviour
{
    [SerializeField]
    private Level level;

    void Start()
    {
    }

    void Update()
    {

    }
}
