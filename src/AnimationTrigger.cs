using UnityEngine;

public class AnimationTrigger : MonoBehaviour {
	public int TriggerID;
	/// <summary>
	/// Subscribers get TriggerID so one handler can tell several triggers apart.
	/// </summary>
	public System.Action<int> OnTrigger;

	// This gets called when we hit a Trigger.
	private void OnTriggerEnter2D (Collider2D other) {
		// Fire our Trigger event.
		if (OnTrigger != null) {
			OnTrigger(TriggerID);
		}
	}
}
