/*
 * Backs a tuning screen for a cell's movement. Start loads the rise and fall speed settings from
 * GameSettings into the cell and mirrors the cell's values into sliders and input fields. Update
 * pushes the UI back into the cell every frame, so edits apply live. OnSave writes the rise, fall
 * and split values to GameSettings, and OnBack saves before loading the prototype scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ControlTweak : MonoBehaviour {
	[SerializeField] private Slider _massSlider;
	[SerializeField] private Slider _riseMassSlider;
	[SerializeField] private Slider _fallMassSlider;
	[SerializeField] private Text _massText;
	[SerializeField] private InputField _riseMaxText;
	[SerializeField] private InputField _riseMinText;
	[SerializeField] private Text _riseMassText;
	[SerializeField] private InputField _fallMaxText;
	[SerializeField] private InputField _fallMinText;
	[SerializeField] private Text _fallMassText;
	[SerializeField] private Cell _cell;
	[SerializeField] private InputField _splitFactorInput;
	private float _splitFactor;

	void Start() {
		_cell.SetRiseProperties(GameSettings.RiseSpeedMin.Get(), GameSettings.RiseSpeedMax.Get(), GameSettings.RiseSpeedMass.Get());
		_cell.SetFallProperties(GameSettings.FallSpeedMin.Get(), GameSettings.FallSpeedMax.Get(), GameSettings.FallSpeedMass.Get());

		// The UI is filled from the cell after the Set calls, so it shows whatever values the cell
		// kept.
		_massSlider.value = _cell.Mass;

		_fallMassSlider.value = _cell.FallSpeedMass;
		_fallMaxText.text = string.Empty + _cell.FallSpeedMax;
		_fallMinText.text = string.Empty + _cell.FallSpeedMin;
	
		_riseMassSlider.value = _cell.RiseSpeedMass;
		_riseMaxText.text = string.Empty + _cell.RiseSpeedMax;
		_riseMinText.text = string.Empty + _cell.RiseSpeedMin;

		// The split factor is held here, not in the cell; only OnSplitFactor changes it and OnSave
		// stores it.
		_splitFactor = GameSettings.SplitFactor.Get();
		_splitFactorInput.text = string.Empty + _splitFactor;
	}

	void Update () {
		_cell.SetMass(_massSlider.value);
		// The text fields are parsed every frame; a field that is empty or not a number keeps the
		// cell's current value.
		_cell.SetFallProperties(Parse(_fallMinText, _cell.FallSpeedMin), Parse(_fallMaxText, _cell.FallSpeedMax), _fallMassSlider.value);
		_cell.SetRiseProperties(Parse(_riseMinText, _cell.RiseSpeedMin), Parse(_riseMaxText, _cell.RiseSpeedMax), _riseMassSlider.value);
		_massText.text = _massSlider.value.ToString();
		_riseMassText.text = _riseMassSlider.value.ToString();
		_fallMassText.text = _fallMassSlider.value.ToString();
	}

	public void OnReload() {
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void OnQuit() {
		Application.Quit();
	}

	public void OnBack() {
		OnSave();
		SceneManager.LoadScene("prototype");
	}

	public void OnSave() {
		// Saving re-parses the fields, with the cell's current values as the fallback for
		// unreadable text.
		GameSettings.RiseSpeedMin.Set(Parse(_riseMinText, _cell.RiseSpeedMin));
		GameSettings.RiseSpeedMax.Set(Parse(_riseMaxText, _cell.RiseSpeedMax));
		GameSettings.RiseSpeedMass.Set(_riseMassSlider.value);

		GameSettings.FallSpeedMin.Set(Parse(_fallMinText, _cell.FallSpeedMin));
		GameSettings.FallSpeedMax.Set(Parse(_fallMaxText, _cell.FallSpeedMax));
		GameSettings.FallSpeedMass.Set(_fallMassSlider.value);

		GameSettings.SplitFactor.Set(_splitFactor);
	}

	public void OnSplitFactor() {
		// Text that does not parse keeps the previous split factor.
		_splitFactor = Parse(_splitFactorInput, _splitFactor);
	}

	float Parse(InputField field, float current) {
		float value;
		// float.TryParse uses the current culture. "2.5" returns 2.5; "abc" or an empty field
		// returns current.
		return float.TryParse(field.text, out value) ? value : current;
	}
}
