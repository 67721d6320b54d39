/*
 * Shows the current player's wages as currency and a row of five stars filled by rank progress.
 * updateHud rereads the player on each call and rebuilds the stars, and bounceScore pulses the
 * label before the game page checks achievements.
 */
using System.Collections.Generic;

/// <summary>
/// Bottom bar: the player's wages, and stars that fill as the wages near the next rank.
/// </summary>
public class SBHudBottom : FContainer {
	private const int NumStars = 5;

	private SBGamePage _gamePage;
	private FSprite _bg;
	private FLabel _scoreLbl;
	private List<FSprite> _stars = new List<FSprite>();

	public SBHudBottom(SBGamePage gamePage) : base() {
		_gamePage = gamePage;

		_bg = new FSprite("HudBottomBg.png");
		AddChild(_bg);

		_scoreLbl = new FLabel("SBCartwheelFont", string.Empty);
		_scoreLbl.scale = 0.4f;
		_scoreLbl.anchorX = 0;
		_scoreLbl.x = -Futile.screen.halfWidth + 20;
		AddChild(_scoreLbl);

		updateHud();
	}

	public float bgHeight {
		get { return _bg.height; }
	}

	public float bgScaleX {
		get { return _bg.scaleX; }
		set { _bg.scaleX = value; }
	}

	public void updateHud() {
		SBPlayer player = SBGame.instance.playerInfo.currentPlayer;
		_scoreLbl.text = player.score.ToString("C");

		// The old stars are removed first, so repeated updates never stack sprites.
		foreach(FSprite star in _stars) {
			RemoveChild(star);
		}
		_stars.Clear();
		// Truncation fills whole stars only: progress 0.5 gives 2.5, so 2 stars; the top rank's
		// progress of 1 fills all 5.
		int earned = (int)(player.rankProgress * NumStars);
		for(int i = 0; i < NumStars; i++) {
			FSprite star = new FSprite(i < earned ? "hudStar.png" : "hudStarEmpty.png");
			// Stars run leftward from the right edge; the last (i = 4) sits one star-width times
			// 1.1 inside it.
			star.x = Futile.screen.halfWidth - (NumStars - i) * star.width * 1.1f;
			AddChild(star);
			_stars.Add(star);
		}
	}

	// Runs once for each served order, after the tally has credited the wages
	public void bounceScore() {
		TweenChain chain = new TweenChain();
		chain.append(new Tween(_scoreLbl, 0.15f, new TweenConfig().floatProp("scale", 0.5f)));
		chain.append(new Tween(_scoreLbl, 0.15f, new TweenConfig().floatProp("scale", 0.4f)));
		chain.play();
		_gamePage.checkAchievements();
	}
}
