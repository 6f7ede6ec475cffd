/*
 * Produces a small back-and-forth offset so an object can appear to wander around its position.
 * FixedUpdate cycles through IDLE, MOVING_AWAY and MOVING_BACK. After a random pause of up to two
 * seconds it picks one of four directions and a distance, accumulates travel at _speed per fixed
 * step, then travels the same distance back. Only Offset is written; the transform itself is left
 * unchanged.
 */
using UnityEngine;

public class WanderAroundPoint : MonoBehaviour
{
	private enum STATE
	{
		IDLE,
		MOVING_AWAY,
		MOVING_BACK
	} ;
	
	private enum DIRECTION
	{
		LEFT,
		RIGHT,
		UP,
		DOWN
	} ;
	
	private STATE		_state ;
	
	private DIRECTION 	_direction ;
	private float 		_distanceTraveled ;
	private float 		_travelDistance ;
	private float 		_timeToPickDirection ;
	
	private float 		_minDistance = 0.01f ;
	private float 		_maxDistance = 0.05f ;
	private float 		_speed = 0.5f ;
	
	public Vector3 Offset = Vector3.zero;
	
	private void Start()
	{
		_timeToPickDirection = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.0f, 2.0f);
	}
	
	private void FixedUpdate()
	{
		switch (_state)
		{
			case STATE.IDLE:
				if (Time.timeSinceLevelLoad >= _timeToPickDirection)
				{
					PickDirection();
					_state = STATE.MOVING_AWAY ;
				}
				break ;
				
			case STATE.MOVING_AWAY:
				if (Travel(false))
				{
					_distanceTraveled = 0.0f ;
					_state = STATE.MOVING_BACK ;
				}
				break ;
				
			case STATE.MOVING_BACK:
				if (Travel(true))
				{
					_distanceTraveled = 0.0f ;
					_timeToPickDirection = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.0f, 2.0f);
					_state = STATE.IDLE ;
				}
				break ;
		}
	}
	
	private bool Travel(bool back)
	{
		float distance ;
		Vector3 pos = Vector3.zero;
		
		// Offset holds only this step's displacement, not the total. With speed 0.5 and a 0.02 s
		// fixed step, each step adds 0.01, so a travel distance of 0.025 is reached on the third
		// step.
		distance = _speed * Time.fixedDeltaTime ;
		_distanceTraveled += distance ;
		
		if (back == true)
		{
			// Moving towards the original point
			distance = -distance ;
		}
		
		switch (_direction)
		{
			case DIRECTION.LEFT:
				pos.x = distance;
				break ;
				
			case DIRECTION.RIGHT:
				pos.x -= distance;
				break ;
				
			case DIRECTION.UP:
				pos.y += distance;
				break ;
				
			case DIRECTION.DOWN:
				pos.y -= distance ;
				break ;
		}
		
		Offset = pos;
		return (_distanceTraveled >= _travelDistance) ;
	}
	
	private void PickDirection()
	{
		int dir = UnityEngine.Random.Range(0, 4) ;
		switch (dir)
		{
			case 0:
				_direction = DIRECTION.LEFT;
				break;
			case 1:
				_direction = DIRECTION.RIGHT;
				break;
			case 2:
				_direction = DIRECTION.UP;
				break;
			case 3:
				_direction = DIRECTION.DOWN;
				break;
				
		}
		
		// The float Range includes both ends, so the distance lies between 0.01 and 0.05.
		_travelDistance = UnityEngine.Random.Range(_minDistance, _maxDistance) ;
		_distanceTraveled = 0.0f ;
	}
}
