/*
 * Shows the receipt for a finished order and counts up its value. The constructor lays out the
 * background, the burger value and name, the tip, a running total starting at $0.00, and one line
 * per ingredient type the order uses, or all six for a sky burger. The lines' labels and amounts
 * sit in two parallel lists. slideDone starts the tally. Each tallyTick pulses one line and adds
 * its amount, and its tween chain's completion handler calls the next tick, so lines are counted
 * strictly in order. After the last line, tallyTotal adds the tip, and tallyDone adds the sum to
 * the player's score and sets isTallyDone.
 */
using System.Collections.Generic;
using UnityEngine;

public class SBBurgerDone: FContainer
{
	
	private SBBurgerInfo _burgerInfo;
	private SBHudBottom _hudBottom;
	
	/// <summary>
	/// This is the running sum shown in _burgerTotalLbl; the tally adds to it, first the ingredient
	/// lines and then the tip.
	/// </summary>
	private float _burgerTotal = 0;
	/// <summary>
	/// This is the y of the next ingredient line. The constructor resets it to a tenth of the
	/// background height and lowers it by height/20.5 per line; a 410-high background gives y = 41,
	/// 21, 1 and so on.
	/// </summary>
	private float _ingredientStart = 90;
	
	private FLabel _burgerTotalLbl;
	private FLabel _tipLbl;
	
	private FSprite _bg;
	
	/// <summary>
	/// This is the number of ingredient lines built, which is also the length of _tallyItems and
	/// _tallyTotals.
	/// </summary>
	private int _ingredientCount = 0;
	/// <summary>
	/// This is the index of the next line to tally; once it reaches _ingredientCount, tallyTick
	/// moves on to the tip.
	/// </summary>
	private int _ingredientTick = 0;
	private bool _tallyDone = false;
	
	private Color _ingColor = new Color(0.035294119f,0.078431375f,0.47843137f,1);
	private Color _tipColor = new Color(0.84313726f,0.043137256f,0.078431375f,1);
	

	/// <summary>
	/// _tallyItems[i] and _tallyTotals[i] describe the same line, so both must be added together
	/// and in the same order.
	/// </summary>
	private List<FLabel> _tallyItems = new List<FLabel>();
	private List<float> _tallyTotals = new List<float>();
	
	public SBBurgerDone (SBBurgerInfo burgerInfo, SBHudBottom hudBottom)
	{
		_burgerInfo = burgerInfo;
		_hudBottom = hudBottom;
		
		_bg = new FSprite ("OrderDoneBg.png");
		AddChild(_bg);
		
		// Format "C" writes the value as currency in the current culture.
		FLabel itemLbl = new FLabel("SBCartwheelFont", _burgerInfo.burgerValue.ToString("C") + " " + _burgerInfo.burgerName);
		itemLbl.color = _ingColor;
		itemLbl.scale = 0.4f;
		itemLbl.anchorX = 0f;
		itemLbl.y = _bg.height / 6;
		itemLbl.x = -(_bg.width / 2.5f);
		AddChild(itemLbl);
		
		_tipLbl = new FLabel("SBCartwheelFont", _burgerInfo.tipAmount.ToString("C"));
		_tipLbl.color = _tipColor;
		_tipLbl.alpha = 0.6f;
		_tipLbl.scale = 0.5f;
		_tipLbl.anchorX = 0f;
		_tipLbl.x = -(_bg.width / 5f);
		_tipLbl.y = -(_bg.height / 3.6f);
		AddChild(_tipLbl);
		
		_burgerTotalLbl = new FLabel("SBCartwheelFont", "$0.00");
		_burgerTotalLbl.color = _ingColor;
		_burgerTotalLbl.alpha = 0.6f;
		_burgerTotalLbl.scale = 0.8f;
		_burgerTotalLbl.anchorX = 0f;
		_burgerTotalLbl.x = -(_bg.width / 5f);
		_burgerTotalLbl.y = -(_bg.height / 2.6f);
		_ingredientStart = _bg.height / 10;
		
		AddChild(_burgerTotalLbl);
		
		// A sky burger lists every type, using the counts it collected; any other order lists only
		// types in its recipe, using the recipe counts. Each amount is the price times the count;
		// at 0.50 each, 3 patties read $1.50 - 3 x and then the ingredient name.
		if (_burgerInfo.isSkyBurger || _burgerInfo.numPatty > 0) {
			FLabel itemLblB = new FLabel("SBCartwheelFont", (SBIngredient.ingredientPrice(SBIngredientType.Patty) * (_burgerInfo.isSkyBurger ? _burgerInfo.numPattyLeft : _burgerInfo.numPatty)).ToString("C") + " - " + (_burgerInfo.isSkyBurger ? _burgerInfo.numPattyLeft : _burgerInfo.numPatty) + " x " + SBIngredient.ingredientName(SBIngredientType.Patty));
			itemLblB.y = _ingredientStart;
			itemLblB.scale = 0.3f;
			itemLblB.color = _ingColor;
			itemLblB.alpha = 0.6f;
			itemLblB.anchorX = 0f;
			itemLblB.x = -(_bg.width / 5f);
			_tallyItems.Add(itemLblB);
			// The same amount that is shown is stored for the tally, so the running total matches
			// the printed lines.
			_tallyTotals.Add(SBIngredient.ingredientPrice(SBIngredientType.Patty) * (_burgerInfo.isSkyBurger ? _burgerInfo.numPattyLeft : _burgerInfo.numPatty));
			_ingredientStart -= _bg.height / 20.5f;
			_ingredientCount++;
			AddChild(itemLblB);
		}
		
		// Lines follow a fixed order of patty, cheese, lettuce, pickle, onion and tomato, and the
		// tally counts them in that order.
		if (_burgerInfo.isSkyBurger || _burgerInfo.numCheese > 0) {
			FLabel itemLblC = new FLabel("SBCartwheelFont", (SBIngredient.ingredientPrice(SBIngredientType.Cheese) * (_burgerInfo.isSkyBurger ? _burgerInfo.numCheeseLeft : _burgerInfo.numCheese)).ToString("C") + " - " + (_burgerInfo.isSkyBurger ? _burgerInfo.numCheeseLeft : _burgerInfo.numCheese) + " x " + SBIngredient.ingredientName(SBIngredientType.Cheese));
			itemLblC.y = _ingredientStart;
			itemLblC.scale = 0.3f;
			itemLblC.color = _ingColor;
			itemLblC.alpha = 0.6f;
			itemLblC.anchorX = 0f;
			itemLblC.x = -(_bg.width / 5f);
			_tallyItems.Add(itemLblC);
			_tallyTotals.Add(SBIngredient.ingredientPrice(SBIngredientType.Cheese) * (_burgerInfo.isSkyBurger ? _burgerInfo.numCheeseLeft : _burgerInfo.numCheese));
			_ingredientStart -= _bg.height / 20.5f;
			_ingredientCount++;
			AddChild(itemLblC);
		}
		
		if (_burgerInfo.isSkyBurger || _burgerInfo.numLettuce > 0) {
			FLabel itemLblL = new FLabel("SBCartwheelFont", (SBIngredient.ingredientPrice(SBIngredientType.Lettuce) * (_burgerInfo.isSkyBurger ? _burgerInfo.numLettuceLeft : _burgerInfo.numLettuce)).ToString("C") + " - " + (_burgerInfo.isSkyBurger ? _burgerInfo.numLettuceLeft : _burgerInfo.numLettuce) + " x " + SBIngredient.ingredientName(SBIngredientType.Lettuce));
			itemLblL.y = _ingredientStart;
			itemLblL.scale = 0.3f;
			itemLblL.color = _ingColor;
			itemLblL.alpha = 0.6f;
			itemLblL.anchorX = 0f;
			itemLblL.x = -(_bg.width / 5f);
			_tallyItems.Add(itemLblL);
			_tallyTotals.Add(SBIngredient.ingredientPrice(SBIngredientType.Lettuce) * (_burgerInfo.isSkyBurger ? _burgerInfo.numLettuceLeft : _burgerInfo.numLettuce));
			_ingredientStart -= _bg.height / 20.5f;
			_ingredientCount++;
			AddChild(itemLblL);
		}
		
		if (_burgerInfo.isSkyBurger || _burgerInfo.numPickle > 0) {
			FLabel itemLblP = new FLabel("SBCartwheelFont", (SBIngredient.ingredientPrice(SBIngredientType.Pickle) * (_burgerInfo.isSkyBurger ? _burgerInfo.numPickleLeft : _burgerInfo.numPickle)).ToString("C") + " - " + (_burgerInfo.isSkyBurger ? _burgerInfo.numPickleLeft : _burgerInfo.numPickle) + " x " + SBIngredient.ingredientName(SBIngredientType.Pickle));
			itemLblP.y = _ingredientStart;
			itemLblP.scale = 0.3f;
			itemLblP.color = _ingColor;
			itemLblP.alpha = 0.6f;
			itemLblP.anchorX = 0f;
			itemLblP.x = -(_bg.width / 5f);
			_tallyItems.Add(itemLblP);
			_tallyTotals.Add(SBIngredient.ingredientPrice(SBIngredientType.Pickle) * (_burgerInfo.isSkyBurger ? _burgerInfo.numPickleLeft : _burgerInfo.numPickle));
			_ingredientStart -= _bg.height / 20.5f;
			_ingredientCount++;
			AddChild(itemLblP);
		}
		
		if (_burgerInfo.isSkyBurger || _burgerInfo.numOnion > 0) {
			FLabel itemLblO = new FLabel("SBCartwheelFont", (SBIngredient.ingredientPrice(SBIngredientType.Onion) * (_burgerInfo.isSkyBurger ? _burgerInfo.numOnionLeft : _burgerInfo.numOnion)).ToString("C") + " - " + (_burgerInfo.isSkyBurger ? _burgerInfo.numOnionLeft : _burgerInfo.numOnion) + " x " + SBIngredient.ingredientName(SBIngredientType.Onion));
			itemLblO.y = _ingredientStart;
			itemLblO.scale = 0.3f;
			itemLblO.color = _ingColor;
			itemLblO.alpha = 0.6f;
			itemLblO.anchorX = 0f;
			itemLblO.x = -(_bg.width / 5f);
			_tallyItems.Add(itemLblO);
			_tallyTotals.Add(SBIngredient.ingredientPrice(SBIngredientType.Onion) * (_burgerInfo.isSkyBurger ? _burgerInfo.numOnionLeft : _burgerInfo.numOnion));
			_ingredientStart -= _bg.height / 20.5f;
			_ingredientCount++;
			AddChild(itemLblO);
		}
		
		if (_burgerInfo.isSkyBurger || _burgerInfo.numTomato > 0) {
			FLabel itemLblT = new FLabel("SBCartwheelFont", (SBIngredient.ingredientPrice(SBIngredientType.Tomato) * (_burgerInfo.isSkyBurger ? _burgerInfo.numTomatoLeft : _burgerInfo.numTomato)).ToString("C") + " - " + (_burgerInfo.isSkyBurger ? _burgerInfo.numTomatoLeft : _burgerInfo.numTomato) + " x " + SBIngredient.ingredientName(SBIngredientType.Tomato));
			itemLblT.y = _ingredientStart;
			itemLblT.scale = 0.3f;
			itemLblT.color = _ingColor;
			itemLblT.alpha = 0.6f;
			itemLblT.anchorX = 0f;
			itemLblT.x = -(_bg.width / 5f);
			_tallyItems.Add(itemLblT);
			_tallyTotals.Add(SBIngredient.ingredientPrice(SBIngredientType.Tomato) * (_burgerInfo.isSkyBurger ? _burgerInfo.numTomatoLeft : _burgerInfo.numTomato));
			_ingredientStart -= _bg.height / 20.5f;
			_ingredientCount++;
			AddChild(itemLblT);
		}
		
	}
	
	/// <summary>
	/// This is the entry point of the tally; until it is called, every line stays at alpha 0.6 and
	/// the total stays at $0.00.
	/// </summary>
	public void slideDone ()
	{
		Debug.Log("SlideDone");
		tallyTick();
	}
	            
	
	/// <summary>
	/// Each pass scales one line to 0.4 and back to 0.3, then waits, so the next pass starts 0.55 s
	/// later. If there are no lines, this goes straight to tallyTotal.
	/// </summary>
	private void tallyTick ()
	{
		if (_ingredientTick < _ingredientCount) {
			FLabel itemLbl = _tallyItems[_ingredientTick];
			Tween itemOut = new Tween(itemLbl,0.15f, new TweenConfig().floatProp("scale", 0.4f));
			Tween itemIn = new Tween(itemLbl, 0.15f, new TweenConfig().floatProp("scale", 0.3f));
			TweenChain chain = new TweenChain();
			chain.append(itemOut).append(itemIn).appendDelay(0.25f).setOnCompleteHandler(delegate(AbstractTween c) {
				tallyTick();
			});
			itemLbl.alpha = 1;
			
			// The line's amount is added and the index advanced before the chain plays, so the
			// completion handler's call sees the next line.
			_burgerTotal += _tallyTotals[_ingredientTick];
			_burgerTotalLbl.text = _burgerTotal.ToString("C");
			_ingredientTick++;
			// The coin sound plays only when the player's soundEnabled is 1.
			if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1){ FSoundManager.PlaySound("coin"); }
			chain.play();
		}
		else
		{
			tallyTotal();	
		}
	}
	
	/// <summary>
	/// The tip and total pulses run as two separate chains at once. Only the total chain has a
	/// completion handler, so tallyDone fires 0.55 s after this starts. Lines summing to 3.00 with
	/// a 0.30 tip show 3.30.
	/// </summary>
	private void tallyTotal ()
	{
		
		Tween tipOut = new Tween(_tipLbl,0.15f, new TweenConfig().floatProp("scale", 0.6f));
		Tween tipIn = new Tween(_tipLbl, 0.15f, new TweenConfig().floatProp("scale", 0.5f));
		TweenChain chain = new TweenChain();
		chain.append(tipOut).append(tipIn);
		
		_burgerTotal += _burgerInfo.tipAmount;
		_burgerTotalLbl.text = _burgerTotal.ToString("C");
		
		Tween totalOut = new Tween(_burgerTotalLbl,0.15f, new TweenConfig().floatProp("scale", 0.9f));
		Tween totalIn = new Tween(_burgerTotalLbl, 0.15f, new TweenConfig().floatProp("scale", 0.8f));
		TweenChain chainT = new TweenChain();
		chainT.append(totalOut).append(totalIn).appendDelay(0.25f).setOnCompleteHandler(delegate(AbstractTween c) {
			tallyDone();
		});
		
		chainT.play();
		chain.play();
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1){ FSoundManager.PlaySound("coin"); }
		_tipLbl.alpha = 1;
		_burgerTotalLbl.alpha = 1;
	}
	
	/// <summary>
	/// This is reached once per tally, from the final chain's handler. It moves the whole receipt
	/// sum, tip included, into the player's score before refreshing the bottom HUD.
	/// </summary>
	private void tallyDone ()
	{
		SBGame.instance.playerInfo.currentPlayer.score += _burgerTotal;
		_hudBottom.updateHud();
		_hudBottom.bounceScore();
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1){ FSoundManager.PlaySound("register"); }
		_tallyDone = true;
	}
	
	/// <summary>
	/// Callers can poll this to learn when the score has been credited; assignments to it are
	/// ignored.
	/// </summary>
	public bool isTallyDone
	{
		set {}
		get { return _tallyDone; }
	}
		
	void Start ()
	{
	
	}
		
	void Update ()
	{
		
	}
}
