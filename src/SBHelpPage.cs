/*
 * Shows help text as a vertical stack of word-wrapped labels under a title, inside a container
 * that a vertical drag scrolls. The constructor leaves in _startY the bottom of the stack, which
 * the touch handlers use as the scroll limit. The back button and the back hook both return to the
 * menu, with a sound cue when sound is on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SBHelpPage : SBPage, FSingleTouchableInterface {
	private FContainer _helpContain;
	private Vector2 _dragStart;
	/// <summary>
	/// Next label's top edge; once construction finishes, its magnitude is the scroll limit.
	/// </summary>
	private float _startY;

	public SBHelpPage() : base() {
		FSprite bg = new FSprite("blankbg.png");
		bg.scaleX = Futile.screen.width / bg.textureRect.width;
		bg.scaleY = Futile.screen.height / bg.textureRect.height;
		AddChild(bg);

		_helpContain = new FContainer();
		AddChild(_helpContain);

		//add header image
		FSprite titleIcon = new FSprite("MenuTitle.png");
		titleIcon.y = Futile.screen.halfHeight - titleIcon.height/2;
		_helpContain.AddChild(titleIcon);

		_startY = titleIcon.y - titleIcon.height/2;

		List<string> pageText = helpText();
		for(int i=0;i<pageText.Count;i++) {
			FLabel lbl = new FLabel("SBNunitoFont", pageText[i]);
			lbl.anchorY = 1;
			lbl.scale = 0.3f;
			_helpContain.AddChild(lbl);
			// Wrap before CreateTextQuads so the measured height counts the inserted line breaks.
			wrapLbl(lbl);
			lbl.CreateTextQuads();
			lbl.y = _startY;
			Debug.Log(lbl.textRect.height);
			// Labels hang from their y (anchorY = 1), so a label 200 units tall moves _startY down
			// by 200 × 0.3 + 30 = 90.
			_startY -= lbl.textRect.height*0.3f + 30;
		}

		FButton backBtn = new FButton("BackButton.png");
		float btnHeight = -Futile.screen.halfHeight + backBtn.sprite.height;
		backBtn.y = btnHeight;
		backBtn.SignalRelease += viewMenu;
		AddChild(backBtn);
	}

	/// <summary>
	/// Rebuilds the text on a scratch label one word at a time, measuring after each word and
	/// swapping the preceding space for a newline when the scaled width would pass the screen width
	/// minus 20; at scale 0.3 on a 320-wide screen that is an unscaled width over 1000. Text
	/// without spaces is left as is.
	/// </summary>
	private void wrapLbl(FLabel lbl) {
		string[] words = lbl.text.Split(' ');
		if(words.Length <= 1) return;
		FLabel calc = new FLabel("SBNunitoFont", string.Empty);
		for(int i=0;i<words.Length;i++) {
			string word = words[i];
			if(i == 0) {
				calc.text = word;
			}else{
				string preS = calc.text;
				calc.text += " "+word;
				calc.CreateTextQuads();
				if(calc.textRect.width*lbl.scale > Futile.screen.width-20) {
					calc.text = preS + "\n" + word;
				}
			}
		}
		lbl.text = calc.text;
	}

	public override void Start() {

	}

	public override void Update() {

	}

	private void viewMenu(FButton btn) {
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1) FSoundManager.PlaySound("blip");
		SBGame.instance.GoToPage(SBPageType.MenuPage,true,0.5f);
	}

	private List<string> helpText() {
		List<string> ret = new List<string>();
		ret.Add("Overview:\nHere at Sky Burger, the goal is simple! Catch the number of ingredients listed in each order while avoiding the rest. Catch a top bun when you're done.");
		ret.Add("Orders:\nEach order starts with a \"New Order\" screen showing the burger's name and how many ingredient are in the burger. The order # increases with each burger you finish.");
		ret.Add("Controls:\nSky Burger defaults to Tilt controls, but Touch controls can be enabled on the Settings screen.  When using Touch controls, the burger is moved by dragging a finger across the bottom of the screen. The game can still be paused by tapping the middle of the screen.");
		ret.Add("Burger HUD (heads up display):\nThe number of ingredients left to catch is shown at the top along with the burger's price and tip.");
		ret.Add("Tip:\nA burger's tip starts at 0% and goes up for each correct ingredient, and down when catching the wrong ingredient. The tip also goes down slightly for missing a needed ingredient.");
		ret.Add("Stars:\nYour stars show progress towards your next promotion.");
		return ret;
	}

	#region FSingleTouchableInterface implementation

	public override void HandleAddedToStage() {
		base.HandleAddedToStage();
		// Touches reach this page only while it is on stage.
		Futile.touchManager.AddSingleTouchTarget(this);
	}

	public override void HandleRemovedFromStage() {
		base.HandleRemovedFromStage();
		Futile.touchManager.RemoveSingleTouchTarget(this);
	}

	public bool HandleSingleTouchBegan (FTouch touch) {
		_dragStart = touch.position;
		// Claims every touch so the page receives the moves that follow.
		return true;
	}
	
	public void HandleSingleTouchMoved (FTouch touch) {
		// Dragging the finger up gives a negative dY and raises the container; the result is
		// clamped to 0..|_startY|, and _dragStart is reset so each move applies only its own
		// delta.
		float dY = _dragStart.y - touch.position.y;
		if(_helpContain.y >= 0 && _helpContain.y <= Math.Abs(_startY)) {
			_helpContain.y -= dY;
			if(_helpContain.y < 0) {
				_helpContain.y = 0;
			}
			if(_helpContain.y > Math.Abs(_startY)) {
				_helpContain.y = Math.Abs(_startY);
			}
			_dragStart = touch.position;
		}
	}
	
	public void HandleSingleTouchEnded (FTouch touch) {
		
	}
	
	public void HandleSingleTouchCanceled (FTouch touch) {
		
	}

	#endregion

	public override void goBack () {
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1) FSoundManager.PlaySound("blip");
		SBGame.instance.GoToPage(SBPageType.MenuPage,true,0.5f);
	}
}
