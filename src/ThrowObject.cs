/*
 * Once Go is called, moves its object in a straight line from a start point to a target, then
 * raises OnArrived and destroys itself.
 */
using UnityEngine;

public class ThrowObject : MonoBehaviour
{
    private Vector3 _target = Vector3.zero;

    private Vector3 _start;

    private float _speed = 2.0f;

    private float _percentage = 0.0f;

    private bool _go = false;

    public System.Action OnArrived;

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        if (_go)
        {
            transform.position = Vector3.Lerp(_start, _target, _percentage);
            if (_percentage >= 1.0f)
            {
                if (OnArrived != null)
                {
                    OnArrived();
                }
                _go = false;
                Destroy(this.gameObject);
            }
            else
            {
                // The percentage grows by 2 per second, so a flight lasts about half a second;
                // Lerp clamps values past 1, so the final position is the target itself.
                _percentage += _speed * Time.deltaTime;
            }
        }
    }

    public void Go(Vector3 start, Vector3 target)
    {
        _start = start;
        _target = target;
        _go = true;
    }
}
