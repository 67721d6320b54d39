/// <summary>
/// Builds the top HUD for an order. SBBurgerHudIngredient shows one ingredient icon with a count
/// and a hidden checkmark; updateCount adds a change to the count, shows the checkmark when the
/// count lands on zero, and pulses the count otherwise. SBBurgerHud stretches its background across
/// the screen and places money and tip labels on the left. It then lays out, left to right, one
/// item per ingredient type the order uses, or all six for a sky burger. addIngredient sends each
/// placed type to its item, and updateHud rewrites the money and tip text from the shared
/// SBBurgerInfo.
/// </summary>
public class SBBurgerHudIngredient : FContainer
{
	
	private SBIngredient _ingredient;
	private FLabel _neededLbl;
	private FSprite _check;
	/// <summary>
	/// This starts from the remaining count passed in and moves by each updateCount change.
	/// </summary>
	private int _numNeeded;
	
	public SBBurgerHudIngredient (SBIngredientType type, int numNeeded)
	{
		_ingredient = new SBIngredient(type);
		_ingredient.attachHudImg();
		
		_numNeeded = numNeeded;
		
		AddChild(_ingredient);
		
		_neededLbl = new FLabel("SBNunitoFont", _numNeeded.ToString());
		_neededLbl.scale = 0.25f;
		_neededLbl.y -= _ingredient.imgHeight / 4;
		
		AddChild(_neededLbl);
		
		_check = new FSprite("hudCheckmark.png");
		_check.isVisible = false;
		
		AddChild(_check);
	}
	
	/// <summary>
	/// count is a change, not a new total: needing 2 and getting -1 twice gives 1 with a pulse,
	/// then 0 with the checkmark. An item built with 0 keeps showing 0 and no checkmark until an
	/// update lands on zero again.
	/// </summary>
	public void updateCount(int count)
	{
		_numNeeded += count;
		_neededLbl.text = _numNeeded.ToString();
		if(_numNeeded == 0)
		{
			_neededLbl.isVisible = false;
			_check.isVisible = true;
		}
		else
		{
			// The label grows from 0.25 to 0.45 and back over 0.2 s.
			Tween itemOut = new Tween(_neededLbl,0.1f, new TweenConfig().floatProp("scale", 0.45f));
			Tween itemIn = new Tween(_neededLbl, 0.1f, new TweenConfig().floatProp("scale", 0.25f));
			TweenChain chain = new TweenChain();
			chain.append(itemOut).append(itemIn);
			
			chain.play();
		}
	}
	
	public float itemWidth
	{
		get { return _ingredient.imgWidth; }
	}
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
}

public class SBBurgerHud : FContainer
{
	private FSprite _bg;
	private FLabel _moneyLbl;
	private FLabel _tipLabel;

	private SBBurgerInfo _burgerInfo;
	
	private float _ingredientStart;
	
	/// <summary>
	/// A field stays null when its type is not in the order, so addIngredient must only receive
	/// types the order includes.
	/// </summary>
	private SBBurgerHudIngredient _pattyItems;
	private SBBurgerHudIngredient _cheeseItems;
	private SBBurgerHudIngredient _lettuceItems;
	private SBBurgerHudIngredient _pickleItems;
	private SBBurgerHudIngredient _onionItems;
	private SBBurgerHudIngredient _tomatoItems;


	
	public SBBurgerHud (SBBurgerInfo burgerInfo)
	{
		_burgerInfo = burgerInfo;
		
		_bg = new FSprite ("HudTopBg.png");
		// The background is scaled so its texture spans the screen plus 10 px; a 480-wide screen
		// and a 245-wide texture give a scale of about 2.0.
		_bg.scaleX = (Futile.screen.width + 10) / _bg.textureRect.width;
		AddChild(_bg);
		
		FSprite stats = new FSprite("hudMoneyTabs.png");
		stats.anchorX = 0f;
		stats.x = -Futile.screen.halfWidth - 2f;
		AddChild(stats);
		
		_moneyLbl = new FLabel("SBNunitoFont", "$0.00");
		_moneyLbl.scale = 0.25f;
		_moneyLbl.anchorX = 0f;
		_moneyLbl.x = -Futile.screen.halfWidth + 10f;;
		// The money label sits a quarter of the background height above centre, and the tip label
		// the same distance below.
		_moneyLbl.y += _bg.height / 4;
		AddChild(_moneyLbl);
		
		_tipLabel = new FLabel("SBNunitoFont", "0% tip");
		_tipLabel.scale = 0.25f;
		_tipLabel.anchorX = 0f;
		_tipLabel.x = -Futile.screen.halfWidth + 10f;;
		_tipLabel.y -= _bg.height / 4;
		AddChild(_tipLabel);
		
		
		// The ingredient row starts 1.25 tab widths in from the left edge. Each item then advances
		// x by its icon width / 1.2, so a 60-wide icon moves the next item 50 to the right.
		_ingredientStart = -Futile.screen.halfWidth + (stats.textureRect.width * 1.25f);
		
		// The same rule as the receipt decides which types appear, and the count shown is the
		// remaining count from SBBurgerInfo.
		if (_burgerInfo.isSkyBurger || _burgerInfo.numPatty > 0) {
				
			_pattyItems = new SBBurgerHudIngredient(SBIngredientType.Patty, _burgerInfo.numPattyLeft);
			_pattyItems.x = _ingredientStart;
			_ingredientStart += _pattyItems.itemWidth / 1.2f;
			AddChild(_pattyItems);
		}
		
		if (_burgerInfo.isSkyBurger || _burgerInfo.numCheese > 0) {
			_cheeseItems = new SBBurgerHudIngredient(SBIngredientType.Cheese, _burgerInfo.numCheeseLeft);
			_cheeseItems.x = _ingredientStart;
			_ingredientStart += _cheeseItems.itemWidth / 1.2f;
			AddChild(_cheeseItems);
		}
		
		if (_burgerInfo.isSkyBurger || _burgerInfo.numLettuce > 0) {
			_lettuceItems = new SBBurgerHudIngredient(SBIngredientType.Lettuce, _burgerInfo.numLettuceLeft);
			_lettuceItems.x = _ingredientStart;
			_ingredientStart += _lettuceItems.itemWidth / 1.2f;
			AddChild(_lettuceItems);
		}
		
		if (_burgerInfo.isSkyBurger || _burgerInfo.numPickle > 0) {
		
			_pickleItems = new SBBurgerHudIngredient(SBIngredientType.Pickle, _burgerInfo.numPickleLeft);
			_pickleItems.x = _ingredientStart;
			_ingredientStart += _pickleItems.itemWidth / 1.2f;
			AddChild(_pickleItems);
		}
		
		if (_burgerInfo.isSkyBurger || _burgerInfo.numOnion > 0) {
			_onionItems = new SBBurgerHudIngredient(SBIngredientType.Onion, _burgerInfo.numOnionLeft);
			_onionItems.x = _ingredientStart;
			_ingredientStart += _onionItems.itemWidth / 1.2f;
			AddChild(_onionItems);
		}
		
		if (_burgerInfo.isSkyBurger || _burgerInfo.numTomato > 0) {
			_tomatoItems = new SBBurgerHudIngredient(SBIngredientType.Tomato, _burgerInfo.numTomatoLeft);
			_tomatoItems.x = _ingredientStart;
			_ingredientStart += _tomatoItems.itemWidth / 1.2f;
			AddChild(_tomatoItems);
		}
	}
	
	/// <summary>
	/// The sign matches SBBurgerInfo.addIngredient: sky burgers count up from zero, and other
	/// orders count down toward zero. Types without a case, such as buns, change nothing.
	/// </summary>
	public void addIngredient(SBIngredientType ingredient)
	{
		switch(ingredient)
		{
			case SBIngredientType.Patty:
				_pattyItems.updateCount(_burgerInfo.isSkyBurger ? 1 : -1);
				break;
			case SBIngredientType.Cheese:
				_cheeseItems.updateCount(_burgerInfo.isSkyBurger ? 1 : -1);
				break;
			case SBIngredientType.Lettuce:
				_lettuceItems.updateCount(_burgerInfo.isSkyBurger ? 1 : -1);
				break;
			case SBIngredientType.Pickle:
				_pickleItems.updateCount(_burgerInfo.isSkyBurger ? 1 : -1);
				break;
			case SBIngredientType.Onion:
				_onionItems.updateCount(_burgerInfo.isSkyBurger ? 1 : -1);
				break;
			case SBIngredientType.Tomato:
				_tomatoItems.updateCount(_burgerInfo.isSkyBurger ? 1 : -1);
				break;
		}
	}
	
	public void updateHud()
	{
		_moneyLbl.text = _burgerInfo.burgerValue.ToString("C");
		// tip is a whole-number percent, so 12 shows as 12% tip.
		_tipLabel.text = _burgerInfo.tip.ToString() + "% tip";
	}
	
	public float bgHeight {
		get { return _bg.height / 2 - 2; }
	}

	void Start ()
	{
	
	}
		
	void Update ()
	{
		
	}
	
}
