/*
 * Builds the settings panel: a background with rows for tilt controls, a tilt-sensitivity slider,
 * sound effects and music. Each toggle flips a flag on the current player, replaces its own button
 * with one showing the new state, and saves player info at once. The slider handle is dragged
 * through the single-touch handlers, which claim only touches that start on the handle and save
 * the sensitivity when the drag ends.
 */
using System;
using System.Linq;
using UnityEngine;

public class SBSettingContain : FContainer, FSingleTouchableInterface {
	private FSprite _bg;
	/// <summary>
	/// Height of the panel background, read by the settings page to place the panel.
	/// </summary>
	public float bgHeight;
	/// <summary>
	/// Usable track length, 10 less than the track sprite; the handle moves within half of it
	/// either side of centre.
	/// </summary>
	private float _sliderWidth;
	private FSprite _tiltSense;
	private Vector2 _dragStart;
	private bool _isDragging = false;
	private FButton _tiltToggle;
	private FButton _soundToggle;
	private FButton _musicToggle;
	
	public SBSettingContain() : base() {
		_bg = new FSprite("TextBg.png");
		bgHeight = _bg.height;
		AddChild(_bg);

		FLabel tiltLbl = new FLabel("SBNunitoFont", "Tilt Controls");
		tiltLbl.anchorX = 0;
		tiltLbl.scale = 0.3f;
		tiltLbl.x = -_bg.width/4;
		tiltLbl.y = _bg.height/2.8f;
		// Quads are built here because tiltLbl's height spaces every row below.
		tiltLbl.CreateTextQuads();
		AddChild(tiltLbl);

		// The switch is inverted against touchEnabled: touch on means tilt off.
		_tiltToggle = new FButton((SBGame.instance.playerInfo.currentPlayer.touchEnabled == 1) ?"switch_off.png":"switch_on.png");
		_tiltToggle.SignalRelease += toggleTilt;
		_tiltToggle.y = tiltLbl.y;
		_tiltToggle.x = _bg.width/5;
		AddChild(_tiltToggle);

		FLabel sensitivityLbl = new FLabel("SBNunitoFont", "Tilt Sensitivity");
		sensitivityLbl.scale = 0.3f;
		sensitivityLbl.y = tiltLbl.y - tiltLbl.textRect.height/1.5f;
		AddChild(sensitivityLbl);

		FSprite tilt_track = new FSprite("slider_track.png");
		tilt_track.y = sensitivityLbl.y - tiltLbl.textRect.height/2.5f;
		_sliderWidth = tilt_track.width - 10;
		AddChild(tilt_track);

		_tiltSense = new FSprite("slider_handle.png");
		_tiltSense.y = tilt_track.y;
		_tiltSense.x = sliderFloatToWidth(SBGame.instance.playerInfo.currentPlayer.sensitivity);
		AddChild(_tiltSense);

		FLabel moreLbl = new FLabel("SBNunitoFont", "more");
		moreLbl.scale = 0.25f;
		moreLbl.alpha = 0.5f;
		// "more" marks the right end of the track and "less" the left, so higher sensitivity lies
		// to the right.
		moreLbl.x = tilt_track.width/2;
		moreLbl.y = tilt_track.y - tilt_track.height;
		AddChild(moreLbl);

		FLabel lessLbl = new FLabel("SBNunitoFont", "less");
		lessLbl.scale = 0.25f;
		lessLbl.alpha = 0.5f;
		lessLbl.x -= tilt_track.width/2;
		lessLbl.y = tilt_track.y - tilt_track.height;
		AddChild(lessLbl);

		FLabel soundLbl = new FLabel("SBNunitoFont", "Sound FX");
		soundLbl.anchorX = 0;
		soundLbl.scale = 0.3f;
		soundLbl.x = -_bg.width/4;
		soundLbl.y = moreLbl.y - tiltLbl.textRect.height;
		AddChild(soundLbl);

		_soundToggle = new FButton((SBGame.instance.playerInfo.currentPlayer.soundEnabled == 0)?"switch_off.png":"switch_on.png");
		_soundToggle.y = soundLbl.y;
		_soundToggle.x = _bg.width/5;
		_soundToggle.SignalRelease += toggleSound;
		AddChild(_soundToggle);

		FLabel musicLbl = new FLabel("SBNunitoFont", "Music");
		musicLbl.anchorX = 0;
		musicLbl.scale = 0.3f;
		musicLbl.x = -_bg.width/4;
		musicLbl.y = soundLbl.y - tiltLbl.textRect.height;
		AddChild(musicLbl);

		_musicToggle = new FButton((SBGame.instance.playerInfo.currentPlayer.musicEnabled == 0)?"switch_off.png":"switch_on.png");
		_musicToggle.y = musicLbl.y;
		_musicToggle.x = _bg.width/5;
		_musicToggle.SignalRelease += toggleMusic;
		AddChild(_musicToggle);
	}

	private void toggleTilt(FButton btn) {
		if(SBGame.instance.playerInfo.currentPlayer.touchEnabled == 1) {
			SBGame.instance.playerInfo.currentPlayer.touchEnabled = 0;
		}else{
			SBGame.instance.playerInfo.currentPlayer.touchEnabled = 1;
		}
		// A fresh button replaces the released one at the same spot rather than changing its
		// image.
		_tiltToggle = new FButton((SBGame.instance.playerInfo.currentPlayer.touchEnabled == 1) ?"switch_off.png":"switch_on.png");
		_tiltToggle.SignalRelease += toggleTilt;
		_tiltToggle.y = btn.y;
		_tiltToggle.x = btn.x;
		AddChild(_tiltToggle);
		RemoveChild(btn);
		SBGame.instance.playerInfo.savePlayerInfo();
	}

	private void toggleSound(FButton btn) {
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1) {
			SBGame.instance.playerInfo.currentPlayer.soundEnabled = 0;
		}else{
			SBGame.instance.playerInfo.currentPlayer.soundEnabled = 1;
		}
		_soundToggle = new FButton((SBGame.instance.playerInfo.currentPlayer.soundEnabled == 0)?"switch_off.png":"switch_on.png");
		_soundToggle.SignalRelease += toggleSound;
		_soundToggle.y = btn.y;
		_soundToggle.x = btn.x;
		AddChild(_soundToggle);
		RemoveChild(btn);
		SBGame.instance.playerInfo.savePlayerInfo();
	}

	private void toggleMusic(FButton btn) {
		if(SBGame.instance.playerInfo.currentPlayer.musicEnabled == 1) {
			SBGame.instance.playerInfo.currentPlayer.musicEnabled = 0;
			// Music starts or stops right away, before the new flag is saved.
			FSoundManager.StopMusic();
		}else{
			FSoundManager.PlayMusic("French Rag");
			SBGame.instance.playerInfo.currentPlayer.musicEnabled = 1;
		}
		_musicToggle = new FButton((SBGame.instance.playerInfo.currentPlayer.musicEnabled == 0)?"switch_off.png":"switch_on.png");
		_musicToggle.SignalRelease += toggleMusic;
		_musicToggle.y = btn.y;
		_musicToggle.x = btn.x;
		AddChild(_musicToggle);
		RemoveChild(btn);
		SBGame.instance.playerInfo.savePlayerInfo();
	}
	
	/// <summary>
	/// Maps a sensitivity to a handle offset from the track centre: with a 210-wide track,
	/// _sliderWidth is 200 and 0.5 becomes x = 50, so -1..1 spans the track; sliderWidthToFloat is
	/// the inverse.
	/// </summary>
	private float sliderFloatToWidth(float val) {
		return val*(_sliderWidth/2);
	}
	
	private float sliderWidthToFloat(float val) {
		return val/(_sliderWidth/2);
	}

	#region FSingleTouchableInterface implementation
	
	public override void HandleAddedToStage() {
		base.HandleAddedToStage();
		Futile.touchManager.AddSingleTouchTarget(this);
	}
	
	public override void HandleRemovedFromStage() {
		base.HandleRemovedFromStage();
		Futile.touchManager.RemoveSingleTouchTarget(this);
	}
	
	public bool HandleSingleTouchBegan (FTouch touch) {
		Vector2 obj = _tiltSense.GlobalToLocal(touch.position);
		// Hit-tests the touch in the handle's local space and claims it only on a hit, leaving
		// other touches to other touch targets.
		if(_tiltSense.textureRect.Contains(obj)) {
			_isDragging = true;
			_dragStart = touch.position;
			return true;
		}
		return false;
	}
	
	public void HandleSingleTouchMoved (FTouch touch) {
		// A drag left gives positive dX and moves the handle left; the offset is then clamped to
		// ±_sliderWidth/2 and _dragStart reset so each move applies only its own delta.
		float dX = _dragStart.x - touch.position.x;
		if(_isDragging && Math.Abs(_tiltSense.x) <= _sliderWidth/2) {
			_tiltSense.x -= dX;
			_dragStart = touch.position;
			if(_tiltSense.x > _sliderWidth/2) {
				_tiltSense.x = _sliderWidth/2;
			}
			if(_tiltSense.x < -_sliderWidth/2) {
				_tiltSense.x = -_sliderWidth/2;
			}
		}
	}
	
	public void HandleSingleTouchEnded (FTouch touch) {
		if(_isDragging) {
			// The sensitivity is saved once, on release, not on every move.
			SBGame.instance.playerInfo.currentPlayer.sensitivity = sliderWidthToFloat(_tiltSense.x);
			SBGame.instance.playerInfo.savePlayerInfo();
		}
		_isDragging = false;
	}
	
	public void HandleSingleTouchCanceled (FTouch touch) {
		// A cancelled drag leaves the handle where it is without saving it.
		_isDragging = false;
	}
	
	#endregion
}
