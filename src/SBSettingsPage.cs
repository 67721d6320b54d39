/*
 * Builds the settings screen: a background and cloud, a back button at the bottom that returns to
 * the menu, and the settings panel placed one button padding above it, with the title near the
 * top.
 */
using UnityEngine;

public class SBSettingsPage : SBPage {
	private FSprite _bg;
	private FContainer _helpContain;


	public SBSettingsPage() : base() {
		_bg = new FSprite("blankbg.png");
		_bg.scaleX = Futile.screen.width / _bg.textureRect.width;
		_bg.scaleY = Futile.screen.height / _bg.textureRect.height;
		AddChild(_bg);

		FSprite cloud_1 = new FSprite("cloud_1.png");
		cloud_1.x = cloud_1.textureRect.width/2;
		AddChild(cloud_1);

		FButton backBtn = new FButton("BackButton.png");
		float btnHeight = -Futile.screen.halfHeight + backBtn.sprite.height;
		float padding = backBtn.sprite.height + backBtn.sprite.height/6;
		backBtn.y = btnHeight;
		backBtn.SignalRelease += viewMenu;
		AddChild(backBtn);
		btnHeight += padding;

		SBSettingContain settings = new SBSettingContain();
		// Adding half the panel height puts the panel's bottom edge one padding above the back
		// button.
		btnHeight += settings.bgHeight/2;
		settings.y = btnHeight;
		AddChild(settings);
		// btnHeight is reused here as half the panel height for placing the title.
		btnHeight = settings.bgHeight/2;
		
		//add header image
		FSprite titleIcon = new FSprite("MenuTitle.png");
		titleIcon.y = Futile.screen.halfHeight - btnHeight + titleIcon.height/2;
		AddChild(titleIcon);
	}

	private void viewMenu(FButton btn) {
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1) FSoundManager.PlaySound("blip");
		SBGame.instance.GoToPage(SBPageType.MenuPage,true,0.5f);
	}

	public override void goBack () {
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1) FSoundManager.PlaySound("blip");
		SBGame.instance.GoToPage(SBPageType.MenuPage,true,0.5f);
	}
}
