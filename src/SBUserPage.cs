/// <summary>
/// Players page: a button for each saved player under the title, then a New Player button.
/// </summary>
public class SBUserPage : SBPage {
	public SBUserPage() : base() {
		FSprite bg = new FSprite("blankbg.png");
		bg.scaleX = Futile.screen.width / bg.textureRect.width;
		bg.scaleY = Futile.screen.height / bg.textureRect.height;
		AddChild(bg);

		FSprite titleIcon = new FSprite("MenuTitle.png");
		titleIcon.y = Futile.screen.halfHeight - titleIcon.height/2;
		AddChild(titleIcon);

		float btnHeight = titleIcon.y - titleIcon.height;
		int numPlayers = SBGame.instance.playerInfo.players.Count;
		// The button after the last player's, index numPlayers, adds a new player
		for(int i = 0; i <= numPlayers; i++) {
			FButton btn = new FButton("dialogbutton.png");
			btn.y = btnHeight;
			btn.data = i;
			btn.SignalRelease += choosePlayer;
			AddChild(btn);

			FLabel lbl = new FLabel("SBNunitoFont", i < numPlayers ? SBGame.instance.playerInfo.players[i].name : "New Player");
			lbl.scale = 0.3f;
			lbl.y = btnHeight;
			AddChild(lbl);
			btnHeight -= btn.sprite.height * 1.25f;
		}
	}

	private void choosePlayer(FButton btn) {
		int idx = (int)btn.data;
		if(idx == SBGame.instance.playerInfo.players.Count) {
			SBGame.instance.playerInfo.players.Add(new SBPlayer("Player " + (idx + 1)));
		}
		SBGame.instance.playerInfo.currentPlayerInt = idx;
		SBGame.instance.playerInfo.savePlayerInfo();
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1) FSoundManager.PlaySound("blip");
		SBGame.instance.GoToPage(SBPageType.MenuPage, true, 0.5f);
	}
}
