/*
 * Lets any code queue coins for the scene's catcher through a static call; the context-menu entry
 * queues three coins from the world origin.
 */
using UnityEngine;

public class CoinCatcher : ObjectCatcher 
{
    private static CoinCatcher _instance;

	private void Start () 
    {
        _instance = this;
    }

    public static void ThrowCoins(int coins, Vector3 pos)
    {
        if (_instance != null) 
        {
            _instance.ThrowObject(coins, pos);
        }
    }


    [ContextMenu("THROW")]
    public void ThrowCoin()
    {
        ThrowObject(3, Vector3.zero);
    }
}
