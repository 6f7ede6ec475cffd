/*
 * Turns world positions into objects that fly to a target in the UI camera's space. Callers queue
 * requests with ThrowObject. Update waits until both cameras and the target are assigned, records
 * the UI camera's depth to the target, and then spawns at most one queued object per 0.1 seconds,
 * with an optional sound. Each arrival is forwarded through OnArrived.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixrito.Core;

public class ObjectCatcher : MonoBehaviour
{
    private enum STATE
    {
        LIMBO,
        INITIALIZING,
        READY,
    }

	public Transform Target;
    public GameObject Prefab;

    public Camera UICamera;
	public Camera WorldCamera;

    public System.Action OnArrived;

    /// <summary>
    /// -1 means no sound; any other value is passed to SoundManager.PlaySound on each spawn.
    /// </summary>
    public int SoundEffect = -1;

    /// <summary>
    /// The camera distance -> i.e the distance the objects should fly.
    /// </summary>
    private float _cameraDistance;

    /// <summary>
    /// The state.
    /// </summary>
    private STATE _state;

	private float _throwDelay = 0.1f;

	private float _timeForNextThrow;

    private List<Vector3> _throwRequests = new List<Vector3>();


    protected void Update()
    {
        switch (_state)
        {
            case STATE.LIMBO:
				if (UICamera != null  && WorldCamera != null && Target != null) 
				{
					_state = STATE.INITIALIZING;
				}
                break;
            case STATE.INITIALIZING:
                // Computed once here, so moving the UI camera or the target later does not change
                // the depth used for spawning.
                _cameraDistance = UICamera.transform.position.z  - Target.position.z;
				_timeForNextThrow = Time.timeSinceLevelLoad;
			    _state = STATE.READY;
                break;
            case STATE.READY:
				if (_throwRequests.Count > 0 && Time.timeSinceLevelLoad >= _timeForNextThrow) 
				{
					if (SoundEffect != -1)
					{
						SoundManager.PlaySound(SoundEffect);
					}
                    SpawnObject(_throwRequests[0]);
                    _throwRequests.RemoveAt(0);
					// For a request of five objects, the fifth spawns about 0.4 seconds after the
					// first, depending on frame timing.
					_timeForNextThrow = Time.timeSinceLevelLoad + _throwDelay;
                }
                break;
        }
    }

    /// <summary>
    /// Spawns the object.
    /// </summary>
    private void SpawnObject(Vector3 startPos)
    {
        Vector3 screenPos = WorldCamera.WorldToScreenPoint(startPos);
        // Keeps the point's screen x and y but uses the UI camera's distance to the target as
        // depth, so the object starts where the world point appears on screen, at the target's
        // depth.
        screenPos.z = Mathf.Abs(_cameraDistance);
        startPos = UICamera.ScreenToWorldPoint(screenPos);

        GameObject missile = Instantiate(Prefab, startPos, Quaternion.identity) as GameObject;
        if (missile != null)
        {
            ThrowObject thrown = missile.GetComponent<ThrowObject>();
            thrown.OnArrived += Arrived;
            thrown.Go(startPos, Target.position);
        }
    }

    public void ThrowObject(int amount, Vector3 pos)
    {
        for (int i = 0; i < amount; i++)
        {
            _throwRequests.Add(pos);
        }
    }

    private void Arrived()
    {
        if (OnArrived != null)
        {
            OnArrived();
        }
    }
}
