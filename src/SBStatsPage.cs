/*
 * Shows the current player's career statistics: a tab stretched across the top with the player's
 * name, a background filling the rest of the screen, and seven rows each pairing a caption on the
 * left with a value formatted from the player record. Buttons open the awards page or return to
 * the menu. While on stage the page registers as a single-touch target and claims only touches
 * that begin on the tab.
 */
using System;
using System.Linq;
using UnityEngine;

public class SBStatsPage : SBPage, FSingleTouchableInterface {
	private FSprite _tab;

	public SBStatsPage() : base() {
		_tab = new FSprite("CareerTab0.png");
		// Stretched to screen width only; the tab keeps its own height and sits flush with the top
		// edge.
		_tab.scaleX = Futile.screen.width / _tab.width;
		_tab.y = Futile.screen.halfHeight - _tab.height/2;
		AddChild(_tab);

		FLabel playerName = new FLabel("SBCartwheelFont", SBGame.instance.playerInfo.currentPlayer.name);
		playerName.scale = 0.45f;
		playerName.y = _tab.y - _tab.height/4;
		playerName.x = -(_tab.width/5)*_tab.scaleX;
		playerName.color = Color.black;
		AddChild(playerName);

		FSprite bg = new FSprite("CareerBg.png");
		// With anchorY = 1 the background's top is 2 units above the tab's bottom edge, and its
		// height is scaled to fill from there to the screen bottom, overlapping the tab slightly.
		bg.scaleY = (Futile.screen.height - _tab.height + 2) / bg.height;
		bg.scaleX = Futile.screen.width / bg.width;
		bg.anchorY = 1;
		bg.y = Futile.screen.halfHeight - _tab.height + 2;
		AddChild(bg);

		float yPos = bg.y - bg.height/5;
		FLabel lbl = new FLabel("SBCartwheelFont", "(" + SBGame.instance.playerInfo.currentPlayer.rank + ") " + SBPlayer.rankName(SBGame.instance.playerInfo.currentPlayer.rank));
		lbl.color = Color.black;
		lbl.scale = 0.3f;
		// Values sit left-anchored at x = 0; captions share their y but start a sixth of the
		// background width in from the left edge.
		lbl.anchorX = 0;
		lbl.y = yPos;
		AddChild(lbl);

		FLabel lbl1 = new FLabel("SBNunitoFont", "Position");
		lbl1.color = Color.black;
		lbl1.scale = 0.3f;
		lbl1.anchorX = 0;
		lbl1.y = yPos;
		lbl1.x = -Futile.screen.halfWidth + bg.width/6;
		AddChild(lbl1);

		// Quads are built once for the rank label, whose height then spaces every following row.
		lbl.CreateTextQuads();
		yPos -= lbl.textRect.height/1.5f;
		FLabel lbl2 = new FLabel("SBCartwheelFont", SBGame.instance.playerInfo.currentPlayer.score.ToString("C"));
		lbl2.color = Color.black;
		lbl2.scale = 0.3f;
		lbl2.anchorX = 0;
		lbl2.y = yPos;
		AddChild(lbl2);

		FLabel lbl3 = new FLabel("SBNunitoFont", "Wages");
		lbl3.color = Color.black;
		lbl3.scale = 0.3f;
		lbl3.anchorX = 0;
		lbl3.y = yPos;
		lbl3.x = -Futile.screen.halfWidth + bg.width/6;
		AddChild(lbl3);

		yPos -= lbl.textRect.height/1.5f;
		// playTime is divided by 3600 for hours, so 5400 shows as 1.50 hrs.
		FLabel lbl4 = new FLabel("SBCartwheelFont", (SBGame.instance.playerInfo.currentPlayer.playTime/3600f).ToString("n2") + " hrs.");
		lbl4.color = Color.black;
		lbl4.scale = 0.3f;
		lbl4.anchorX = 0;
		lbl4.y = yPos;
		AddChild(lbl4);

		FLabel lbl5 = new FLabel("SBNunitoFont", "Work Time");
		lbl5.color = Color.black;
		lbl5.scale = 0.3f;
		lbl5.anchorX = 0;
		lbl5.y = yPos;
		lbl5.x = -Futile.screen.halfWidth + bg.width/6;
		AddChild(lbl5);

		yPos -= lbl.textRect.height/1.5f;
		float rate;
		// A zero play time gives a zero rate instead of dividing by zero.
		if(SBGame.instance.playerInfo.currentPlayer.playTime == 0) {
			rate = 0;
		}else{
			// Score per started minute: score 100 after 90 of playTime gives Ceiling(1.5) = 2, so
			// a rate of 50 per minute, shown in the current culture's currency.
			rate = SBGame.instance.playerInfo.currentPlayer.score/(float)Math.Ceiling(SBGame.instance.playerInfo.currentPlayer.playTime/60d);
		}
		FLabel lbl6 = new FLabel("SBCartwheelFont", rate.ToString("C") + "/min.");
		lbl6.color = Color.black;
		lbl6.scale = 0.3f;
		lbl6.anchorX = 0;
		lbl6.y = yPos;
		AddChild(lbl6);

		FLabel lbl7 = new FLabel("SBNunitoFont", "Pay Rate");
		lbl7.color = Color.black;
		lbl7.scale = 0.3f;
		lbl7.anchorX = 0;
		lbl7.y = yPos;
		lbl7.x = -Futile.screen.halfWidth + bg.width/6;
		AddChild(lbl7);

		yPos -= lbl.textRect.height/1.5f;
		FLabel lbl8 = new FLabel("SBCartwheelFont", SBGame.instance.playerInfo.currentPlayer.burgersServed.ToString("N0"));
		lbl8.color = Color.black;
		lbl8.scale = 0.3f;
		lbl8.anchorX = 0;
		lbl8.y = yPos;
		AddChild(lbl8);

		FLabel lbl9 = new FLabel("SBNunitoFont", "Burgers");
		lbl9.color = Color.black;
		lbl9.scale = 0.3f;
		lbl9.anchorX = 0;
		lbl9.y = yPos;
		lbl9.x = -Futile.screen.halfWidth + bg.width/6;
		AddChild(lbl9);

		yPos -= lbl.textRect.height/1.5f;
		// avgTip is divided by the burger count and by 100 before P0 scales it back up, so 300
		// over 4 burgers shows as 75 percent; no burgers shows 0 percent.
		FLabel lbl10 = new FLabel("SBCartwheelFont", (SBGame.instance.playerInfo.currentPlayer.burgersServed == 0 ? 0f : SBGame.instance.playerInfo.currentPlayer.avgTip/SBGame.instance.playerInfo.currentPlayer.burgersServed/100f).ToString("P0"));
		lbl10.color = Color.black;
		lbl10.scale = 0.3f;
		lbl10.anchorX = 0;
		lbl10.y = yPos;
		AddChild(lbl10);

		FLabel lbl11 = new FLabel("SBNunitoFont", "Avg Tip");
		lbl11.color = Color.black;
		lbl11.scale = 0.3f;
		lbl11.anchorX = 0;
		lbl11.y = yPos;
		lbl11.x = -Futile.screen.halfWidth + bg.width/6;
		AddChild(lbl11);

		yPos -= lbl.textRect.height/1.5f;
		FLabel lbl12 = new FLabel("SBCartwheelFont", SBGame.instance.playerInfo.currentPlayer.bestBurger.ToString("C"));
		lbl12.color = Color.black;
		lbl12.scale = 0.3f;
		lbl12.anchorX = 0;
		lbl12.y = yPos;
		AddChild(lbl12);

		FLabel lbl13 = new FLabel("SBNunitoFont", "Best Burger");
		lbl13.color = Color.black;
		lbl13.scale = 0.3f;
		lbl13.anchorX = 0;
		lbl13.y = yPos;
		lbl13.x = -Futile.screen.halfWidth + bg.width/6;
		AddChild(lbl13);

		yPos -= lbl.textRect.height/1.5f;
		FLabel lbl14 = new FLabel("SBCartwheelFont", SBGame.instance.playerInfo.currentPlayer.bestOrder.ToString("N0"));
		lbl14.color = Color.black;
		lbl14.scale = 0.3f;
		lbl14.anchorX = 0;
		lbl14.y = yPos;
		AddChild(lbl14);

		FLabel lbl15 = new FLabel("SBNunitoFont", "Highest Order");
		lbl15.color = Color.black;
		lbl15.scale = 0.3f;
		lbl15.anchorX = 0;
		lbl15.y = yPos;
		lbl15.x = -Futile.screen.halfWidth + bg.width/6;
		AddChild(lbl15);

		FButton awardsbtn = new FButton("flair.png");
		awardsbtn.anchorX = 0;
		// Left-anchored a fifth of the background width in from the right edge, a quarter of the
		// background height above its bottom.
		awardsbtn.x = Futile.screen.halfWidth - bg.width/5;
		awardsbtn.y = bg.y - bg.height + bg.height/4;
		awardsbtn.SignalRelease += viewAwards;
		AddChild(awardsbtn);

		FButton backbtn = new FButton("BackButton.png");
		float btnHeight = -Futile.screen.halfHeight + backbtn.sprite.height;
		backbtn.y = btnHeight;
		backbtn.SignalRelease += viewMenu;
		AddChild(backbtn);
	}

	private void openGameCircle(FButton btn) {
	}

	private void viewAwards(FButton btn) {
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1) FSoundManager.PlaySound("blip");
		SBGame.instance.GoToPage(SBPageType.AwardPage,true,0.5f);
	}

	private void viewMenu(FButton btn) {
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1) FSoundManager.PlaySound("blip");
		SBGame.instance.GoToPage(SBPageType.MenuPage, true, 0.5f);
	}

	public override void goBack () {
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1) FSoundManager.PlaySound("blip");
		SBGame.instance.GoToPage(SBPageType.MenuPage, true, 0.5f);
	}

	public override void HandleAddedToStage () {
		// Registration is tied to stage membership so the page hears touches only while shown.
		Futile.touchManager.AddSingleTouchTarget(this);
		base.HandleAddedToStage ();
	}

	public override void HandleRemovedFromStage () {
		Futile.touchManager.RemoveSingleTouchTarget(this);
		base.HandleRemovedFromStage ();
	}
	
	public bool HandleSingleTouchBegan (FTouch touch) {
		Vector2 obj = _tab.GlobalToLocal(touch.position);
		// Hit-tests the touch in the tab's local space; touches elsewhere are left to other
		// targets such as the buttons.
		if(_tab.textureRect.Contains(obj)) {
			return true;
		}
		return false;
	}
	
	public void HandleSingleTouchMoved (FTouch touch) {
		
	}
	
	public void HandleSingleTouchEnded (FTouch touch) {
		Vector2 obj = _tab.GlobalToLocal(touch.position);
		if(_tab.textureRect.Contains(obj)) {
		}
	}
	
	public void HandleSingleTouchCanceled (FTouch touch) {
		
	}
}
