/*
 * Burn only sets a flag; the next Update spawns flame children and then darkens the sprite from
 * white toward black over FireResistantTime. It then removes the flames, raises OnBurned once and
 * stays burned. IsOnFire is true only during the burning phase.
 */
using UnityEngine;

public class Flammable : MonoBehaviour {
	public SpriteRenderer Renderer;
	
	public float FireResistantTime = 10;
	
	private float _timeToBurnUp;
	
	[SerializeField] private GameObject[] _burnPrefab;
	
	public System.Action OnBurned;
	
	private enum STATE {
		NOT_ON_FIRE,
		ON_FIRE,
		BURNED
	}
	
	private STATE _state = STATE.NOT_ON_FIRE;
	
	private bool _burn = false;
	private GameObject[] _flame;
	private float _burnColorStep;
	private Color _burnColor;
	
	// Update is called once per frame
	void Update () {
		switch(_state){
		case STATE.NOT_ON_FIRE:
			if(_burn){
				_burn = false;
				InitBurn();
				_state = STATE.ON_FIRE;
			}
			break;
		case STATE.ON_FIRE:
			if(Time.timeSinceLevelLoad >= _timeToBurnUp){
				KillFlame();
				if(OnBurned != null){
					OnBurned();
				}
				_state = STATE.BURNED;
			}else{
				BurnColor();
			}
			break;
		case STATE.BURNED:
			
			break;
		}
	}
	
	private void InitBurn(){
		_timeToBurnUp = Time.timeSinceLevelLoad + FireResistantTime;
		if(FireResistantTime > 0){
			// Each colour channel falls by this much per second so it reaches black as burning
			// ends; 10 s gives 0.1 per second. Zero or negative time falls back to 0.1.
			_burnColorStep = 1.0f/FireResistantTime;
		}else{
			_burnColorStep = 0.1f;
		}
		_burnColor = Color.white;
		_flame = new GameObject[_burnPrefab.Length];
		for(int i = 0; i < _burnPrefab.Length; i++){
			_flame[i] = Instantiate(_burnPrefab[i], transform.position, Quaternion.identity) as GameObject;
			_flame[i].transform.parent = transform;
		}
	}
	
	private void BurnColor(){
		if(Renderer != null){
			_burnColor.r-= Time.deltaTime * _burnColorStep;
			// Green and blue copy red so the tint stays grey, and all three are clamped at zero.
			_burnColor.g = _burnColor.r;
			_burnColor.b = _burnColor.r;
			if(_burnColor.r < 0){
				_burnColor.r = 0;
				_burnColor.g = 0;
				_burnColor.b = 0;
			}
			Renderer.color = _burnColor;
		}
	}
	
	private void KillFlame(){
		if(_flame != null){
			for(int i = 0; i < _flame.Length; i++){
				Destroy(_flame[i]);
			}
			_flame = null;
		}
	}
	
	
	
	public void Burn(){
		_burn = true;
	}
	
	public bool IsOnFire(){
		return _state == STATE.ON_FIRE;
	}
}
