/*
 * Shows a speech bubble with a short line above a character at random intervals, driven by a state
 * machine in Update. On its first update it may go silent for good, according to _chanceToBeMute.
 * Otherwise it waits a random delay, picks a line from the table for its mode, shows it for
 * _tauntTime seconds, and then waits again. Under MANUAL control only Speak() starts a taunt, and
 * a positive _maxTaunts ends the cycle after that many taunts.
 */
using UnityEngine;

public class Taunt : MonoBehaviour
{
	private enum STATE
	{
		LIMBO,
		WAITING,
		DELAYING,
		TAUNTING,
		DONE
	}
	
	public enum MODE
	{
		PIRATE,
		ZOMBIE,
		RUNAWAY_PIRATE,
		PIG,
		CHICKEN
	}
	
	private enum CONTROL
	{
		AUTO,
		MANUAL
	}

	[SerializeField]
	private GameObject _bubble;
	[SerializeField]
	private TextMesh _text;

	[SerializeField]
	private CONTROL	_control ;
	[SerializeField]
	private float	_chanceToBeMute ;
	[SerializeField]
	private float	_tauntRateMin = 1.0f ;
	[SerializeField]
	private float	_tauntRateMax = 2.0f ;
	[SerializeField]
	private float	_tauntTime = 2.5f ;
	[SerializeField]
	private int		_maxTaunts ;
	[SerializeField]
	private MODE	_mode ;

	private int		_timesTaunted ;
	private int 	_lastTaunt = -1;
	private float 	_timeToTaunt ;
	private float 	_timeToStopTaunting ;
	private bool 	_taunt;
	private STATE 	_state ;
	
	private static string[] _pirateTaunts = new string[]
	{
		"Drag yer\nfilthy corpse\nback to\nyer grave",
		"I'll shatter\nyer yellow\nbones!",
		"Arrrrr!",
		"Keel over\nalready!",
		"You smell\nlike a\nbarnacle!",
		"You'll never\ntake me\nalive!",
		"We're at\nthe edge of\nthe map!",
		"They be\nmonsters!",
		"Shiver me\ntimbers!",
		"Your mother\nwas a\nhamster!",
		"Prepare for\nyer doom!",
		"Prepare to\ndie!!",
		"Go back\nwhence\nyou came!",
		"Stand down\ndemon!",
		"Don't let\n'em near\nthe rum!"
	};
	
	private static string[] _runawayPirate = new string[]
	{
		"Run for\nyour life!",
		"Barbara!\nThey're\ncoming\nfor me!",
		"I'm too\npretty\nto eat!",
		"The smell\nis\nhorrible!",
		"Aaaaah!",
		"Noooo!",
		"There's\nno more\nroom in\nhell!",
		"Must...\nrun...\nfaster!",
		"Yikes!",
		"Everyone\nfor\nthemselves!"
	};
	
	/// <summary>
	/// One row per zombie skin, indexed by Loadout.Skin, so every skin value in use needs a row.
	/// </summary>
	private static string[][] _zombieTaunts = new string[][]
	{
		new string[]
		{
			"Arg!",
			"Grr!"
		},
		new string[]
		{
			"Arg!",
			"Grr!"
		},
		new string[]
		{
			"Arg!",
			"Grr!"
		},
		new string[]
		{
			"Tee!",
			"Hee!"
		},
		new string[]
		{
			"Qoo!",
			"App!"
		}
	};
	
	private static string[] _pigTaunts = new string[]
	{
		"Oink!",
		"!",
		"?"
	};
	
	private static string[] _chickenTaunts = new string[]
	{
		"!",
		"?",
		"Bwaak!"
	};
	
	private void Update()
	{
		switch (_state)
		{
			case STATE.LIMBO:
				// The mute roll happens once; DONE has no case, so a muted or finished taunt does
				// nothing more.
				if (_chanceToBeMute > 0.0f && UnityEngine.Random.value <= _chanceToBeMute)
				{
					_state = STATE.DONE ;
				}
				else
				{
					_timeToTaunt = Time.timeSinceLevelLoad + UnityEngine.Random.Range(_tauntRateMin, _tauntRateMax);
					_bubble.SetActive(false);
					_timesTaunted = 0 ;
					_state = STATE.WAITING;
				}
				break;		
		
			case STATE.WAITING:
				if ((_control == CONTROL.AUTO && Time.timeSinceLevelLoad >= _timeToTaunt) || _taunt == true)
				{
					if (_taunt == true)
					{
						// A requested taunt replaces the schedule with a delay of up to 1.5
						// seconds; for automatic taunts _timeToTaunt has already passed, so
						// DELAYING fires on the next frame.
						_timeToTaunt = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.0f, 1.5f) ;
					}
					
					_state = STATE.DELAYING ;
				}
				break ;
				
			case STATE.DELAYING:
				if (Time.timeSinceLevelLoad >= _timeToTaunt)
				{
					_taunt = false ;
					int taunt = _lastTaunt ;
					
					if (_mode == MODE.PIRATE)
					{
						taunt = UnityEngine.Random.Range(0, _pirateTaunts.Length);
						_text.text = _pirateTaunts[taunt];
					}
					else if (_mode == MODE.ZOMBIE)
					{
						taunt = UnityEngine.Random.Range(0, _zombieTaunts[Loadout.Skin].Length);
						_text.text = _zombieTaunts[Loadout.Skin][taunt];
					}
					else if (_mode == MODE.RUNAWAY_PIRATE)
					{
						taunt = UnityEngine.Random.Range(0, _runawayPirate.Length);
						_text.text = _runawayPirate[taunt];
					}
					else if (_mode == MODE.PIG)
					{
						taunt = UnityEngine.Random.Range(0, _pigTaunts.Length);
						_text.text = _pigTaunts[taunt];
					}
					else if (_mode == MODE.CHICKEN)
					{
						taunt = UnityEngine.Random.Range(0, _chickenTaunts.Length);
						_text.text = _chickenTaunts[taunt];
					}
					
					// If the same index as last time is drawn, the state stays DELAYING and a new
					// line is drawn next frame, so consecutive bubbles show different lines.
					if (_lastTaunt != taunt)
					{
						_lastTaunt = taunt;
						_bubble.SetActive(true);
						_timeToStopTaunting = Time.timeSinceLevelLoad + _tauntTime;
						_state = STATE.TAUNTING;
					}
				}
				break ;
			
			case STATE.TAUNTING:
				if (Time.timeSinceLevelLoad >= _timeToStopTaunting)
				{
					_bubble.SetActive(false);
					_taunt = false ;
					_timeToTaunt = Time.timeSinceLevelLoad + UnityEngine.Random.Range(_tauntRateMin, _tauntRateMax) ;
					_timesTaunted++ ;
					// A _maxTaunts of zero or less never stops; a value of 3 ends the cycle when
					// the third bubble closes.
					if (_maxTaunts > 0 && _timesTaunted >= _maxTaunts)
					{
						_state = STATE.DONE ;
					}
					else
					{
						_state = STATE.WAITING ;
					}
				}
				break ;
		}
	}
	
	/// <summary>
	/// A request made during DELAYING or TAUNTING is cleared when that phase ends, so only a
	/// request pending in LIMBO or WAITING starts a taunt.
	/// </summary>
	public void Speak()
	{
		_taunt = true ;
	}
	
	public void SetMode(MODE mode)
	{
		_mode = mode ;
	}
}
