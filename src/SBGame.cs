using UnityEngine;

/// <summary>
/// Starts the game: sets up Futile, the players and the dialog queue, then shows one page at a time
/// on a page layer below the dialogs.
/// </summary>
public class SBGame : MonoBehaviour {
	public static SBGame instance;

	public SBPlayerInfo playerInfo;
	public SBDialogQueue dlgQueue;
	public bool musicPlaying = false;

	private FContainer _pageLayer;
	private SBPage _currentPage;

	void Start() {
		instance = this;

		Futile.instance.Init();
		Futile.atlasManager.LoadAtlas("Atlases/SBAtlas");
		Futile.atlasManager.LoadFont("SBNunitoFont", "SBNunitoFont.png", "Atlases/SBNunitoFont");
		Futile.atlasManager.LoadFont("SBCartwheelFont", "SBCartwheelFont.png", "Atlases/SBCartwheelFont");

		playerInfo = new SBPlayerInfo();

		_pageLayer = new FContainer();
		Futile.stage.AddChild(_pageLayer);
		dlgQueue = new SBDialogQueue();
		Futile.stage.AddChild(dlgQueue);

		GoToPage(SBPageType.BetaPage, false, 0);
	}

	void Update() {
		if(_currentPage != null) {
			_currentPage.Update();
			if(Input.GetKeyDown(KeyCode.Escape)) {
				_currentPage.goBack();
			}
		}
	}

	void OnApplicationQuit() {
		if(_currentPage != null) {
			_currentPage.GameClosing();
		}
	}

	public void GoToPage(SBPageType pageType, bool animate, float seconds) {
		SBPage page = null;
		switch(pageType) {
		case SBPageType.UserPage: page = new SBUserPage(); break;
		case SBPageType.MenuPage: page = new SBMenuPage(); break;
		case SBPageType.GamePage: page = new SBGamePage(); break;
		case SBPageType.StatsPage: page = new SBStatsPage(); break;
		case SBPageType.SettingsPage: page = new SBSettingsPage(); break;
		case SBPageType.HelpPage: page = new SBHelpPage(); break;
		case SBPageType.AwardPage: page = new SBAwardPage(); break;
		case SBPageType.BetaPage: page = new NBBetaPage(); break;
		}

		if(_currentPage != null) {
			_pageLayer.RemoveChild(_currentPage);
		}
		_currentPage = page;
		_pageLayer.AddChild(page);
		if(animate) {
			page.alpha = 0;
			Go.to(page, seconds, new TweenConfig().floatProp("alpha", 1));
		}
		page.Start();
	}

	// Called by the beta page once access is granted
	public void startGame() {
		GoToPage(SBPageType.UserPage, true, 0.5f);
	}

	// The quit question's buttons are "No,Yes"
	public void quitGame(SBDialog dlg) {
		if(dlg.buttonIdx == 1) {
			Application.Quit();
		}
	}
}
