/*
 * Builds the main menu: a background, a cloud, and a column of buttons stacked upward from the
 * bottom edge, with the title centred in the space above them. Each button plays a blip when sound
 * is on and switches page through SBGame, while the more-games button opens an overlay dialog on
 * this page instead. Start begins the menu music unless the shared musicPlaying flag shows it is
 * already running.
 */
using UnityEngine;

public class SBMenuPage : SBPage {
	private FSprite _bg;
	private SBMoreGames _gamesDialog;

	public SBMenuPage() : base() {
		_bg = new FSprite("blankbg.png");
		_bg.scaleX = Futile.screen.width / _bg.textureRect.width;
		_bg.scaleY = Futile.screen.height / _bg.textureRect.height;
		AddChild(_bg);

		FSprite cloud_1 = new FSprite("cloud_1.png");
		cloud_1.x = -cloud_1.textureRect.width/2;
		AddChild(cloud_1);

		FButton back_btn = new FButton("BackButton.png");
		float btnHeight = -Futile.screen.halfHeight + back_btn.sprite.height;
		// Buttons are one and a sixth button heights apart; with halfHeight 240 and 30-high
		// buttons, back sits at -210 and play at -35.
		float padding = back_btn.sprite.height + back_btn.sprite.height/6;
		back_btn.y = btnHeight;
		back_btn.SignalRelease += choosePlayer;
		AddChild(back_btn);
		btnHeight += padding;

		FButton moreGames_btn = new FButton("MoreGamesButton.png");
		moreGames_btn.y = btnHeight;
		moreGames_btn.SignalRelease += moreGames;
		AddChild(moreGames_btn);
		btnHeight += padding;

		FButton help_btn = new FButton("HelpButton.png");
		help_btn.y = btnHeight;
		help_btn.SignalRelease += viewHelp;
		AddChild(help_btn);
		btnHeight += padding;

		FButton settings_btn = new FButton("SettingsButton.png");
		settings_btn.y = btnHeight;
		settings_btn.SignalRelease += viewSettings;
		AddChild(settings_btn);
		btnHeight += padding;

		FButton stats_btn = new FButton("StatsButton.png");
		stats_btn.y = btnHeight;
		stats_btn.SignalRelease += viewStats;
		AddChild(stats_btn);
		btnHeight += padding;

		FButton play_btn = new FButton("PlayButton.png");
		play_btn.SignalRelease += playGame;
		play_btn.y = btnHeight;
		AddChild(play_btn);

		FSprite titleIcon = new FSprite("MenuTitle.png");
		// btnHeight still holds the play button's y, so the title lands halfway between it and
		// halfHeight + padding/2; in the example, (240 + 35 + 17.5)/2 - 35 = 111.25.
		titleIcon.y = (Futile.screen.halfHeight - btnHeight + padding/2)/2 + btnHeight;
		AddChild(titleIcon);
	}

	public override void Start() {
		// The flag lives on SBGame, so returning to the menu does not restart music that is
		// already playing.
		if(SBGame.instance.playerInfo.currentPlayer.musicEnabled == 1 && SBGame.instance.musicPlaying == false) {
			SBGame.instance.musicPlaying = true;
			FSoundManager.PlayMusic("French Rag");
		}
	}

	public override void Update() {

	}

	private void playGame(FButton btn) {
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1) FSoundManager.PlaySound("blip");
		SBGame.instance.GoToPage(SBPageType.GamePage,true,0.5f);
	}

	private void viewSettings(FButton btn) {
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1) FSoundManager.PlaySound("blip");
		SBGame.instance.GoToPage(SBPageType.SettingsPage,true,0.5f);
	}

	private void viewHelp(FButton btn) {
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1) FSoundManager.PlaySound("blip");
		SBGame.instance.GoToPage(SBPageType.HelpPage,true,0.5f);
	}

	private void viewStats(FButton btn) {
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1) FSoundManager.PlaySound("blip");
		SBGame.instance.GoToPage(SBPageType.StatsPage,true,0.5f);
	}

	private void choosePlayer(FButton btn) {
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1) FSoundManager.PlaySound("blip");
		// Leaving for the player screen drops the saved gameProgress key and stops the music,
		// clearing the flag so the next Start can play it again.
		PlayerPrefs.DeleteKey("gameProgress");
		if(SBGame.instance.musicPlaying) {
			FSoundManager.StopMusic();
			SBGame.instance.musicPlaying = false;
		}
		SBGame.instance.GoToPage(SBPageType.UserPage, true, 0.5f);
	}

	private void moreGames(FButton btn) {
		_gamesDialog = new SBMoreGames(this);
		// Starts at zero scale and grows to full size over 0.2 seconds.
		_gamesDialog.scale = 0;
		AddChild(_gamesDialog);
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1) FSoundManager.PlaySound("blip");
		Go.to(_gamesDialog, 0.2f, new TweenConfig().floatProp("scale",1));
	}

	public void closeGamesMenu() {
		// The dialog is removed and released only once the shrink tween finishes, so it stays
		// visible while it animates out. A second tap on close shrinks it again, so only the first
		// completion finds it to remove.
		Go.to(_gamesDialog, 0.2f, new TweenConfig().floatProp("scale",0).onComplete(c=> {
			if(_gamesDialog != null) RemoveChild(_gamesDialog);
			_gamesDialog = null;
		}));
	}

	public override void goBack () {
		// The back hook asks for quit confirmation through the dialog queue instead of leaving at
		// once; the choice goes to SBGame.quitGame.
		SBDialog dlg = new SBDialog("Do you want to quit Sky Burger","No,Yes", false);
		dlg.SignalSelection += SBGame.instance.quitGame;
		SBGame.instance.dlgQueue.addDialog(dlg);
	}
}
