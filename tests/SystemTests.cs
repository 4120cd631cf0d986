/*
 * Covers the shared services: currency totals shown in text labels, sound playback and volume,
 * values saved through the prefs handler, and the plain and int-valued event channels. Values are
 * changed through each singleton and then read back from the UI, from printed lines or after a
 * restart.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LorneVex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SystemTests : GameTest
{
	[Fact]
	public void CurrencyChangesAreSavedAndShownByEachLoader()
	{
		Play();
		var silver = Find("SilverCurrency").GetComponent<Text>();
		var gold = Find("GoldCurrency").GetComponent<Text>();
		Assert.Equal(new[] { "500", "200" }, new[] { silver.text, gold.text });
		VirtualCurrencyManager.instance.AddSilverCurrency(50);
		VirtualCurrencyManager.instance.SubtractGoldCurrency(20);
		Assert.Equal(new[] { "550", "180" }, new[] { silver.text, gold.text });
		VirtualCurrencyManager.instance.SubtractSilverCurrency(600);
		VirtualCurrencyManager.instance.AddGoldCurrency(5);
		// Subtracting has no floor: 550 - 600 gives -50, and gold 180 + 5 gives 185, and both
		// totals survive a restart.
		Assert.Equal(new[] { "-50", "185" }, new[] { silver.text, gold.text });
		Restart(false);
		Play();
		Assert.Equal(new[] { "-50", "185" }, new[] { Find("SilverCurrency").GetComponent<Text>().text, Find("GoldCurrency").GetComponent<Text>().text });
	}

	[Fact]
	public void SoundManagerPlaysByNameAndSkipsWhileASoundPlays()
	{
		var sound = SoundManager.instance;
		Assert.Contains("Background Music plays Background (looping)", Printed);
		// A second identical call made at once prints nothing more; after 0.3 s a further call
		// plays again, for two plays in all.
		sound.PlaySound("Button", true);
		sound.PlaySound("Button", true);
		Assert.Single(Regex.Matches(Printed, "plays Button once"));
		Wait(0.3f);
		sound.PlaySound("Button", false);
		Assert.Equal(2, Regex.Matches(Printed, "plays Button once").Count);

		sound.ChangeBackGroundSound("Ambience");
		Assert.Contains("Background Music plays Ambience (looping)", Printed);
		sound.StopMusic();
		Assert.Contains("Background Music stops", Printed);
		sound.PlaySoundAtLocation("Button", new Vector3(1, 2, 3));
		Assert.Contains("plays Button at (1.00, 2.00, 3.00)", Printed);
		sound.PlayClip(SoundHandler.Instance.gameSoundsList[0], Vector3.zero, 0.5f);
		Assert.Equal(0.5f, Find("One shot audio").GetComponent<AudioSource>().volume);
		Wait(0.3f);
		// The one-shot object takes the volume it was given and is gone again 0.3 s later.
		Assert.DoesNotContain(Engine.Objects, g => g.name == "One shot audio");

		Assert.Equal(1f, AudioListener.volume);
		// The saved Sound value becomes the listener volume once gameplay starts.
		PlayerPrefs.SetFloat("Sound", 0.25f);
		Play();
		Assert.Equal(0.25f, AudioListener.volume);
		Assert.Same(sound.soundHandlerInstance, SoundHandler.Instance);
	}

	[Fact]
	public void PrefsHandlerSavesEachValueAtOnce()
	{
		var prefs = PrefsHandler.GetInstance();
		prefs.CURRENT_LEVEL_NO = 4;
		prefs.CURRENT_PLAYING_STAGE = 2;
		prefs.PLAYING_WORLD_NAME = "Castle";
		prefs.PLAYER_CURRENT_SCORE = 50;
		// Setting the score adds to it: 50 and then 20 give 70 after the restart.
		prefs.PLAYER_CURRENT_SCORE = 20;
		Restart(false);
		Assert.Equal(new[] { 4, 2, 70 }, new[] { prefs.CURRENT_LEVEL_NO, prefs.CURRENT_PLAYING_STAGE, prefs.PLAYER_CURRENT_SCORE });
		Assert.Equal("Castle", prefs.PLAYING_WORLD_NAME);
	}

	[Fact]
	public void UnlockedLevelsCountOnlyRises()
	{
		var prefs = PrefsHandler.GetInstance();
		prefs.UNLOCKED_LEVELS_COUNT = 3;
		// A lower value is ignored, so the count stays at 3, while 5 is kept.
		prefs.UNLOCKED_LEVELS_COUNT = 2;
		Assert.Equal(3, prefs.UNLOCKED_LEVELS_COUNT);
		prefs.UNLOCKED_LEVELS_COUNT = 5;
		Assert.Equal(5, prefs.UNLOCKED_LEVELS_COUNT);
	}

	[Fact]
	public void ListenersRunInTheOrderAddedAndRemovedOnesDoNot()
	{
		var calls = new List<string>();
		Action first = () => calls.Add("first"), second = () => calls.Add("second");
		var channel = new EventListener();
		// Sending with no listeners does nothing.
		channel.Send();
		channel.AddListener(first);
		channel.AddListener(second);
		channel.Send();
		channel.RemoveListener(first);
		channel.Send();
		Assert.Equal(new[] { "first", "second", "second" }, calls);

		var valued = new EventListener<int>();
		valued.AddListener(id => calls.Add("a" + id));
		valued.AddListener(id => calls.Add("b" + id));
		valued.Send(7);
		// The first three entries come from the plain channel, so the int channel's calls begin at
		// index 3.
		Assert.Equal(new[] { "a7", "b7" }, calls.GetRange(3, 2));
	}
}
