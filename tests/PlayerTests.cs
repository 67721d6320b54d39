/*
 * Checks what a player earns and keeps across runs: flair, career stats, settings and rank.
 * ServeOrder completes one order, and ChoosePlayer1Again restarts with the saved prefs and picks
 * Player 1.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static World;

public class PlayerTests
{
	static void ServeOrder()
	{
		List<SBIngredientType> needed = StartOrder();
		Drop(needed.Append(SBIngredientType.TopBun));
		Run("wait 6");
	}

	static void ChoosePlayer1Again()
	{
		Start(keepPrefs: true);
		Tap("\"Player 1\"");
		Run("wait 1");
	}

	[Fact]
	public void FlairIsEarnedOneDialogAfterAnotherAndKeptOnTheAwardPage()
	{
		Start();
		NewPlayer();
		// Wages of 25000 before the order earn three pieces of flair, each shown in its own dialog
		// after the last OK.
		Player.score = 25000;
		ServeOrder();
		Assert.True(Shows("FSprite moneybags.png"));
		Assert.True(Shows("You've earned the piece of flair: Moneybags\""));
		Tap("\"OK\"");
		Assert.True(Shows("FSprite speedstacker.png"));
		Tap("\"OK\"");
		Assert.True(Shows("FSprite topdog.png"));
		Tap("\"OK\"");
		Assert.False(Shows("\"OK\""));
		ChoosePlayer1Again();
		Tap("StatsButton.png");
		Run("wait 1");
		Tap("flair.png");
		Run("wait 1");
		List<string> shown = UnityPlayer.Show();
		Assert.Equal(7, shown.Count(line => line.StartsWith("FButton flair_locked.png")));
		Assert.Contains(shown, line => line.StartsWith("FButton moneybags.png"));
		Tap("speedstacker.png");
		Assert.True(Shows("FLabel \"Speed Stacker\\n\\n\\nServe an order in under 10 seconds.\""));
		Tap("\"OK\"");
		Tap("flair_locked.png");
		Assert.True(Shows("FLabel \"Lunar Lander\\n\\n\\n"));
	}

	[Fact]
	public void StatsShowTheCareerKeptAcrossRuns()
	{
		Start();
		NewPlayer();
		ServeOrder();
		Player.playTime = 5400;
		Player.avgTip = 30;
		Player.burgersServed = 2;
		SBGame.instance.playerInfo.savePlayerInfo();
		float wages = Player.score;
		ChoosePlayer1Again();
		Tap("StatsButton.png");
		Run("wait 1");
		// playTime 5400 s is 1.50 hours or 90 minutes, hence wages / 90 per minute; avgTip 30 over
		// 2 burgers is expected as 15%.
		string[] expected = { "(1) Dishwasher", wages.ToString("C"), "1.50 hrs.", (wages / 90).ToString("C") + "/min.", "2", "15%", wages.ToString("C"), "1" };
		foreach (string value in expected) Assert.True(Shows("FLabel \"" + value + "\""), value);
	}

	[Fact]
	public void SettingsAreSavedAndKeptAcrossRuns()
	{
		Start();
		NewPlayer();
		Tap("SettingsButton.png");
		Run("wait 1");
		List<string> switches = UnityPlayer.Show().Where(line => line.StartsWith("FButton switch_on.png")).ToList();
		Assert.Equal(3, switches.Count);
		// Each line ends with x,y, and the comma becomes a space to give tap its two numbers.
		foreach (string line in switches) Run("tap " + line.Substring(line.LastIndexOf(' ') + 1).Replace(',', ' '));
		Assert.Equal(1, Count("[music] stop"));
		string handle = At("slider_handle.png");
		Run("drag " + handle + " " + (float.Parse(handle.Split(' ')[0]) + 95) + " " + handle.Split(' ')[1]);
		// A 95-unit drag is expected to give 95/195, about 0.487, of full sensitivity.
		Assert.Equal(95f / 195, Player.sensitivity, 3);
		ChoosePlayer1Again();
		Assert.Equal(0, Count("[music] French Rag"));
		Tap("SettingsButton.png");
		Run("wait 1");
		Assert.Equal(3, UnityPlayer.Show().Count(line => line.StartsWith("FButton switch_off.png")));
		// The restored handle sits at x 95, where the drag left it.
		Assert.StartsWith("95 ", At("slider_handle.png"));
		Assert.Equal(1, Player.touchEnabled);
		Assert.Equal(0, Player.soundEnabled);
	}

	[Fact]
	public void WagesRaiseTheRankTheStarsAndTheCity()
	{
		Start();
		NewPlayer();
		Player.score = 49;
		Tap("PlayButton.png");
		Run("wait 1.5");
		// At 49 in wages the HUD shows four stars; serving the order below raises the rank to 2
		// and takes the stars back to zero.
		Assert.Equal(4, UnityPlayer.Show().Count(line => line.StartsWith("FSprite hudStar.png")));
		Tap("\"Menu\"");
		Run("wait 1");
		ServeOrder();
		Assert.Equal(2, Player.rank);
		Assert.Equal(0, UnityPlayer.Show().Count(line => line.StartsWith("FSprite hudStar.png")));
		while (Shows("\"OK\"")) Tap("\"OK\"");
		Run("tap 0 0", "wait 1.5", "tap 0 0", "wait 0.1");
		Assert.True(Shows("FSprite city1_2.jpg"));
	}
}
