/*
 * Queues cards to fly from a world position to the inherited catcher's target, playing the coin
 * sound once per request, and re-raises each arrival through the static OnCardArrived event.
 */
using UnityEngine;
using Ixrito.Core;

public class CardCatcher : ObjectCatcher 
{
    /// <summary>
    /// The instance.
    /// </summary>
    private static CardCatcher _instance;

    /// <summary>
    /// The on card arrived.
    /// </summary>
    public static System.Action OnCardArrived;

	private void Start ()
	{
		_instance = this;
		_instance.OnArrived += CardArrived;
    }

    public static void ThrowCard(int cards, Vector3 pos)
    {
        // Does nothing until some CardCatcher's Start has stored itself in _instance.
        if (_instance != null)
        {
            SoundManager.PlaySound(Sound.SND_COIN);
            _instance.ThrowObject(cards, pos);
        }
    }


    [ContextMenu("ThROW")]
    public void ThrowC()
    {
        ThrowCard(1, Vector3.zero);
    }

	private void CardArrived()
	{
		if (OnCardArrived != null)
		{
			OnCardArrived();
		}
	}
}
