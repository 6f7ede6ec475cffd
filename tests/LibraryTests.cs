/*
 * Exercises the game's library pieces one at a time on bare GameObjects: cell rising and dropping,
 * a cooldown timer, ad postponement, touch buttons and sprite numbers. The engine is advanced
 * either by single frames with Engine.Step or by seconds with Engine.Run.
 */
using System;
using System.Linq;
using Ixrito.Advertisements;
using Ixrito.CellEngine;
using Ixrito.Core.Timers;
using Ixrito.UI;
using UnityEngine;
using Xunit;

/// <summary>The rules of the game's own library (Ixrito.*), through the engine's frame loop.</summary>
public class LibraryTests
{
	[Fact]
	public void CellBaseRisesDropsAndHoldsBySpeedForItsMass()
	{
		Play.Start();
		CellBase cell = new GameObject("Cell").AddComponent<CellBase>();
		cell.SetRiseProperties(0.5f, 1f, 3000f);
		cell.SetDropProperties(0.5f, 1f, 100f);
		Engine.Step();
		cell.PushUp();
		Engine.Run(1f);
		Assert.InRange(cell.transform.position.y, 0.95f, 1.02f);   // mass 100 of 3000: 0.983 a second
		cell.StopPushingUp();
		Engine.Run(1f);
		Assert.InRange(cell.transform.position.y, 0.95f, 1.02f);   // warp mode holds its height
		cell.PushDown();
		Engine.Run(1f);
		Assert.InRange(cell.transform.position.y, 0.45f, 0.52f);   // at its full mass: the min speed
		cell.Sleep();
		Engine.Run(1f);
		Assert.InRange(cell.transform.position.y, 0.45f, 0.52f);
	}

	[Fact]
	public void CooldownTimerStartsStopsAndIsReadyAgain()
	{
		Play.Start();
		CooldownTimer timer = new GameObject("Timer").AddComponent<CooldownTimer>();
		string events = "";
		timer.OnStart += () => events += "start ";
		timer.OnStop += () => events += "stop ";
		timer.OnReady += () => events += "ready ";
		// The second Go at once adds no second start. The events show start and stop by 1.1 s, and
		// ready only after another Go and 0.5 s more.
		timer.Init(1f, 0.5f);
		timer.Go();
		timer.Go();
		Engine.Run(1.1f);
		Assert.Equal("start stop ", events);
		timer.Go();
		Engine.Run(0.5f);
		Assert.Equal("start stop ready ", events);
	}

	[Fact]
	public void AdPauseRunsOnWallClockAndSurvivesARestart()
	{
		Play.Start();
		Assert.True(AdPostponer.Postponed().TotalSeconds <= 0);
		AdPostponer.Postpone(12);
		// persistentDataPath is reassigned between postponing and reading. The 12 hours must still
		// read back as between 11.99 and 12.
		Application.persistentDataPath = Application.persistentDataPath;
		Assert.InRange(AdPostponer.Postponed().TotalHours, 11.99, 12.0);
	}

	[Fact]
	public void TouchRaisesDownAndUpOnlyForAPressOverItsCollider()
	{
		Play.Start();
		Build.MainCamera();
		Touch button = Build.Button("Button", null, 2f, 0f, 7);
		Engine.Step();
		string events = "";
		button.OnDown += id => events += "down" + id + " ";
		button.OnUp += id => events += "up" + id + " ";
		Vector3 on = Camera.main.WorldToScreenPoint(new Vector3(2f, 0f, 0f));
		Vector3 off = Camera.main.WorldToScreenPoint(new Vector3(-2f, 0f, 0f));
		// A press that begins off the collider and is released over it raises nothing. Only a
		// press and release over it give down7 and up7, where 7 is the id passed to Build.Button.
		Input.SetMouse(off, true);
		Engine.Step();
		Input.SetMouse(on, false);
		Engine.Step();
		Assert.Equal("", events);
		Input.SetMouse(on, true);
		Engine.Step();
		Assert.True(button.IsDown());
		Input.SetMouse(on, false);
		Engine.Step();
		Assert.False(button.IsDown());
		Assert.Equal("down7 up7 ", events);
	}

	[Fact]
	public void SpriteNumberShowsOneDigitEachAndTakesItsColourOnUpdate()
	{
		Play.Start();
		SpriteNumber number = Build.Number("Number", null);
		// Going from 305 to 42 must leave exactly two digit renderers, so surplus digits are
		// removed.
		number.SetNumber(305);
		number.SetNumber(42);
		SpriteRenderer[] digits = number.GetComponentsInChildren<SpriteRenderer>();
		Assert.Equal(2, digits.Length);
		// A new Colour reaches the digits only on UpdateColour.
		number.Colour = Color.red;
		Assert.Equal(Color.white.g, digits[0].color.g);
		number.UpdateColour();
		Assert.All(digits, d => Assert.Equal(Color.red.g, d.color.g));
	}
}
