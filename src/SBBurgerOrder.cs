/// <summary>
/// The new order card: the order number, the burger's name and how many of each ingredient it asks
/// for, with a Menu button. A tap elsewhere on the game page starts the order.
/// </summary>
public class SBBurgerOrder : FContainer {
	private FSprite _bg;
	private SBGamePage _gamePage;
	/// <summary>
	/// The top of the next line to add, in card coordinates. Each addLine places a label there and
	/// then moves it down.
	/// </summary>
	private float _lineY;

	public SBBurgerOrder(SBBurgerInfo burgerInfo, int orderNumber, SBGamePage gamePage) : base() {
		_gamePage = gamePage;

		_bg = new FSprite("OrderBg.png");
		AddChild(_bg);

		// Starts a tenth of the card's height below its top edge: for a card 400 high, that is 200
		// - 40 = 160.
		_lineY = _bg.height / 2 - _bg.height / 10;
		addLine("SBCartwheelFont", "New Order", 0.5f);
		addLine("SBNunitoFont", "Order #" + orderNumber, 0.35f);
		addLine("SBCartwheelFont", burgerInfo.burgerName, 0.45f);
		if(burgerInfo.isSkyBurger) {
			addLine("SBNunitoFont", "Free Build!\nAnything goes: catch what\nyou like, then a top bun.", 0.3f);
		} else {
			addCount(burgerInfo.numPatty, SBIngredientType.Patty);
			addCount(burgerInfo.numCheese, SBIngredientType.Cheese);
			addCount(burgerInfo.numLettuce, SBIngredientType.Lettuce);
			addCount(burgerInfo.numPickle, SBIngredientType.Pickle);
			addCount(burgerInfo.numOnion, SBIngredientType.Onion);
			addCount(burgerInfo.numTomato, SBIngredientType.Tomato);
		}
		addLine("SBNunitoFont", "Tap to start", 0.3f);

		FButton menuBtn = new FButton("dialogbutton.png");
		// The Menu button sits one button height above the card's bottom edge.
		menuBtn.y = -_bg.height / 2 + menuBtn.sprite.height;
		menuBtn.SignalRelease += goToMenu;
		AddChild(menuBtn);

		FLabel menuLbl = new FLabel("SBNunitoFont", "Menu");
		menuLbl.scale = 0.3f;
		menuLbl.y = menuBtn.y;
		AddChild(menuLbl);
	}

	/// <summary>
	/// A zero count adds no line, so the card lists only what the order asks for.
	/// </summary>
	private void addCount(int num, SBIngredientType type) {
		if(num > 0) {
			addLine("SBNunitoFont", num + " x " + SBIngredient.ingredientName(type), 0.3f);
		}
	}

	/// <summary>
	/// With anchorY 1, the label hangs from _lineY. The next line starts the label's scaled height
	/// plus a 10-unit gap lower, so a label 100 high at scale 0.3 moves _lineY down by 40.
	/// </summary>
	private void addLine(string font, string text, float scale) {
		FLabel lbl = new FLabel(font, text);
		lbl.scale = scale;
		lbl.anchorY = 1;
		lbl.y = _lineY;
		AddChild(lbl);
		_lineY -= lbl.textRect.height * scale + 10;
	}

	private void goToMenu(FButton btn) {
		_gamePage.goToMenu();
	}

	public float bgWidth {
		get { return _bg.width; }
	}
}
