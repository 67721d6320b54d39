/*
 * Drives the menu through player commands and checks the shown nodes, the printed music and quit
 * lines, and what PlayerPrefs keeps between runs.
 */
using UnityEngine;
using Xunit;
using static World;

public class MenuTests
{
	[Fact]
	public void ANewPlayerIsAddedAndChosenAgainInTheNextRun()
	{
		Start();
		NewPlayer();
		Assert.True(Shows("FButton PlayButton.png"));
		// keepPrefs keeps the saved PlayerPrefs, so the player made above comes back as a label to
		// tap.
		Start(keepPrefs: true);
		Assert.True(Shows("FLabel \"Player 1\""));
		Tap("\"Player 1\"");
		Run("wait 1");
		Assert.Equal("Player 1", Player.name);
		Assert.True(Shows("FButton PlayButton.png"));
	}

	[Fact]
	public void EachMenuButtonReachesItsPage()
	{
		Start();
		NewPlayer();
		Assert.Equal(1, Count("[music] French Rag"));
		// Each row holds the button to tap, a fragment its page must show 1.5 s later, and the
		// control that leads back to the menu.
		string[][] pages = {
			new[] { "PlayButton.png", "FSprite OrderBg.png", "\"Menu\"" },
			new[] { "StatsButton.png", "FSprite CareerTab0.png", "BackButton.png" },
			new[] { "SettingsButton.png", "FSprite TextBg.png", "BackButton.png" },
			new[] { "HelpButton.png", "FLabel \"Overview:", "BackButton.png" },
		};
		foreach (string[] page in pages)
		{
			Tap(page[0]);
			Run("wait 1.5");
			Assert.True(Shows(page[1]), page[0]);
			Tap(page[2]);
			Run("wait 1");
			Assert.True(Shows("FButton PlayButton.png"), page[0]);
		}
		Tap("MoreGamesButton.png");
		Run("wait 0.5");
		Assert.True(Shows("FSprite moregames.png"));
		Tap("closebutton.png");
		Run("wait 0.5");
		Tap("BackButton.png");
		Run("wait 1");
		Assert.True(Shows("FLabel \"New Player\""));
		Assert.Equal(1, Count("[music] stop"));
	}

	[Fact]
	public void TheBackKeyOnTheMenuAsksToQuit()
	{
		Start();
		NewPlayer();
		Run("key escape");
		Assert.True(Shows("FLabel \"Do you want to quit"));
		Tap("\"No\"");
		Assert.False(Shows("\"Yes\""));
		Tap("StatsButton.png");
		Run("wait 1");
		Assert.True(Shows("FSprite CareerTab0.png"));
		// Escape on the stats page returns to the menu, and escape there opens the quit question
		// again.
		Run("key escape", "wait 1", "key escape");
		Tap("StatsButton.png");
		Assert.False(Shows("FSprite CareerTab0.png"));
		// Command returns false once the application has quit, so tapping Yes must end the run.
		Assert.True(UnityPlayer.Command("tap " + At("\"Yes\"")) == false);
		Assert.Equal(1, Count("[quit]"));
	}

	[Fact]
	public void HelpScrollsByDraggingWithinItsLimits()
	{
		Start();
		NewPlayer();
		Tap("HelpButton.png");
		Run("wait 1");
		SBHelpPage help = Find<SBHelpPage>();
		FContainer text = (FContainer)help.GetChildAt(1);
		Run("drag 0 -100 0 100");
		// The drag moves the pointer from y -100 to 100 over ten frames, and the text follows by
		// the same 200.
		Assert.Equal(200, text.y, 1);
		Run("drag 0 100 0 -300");
		// Dragging 400 down from there would reach -200, but the top limit holds the text at 0.
		Assert.Equal(0, text.y);
		// Five drags of 700 each reach the bottom limit, which one more drag must not pass.
		for (int i = 0; i < 5; i++) Run("drag 0 -300 0 400");
		float bottom = text.y;
		Assert.InRange(bottom, 400, 2000);
		Run("drag 0 -300 0 400");
		Assert.Equal(bottom, text.y);
	}

	[Fact]
	public void MoreGamesGrowsInOpensEachLinkAndShrinksAway()
	{
		Start();
		NewPlayer();
		Tap("MoreGamesButton.png");
		SBMoreGames games = Find<SBMoreGames>();
		Assert.True(games.scale < 1);
		Run("wait 0.5");
		Assert.Equal(1, games.scale);
		Run("tap 0 -200", "tap 0 0", "tap 0 200");
		Assert.Contains("[url] market://details?id=com.mobage.ww.a987.PocketPlanes_Android", output.ToString());
		Assert.Contains("[url] market://details?id=com.mobage.ww.a435.pocketfrogs_android", output.ToString());
		Assert.Contains("[url] market://details?id=com.mobage.ww.a560.tinytower_android", output.ToString());
		Tap("closebutton.png");
		Run("wait 0.1");
		Assert.True(games.scale > 0 && games.scale < 1);
		Run("wait 0.5");
		Assert.Null(Find<SBMoreGames>());
	}
}
