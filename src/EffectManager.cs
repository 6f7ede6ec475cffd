/*
 * Spawns pooled visual effects by type. On its first Update the manager makes itself the static
 * instance. It then loads one prefab pool per frame from Resources. Once every pool is loaded,
 * each frame drains the spawn requests queued in every pool. Callers use the static RequestSpawn,
 * and each pool keeps a fixed ring of instances that destroys the oldest when it wraps.
 */
using UnityEngine;

using System.Collections.Generic;

public class EffectManager : MonoBehaviour
{
	public enum EFFECT
	{
		COIN,
		DEATH,
		ROCK_HIT,
		WOOD_HIT,
		SHIELD_DESTROYED,
		TOTAL
	}

	private enum STATE
	{
		LIMBO,
		LOADING,
		READY
	}

	private static EffectManager _instance;

	[SerializeField]
	private EffectPool[] _effects;
	private int _currentLoadIndex;

	private STATE _state;

	/// <summary>
	/// Entry i is loaded for the EFFECT with value i, so the order must match the enum and the
	/// count must equal TOTAL.
	/// </summary>
	private static string[] _prefab = 
		{
			"Prefabs/Coins",
			"Prefabs/ZombieDeath",
			"Prefabs/ZombiesVsPirates/RockHit",
			"Prefabs/ZombiesVsPirates/WoodHit",
			"Prefabs/ZombiesVsPirates/ShieldDestroyed"
		};

	private void Update ()
	{
		switch( _state )
		{
		case STATE.LIMBO:
			_instance = this;
			// Pools created here keep their field defaults of 10 instances and 10 seconds,
			// replacing any array assigned in the inspector.
			_effects = new EffectPool[ (int)EFFECT.TOTAL ];
			_currentLoadIndex = 0;
			_state = STATE.LOADING;
			break;

		case STATE.LOADING:
			_effects[ _currentLoadIndex ] = new EffectPool();
			_effects[ _currentLoadIndex ].Initialize( _prefab[ _currentLoadIndex ] );
			_currentLoadIndex++;
			if( _currentLoadIndex >= _effects.Length )
			{
				_state = STATE.READY;
			}
			break;

		case STATE.READY:
			for( int i = 0; i < _effects.Length; ++i )
			{
				_effects[ i ].HandleSpawnRequest();
			}
			break;
		}
	}

	private void Spawn( EFFECT effect, Vector3 position, Transform parent )
	{
		switch( effect )
		{
		case EFFECT.ROCK_HIT:
			Ixrito.Core.SoundManager.PlaySound( 1 );
			break;

		case EFFECT.WOOD_HIT:
		case EFFECT.SHIELD_DESTROYED:
			Ixrito.Core.SoundManager.PlaySound( 2 );
			break;
		}

		// The sound plays as soon as the request is made, but the instance only appears when the
		// manager's Update next drains this pool's queue.
		_effects[ (int)effect ].RequestSpawn( position, parent );
	}

	/// <summary>
	/// Silently ignored until the manager is READY.
	/// </summary>
	public static void RequestSpawn( EFFECT effect, Vector3 position, Transform parent = null )
	{
		if( _instance != null && _instance._state == STATE.READY )
		{
			_instance.Spawn( effect, position, parent );
		}
	}
}

[System.Serializable]
public class EffectPool
{
	public int MaxEffects = 10;
	public float MaxLifeTime = 10f;

	private GameObject _prefab;
	private GameObject[] _effects;

	private int _currentEffect;

	private class SpawnRequest
	{
		public Vector3 Position;
		public Transform Parent;

		public SpawnRequest( Vector3 pos, Transform parent )
		{
			Position = pos;
			Parent = parent;
		}
	}

	private List<SpawnRequest> _spawnRequest;

	public void Initialize( string prefabPath )
	{
		_prefab = Resources.Load( prefabPath ) as GameObject;
		_effects = new GameObject[ MaxEffects ];
		_currentEffect = 0;
	}

	public void HandleSpawnRequest()
	{
		if( _spawnRequest != null )
		{
			while( _spawnRequest.Count > 0 )
			{
				// Requests are handled in arrival order. More than MaxEffects requests in one
				// batch make the later ones destroy earlier instances from that same batch.
				SpawnEffect( _spawnRequest[ 0 ] );
				_spawnRequest.RemoveAt( 0 );
			}
		}
	}

	private void SpawnEffect( SpawnRequest request )
	{
		// A slot whose instance was already removed by its timed Destroy compares equal to null
		// under Unity's equality, so only live instances are destroyed here.
		if( _effects[ _currentEffect ] != null )
		{
			Object.Destroy( _effects[ _currentEffect ] );
		}

		_effects[ _currentEffect ] = Object.Instantiate( _prefab, request.Position, Quaternion.identity ) as GameObject;
		if( request.Parent != null )
		{
			_effects[ _currentEffect ].transform.parent = request.Parent;
		}

		// With MaxLifeTime at zero or below, an instance lives until its slot is reused.
		if( MaxLifeTime > 0f )
		{
			Object.Destroy( _effects[ _currentEffect ], MaxLifeTime );
		}

		// With 10 slots, the eleventh spawn wraps back to slot 0 and replaces the first instance.
		_currentEffect++;
		if( _currentEffect >= _effects.Length )
		{
			_currentEffect = 0;
		}
	}

	public void RequestSpawn( Vector3 position, Transform parent )
	{
		if( _spawnRequest == null )
		{
			_spawnRequest = new List<SpawnRequest>();
		}

		if( _spawnRequest != null )
		{
			_spawnRequest.Add( new SpawnRequest( position, parent ) );
		}
	}
}
