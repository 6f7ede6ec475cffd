/*
 * A breakable object that loses health when hit by colliders on two specific layers, plays a hit
 * animation, and at zero health may drop a coin reward, spawns an effect and destroys its parent.
 * OnTriggerEnter only records damage and a hit flag; Update reads them on the next frame to choose
 * between animation and destruction.
 */
using UnityEngine;

public class DestructableObject : MonoBehaviour {
	public float _health = 10;
	[SerializeField] private Animation _animation;
	private enum STATE{
		IDLE,
		TAKING_DAMAGE,
		DESTROYED,
	};
	private STATE _state;
	private Cell _cell;
	
	public static float HerdDamageMultiplier = 1.0f;
	
	private bool _hit = false;
	
	private float OverallRewardChance = 0.33f;
	
	private int[] Reward = new int[3] {2,3,5};
	private float[] ChanceForReward = new float[3] {0.65f,0.25f,0.1f};
	
	public EffectManager.EFFECT DestroyEffect = EffectManager.EFFECT.ROCK_HIT;

	/// <summary>
	/// Each herd member past the first adds 10 percent: a herd of 5 gives 1.4.
	/// </summary>
	public static void SetHerdDamageMultiplier (int herdSize){
		HerdDamageMultiplier = 1.0f+(herdSize-1) * 0.1f;
	}
	
	// Update is called once per frame
	void Update () {
		switch(_state){
		case STATE.IDLE:
			if(_health <= 0){
				Explode();
				_state = STATE.DESTROYED;
				Destroy(transform.parent.gameObject);
			}else if(_hit){
				_hit = false;
				if(_animation != null) //Powers currently don't have an animation	
					_animation.Play();
				_state = STATE.TAKING_DAMAGE;
			}
			break;
		case STATE.TAKING_DAMAGE:
			if(_health <= 0){
				Explode();
				_state = STATE.DESTROYED;
				Destroy(transform.parent.gameObject);
			}else if(_animation == null || !_animation.isPlaying){
				_hit = false;
				_state = STATE.IDLE;
			}
			break;
		case STATE.DESTROYED:
			
			break;
		}
	}
	
	
	
	private void Explode(){
		//Evaluate reward chance
		if(OverallRewardChance > 0 && Random.value <= OverallRewardChance){
			
			float roll = Random.value;
			int reward = 0;
			float bottom = 0.0f;
			// Cumulative roll, reached only after passing the 0.33 gate: with chances 0.65, 0.25
			// and 0.1, a roll of 0.8 passes 0.65 but falls under 0.9, giving reward 3.
			for(int i = 0; reward == 0 && i < ChanceForReward.Length; i++){
				bottom+= ChanceForReward[i];
				if(roll < bottom){
					reward = Reward[i];
				}
			}
			if(reward != 0){
				CoinCatcher.ThrowCoins(reward, transform.position);
				ScoreCatcher.AddCoinScore(reward, transform.position);
				MoneyBlocks.AddBlocks(reward);
			}
		}
		EffectManager.RequestSpawn(DestroyEffect, transform.position, gameObject.transform.parent.parent);
	}

	void OnTriggerEnter (Collider other) {
		bool ZombieSword = false;
		bool Power = false;
		
		if(other.gameObject.layer == 13 && other.CompareTag("ZOMBIE_SWORD")){
			ZombieSword = true;	
			Ixrito.Core.SoundManager.PlaySound(Ixrito.Core.SoundManager.SOUND_EFFECT.SOUND_EFFECT_SWORD_HIT);					
		}else if(other.gameObject.layer == 21){
			Ixrito.Core.SoundManager.PlaySound(Ixrito.Core.SoundManager.SOUND_EFFECT.SOUND_EFFECT_BOMB_HIT);			
			Power = true;
		}
		
		if(Power || ZombieSword){
			Cell cell = other.GetComponentInParent<Cell>();
			
			// A twentieth of the hitter's mass times the herd multiplier, doubled when burning;
			// mass 20 in a herd of 1 deals 1, or 2 when burning.
			float damage = (cell.Mass*HerdDamageMultiplier)/20;
			if(cell.Burning){
				damage*=2;	
			}
			_health -= damage;
			
			_hit = true;
		}
	}
}
