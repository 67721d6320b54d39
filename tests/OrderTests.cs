/*
 * Plays whole orders through StartOrder, Drop and player commands. It checks the printed sounds,
 * coins and ads, the HUD labels, Player's counters and the gameProgress save.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static World;

public class OrderTests
{
	[Fact]
	public void AServedOrderIsTalliedCreditedAndFollowedByTheNextOrder()
	{
		Start();
		NewPlayer();
		List<SBIngredientType> needed = StartOrder();
		Assert.NotEmpty(needed);
		Drop(needed);
		Assert.Equal(1, Count("[sound] checkofflast"));
		Assert.True(Shows("FSprite hudCheckmark.png"));
		// With all needed ingredients caught, the tip label reads one percent for each, so 12
		// ingredients give 12% tip.
		Assert.True(Shows("FLabel \"" + needed.Count + "% tip\""));
		// A tomato after the order is complete is a wrong catch, costing one hit_neg sound, one
		// vibration and 3 off the tip.
		Drop(new[] { SBIngredientType.Tomato, SBIngredientType.TopBun });
		Assert.Equal(1, Count("[sound] hit_neg"));
		Assert.Equal(1, Count("[vibrate]"));
		Assert.True(Shows("FLabel \"" + (needed.Count - 3) + "% tip\""));
		Run("wait 6");
		// There is one coin sound per distinct needed type plus one, so six cheese and four
		// patties give three.
		Assert.Equal(needed.Distinct().Count() + 1, Count("[sound] coin"));
		Assert.Equal(1, Count("[sound] register"));
		Assert.Equal(1, Player.burgersServed);
		Assert.True(Player.score > 0);
		Assert.True(Shows("FLabel \"" + Player.score.ToString("C") + "\""));
		while (Shows("\"OK\"")) Tap("\"OK\"");
		Run("tap 0 0", "tap 0 0", "wait 1.5");
		Assert.Equal(1, Count("[ad] interstitial"));
		Assert.True(Shows("FLabel \"Order #2\""));
		Assert.Equal(2, Player.orderNumber);
	}

	[Fact]
	public void AnEarlyTopBunFailsTheOrderAndResetsTheStreak()
	{
		Start();
		NewPlayer();
		Player.orderNumber = 3;
		StartOrder();
		Drop(new[] { SBIngredientType.TopBun });
		Assert.True(Shows("FSprite orderFail.png"));
		Assert.Equal(1, Player.orderNumber);
		Run("tap 0 0", "wait 1.5");
		Assert.False(Shows("FSprite orderFail.png"));
		Assert.True(Shows("FLabel \"Order #1\""));
		Assert.Equal(0, Player.burgersServed);
		Run("tap 0 0");
		Find<SBIngredientEmitter>().shouldEmit = false;
		Run("wait 1.2");
		Drop(new[] { SBIngredientType.TopBun });
		Run("key escape", "wait 1");
		Assert.True(Shows("FButton PlayButton.png"));
		Assert.Equal(string.Empty, PlayerPrefs.GetString("gameProgress"));
	}

	[Fact]
	public void EveryFifthOrderIsAFreeBuild()
	{
		Start();
		NewPlayer();
		Player.orderNumber = 5;
		Tap("PlayButton.png");
		Run("wait 1.5");
		Assert.True(Shows("FLabel \"Free Build!"));
		Assert.True(Shows("Anything goes"));
	}

	[Fact]
	public void ATallStackScrollsPastBothBackdropTiles()
	{
		Start();
		NewPlayer();
		StartOrder();
		// 300 patties, a quarter second apart, build a stack tall enough to scroll both backdrop
		// tiles out of view.
		for (int i = 0; i < 300; i++)
		{
			Find<SBIngredientEmitter>().emitIngredientInt((int)SBIngredientType.Patty);
			Run("wait 0.25");
		}
		Assert.False(Shows("FSprite bg_1.jpg"));
		Assert.False(Shows("FSprite bg_2.jpg"));
		Drop(new[] { SBIngredientType.TopBun });
		Assert.True(Shows("FSprite orderFail.png"));
	}

	static float BurgerX()
	{
		return float.Parse(At("BottomBun.png").Split(' ')[0]);
	}

	[Fact]
	public void TheBurgerSteersByKeysTiltAndTouch()
	{
		Start();
		NewPlayer();
		StartOrder();
		Run("axis 1", "wait 0.5", "axis 0");
		Assert.True(BurgerX() > 100);
		Run("device handheld", "tilt 0.3", "wait 1.5");
		Assert.True(BurgerX() < -100);
		Run("device desktop", "key escape", "wait 1");
		Player.touchEnabled = 1;
		// Escape during the order saved its progress, so the key is cleared to make StartOrder
		// begin a new order.
		PlayerPrefs.DeleteKey("gameProgress");
		StartOrder();
		// With touch on, dragging to x -200 steers the burger near there, and the drag must not
		// pause the game.
		Run("drag 0 -300 -200 -320", "wait 0.5");
		Assert.InRange(BurgerX(), -210, -150);
		Assert.False(Shows("\"Continue\""));
	}

	[Fact]
	public void ATapPausesAndTheBackKeySavesTheOrderAndGoesToTheMenu()
	{
		Start();
		NewPlayer();
		Tap("PlayButton.png");
		Run("wait 1.5", "key escape", "wait 1");
		Assert.True(Shows("FButton PlayButton.png"));
		// Escape 1.5 s into an order leaves no save, while the escape at the end, after the onion,
		// leaves one starting 0|.
		Assert.Equal(string.Empty, PlayerPrefs.GetString("gameProgress"));
		StartOrder();
		Run("tap 0 0");
		Assert.True(Shows("FLabel \"Paused\\n\\n Order #1 \""));
		Assert.True(Shows("\\nControls: Tilt\""));
		SBIngredientEmitter emitter = Find<SBIngredientEmitter>();
		emitter.emitIngredientInt((int)SBIngredientType.Onion);
		float y = emitter.ingredients[0].imgY;
		Run("wait 0.5");
		// While the game is paused the onion does not fall; after Continue its imgY drops.
		Assert.Equal(y, emitter.ingredients[0].imgY);
		Tap("\"Continue\"");
		Run("wait 0.5");
		Assert.True(emitter.ingredients[0].imgY < y);
		Run("key escape", "wait 1");
		Assert.True(Shows("FButton PlayButton.png"));
		Assert.StartsWith("0|", PlayerPrefs.GetString("gameProgress"));
	}

	[Fact]
	public void ASavedOrderIsReplayedByTheNextPlayThenPauses()
	{
		Start();
		NewPlayer();
		List<SBIngredientType> needed = StartOrder();
		Drop(new[] { needed[0] });
		Run("tap 0 0");
		Tap("\"Quit\"");
		Run("wait 1");
		string saved = PlayerPrefs.GetString("gameProgress");
		// The save holds 0, a decimal, an integer and 1, then the enum number of the one
		// ingredient dropped, split by |.
		Assert.Matches("^0\\|[0-9.]+\\|[0-9]+\\|1\\|" + (int)needed[0] + "$", saved);
		Run("quit");
		Start(keepPrefs: true);
		Tap("\"Player 1\"");
		Run("wait 1");
		Tap("PlayButton.png");
		// realTime makes each frame sleep to hold 60 a second, so this wait also takes about 3 s
		// of wall-clock time.
		UnityPlayer.realTime = true;
		Run("wait 3");
		UnityPlayer.realTime = false;
		Assert.True(Shows("FLabel \"Paused\\n"));
		Assert.Equal(string.Empty, PlayerPrefs.GetString("gameProgress"));
		Assert.True(Shows("FLabel \"1% tip\""));
		// The replayed stack shows just the bottom bun and the saved ingredient.
		Assert.Equal(2, UnityPlayer.Show().Count(line => line.StartsWith("FSprite BottomBun.png") || line.StartsWith("FSprite " + needed[0] + ".png")));
	}
}
