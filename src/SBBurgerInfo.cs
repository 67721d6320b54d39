/*
 * Turns an SBBurgerType into ingredient counts and tracks the order as ingredients are added. For
 * a recipe order, the type's string value is split on dashes into a letter and a digit per token;
 * the digit times factor sets both the needed and remaining count. A sky burger skips parsing, so
 * its counts start at zero and its remaining counts rise as ingredients are added. addIngredient
 * checks needType: an accepted add moves the count, raises tip by 1 and adds the price to
 * burgerTotal, while a rejected add costs 3 tip. burgerValue, tipAmount and isComplete are all
 * derived from these counters.
 */
using System;

public class SBBurgerInfo: object
{
	
	public int numTomato;
	public int numTomatoLeft;
	public int numCheese;
	public int numCheeseLeft;
	public int numPickle;
	public int numPickleLeft;
	public int numPatty;
	public int numPattyLeft;
	public int numLettuce;
	public int numLettuceLeft;
	public int numOnion;
	public int numOnionLeft;
	
	/// <summary>
	/// This is the sum of all needed counts. When it is 0, as for a sky burger, needType accepts
	/// every type except the top bun.
	/// </summary>
	public int numIngredients;
	
	public bool isSkyBurger = false;
	
	/// <summary>
	/// tip is a percent applied to burgerTotal by tipAmount, and subTip keeps it at 0 or more.
	/// </summary>
	public int tip = 0;
	
	public float burgerTotal = 0;
	
	private SBBurgerType _type;
	
	public SBBurgerInfo (SBBurgerType type, int factor)
	{
		_type = type;
		
		if (_type == SBBurgerType.Sky_Burger) {
			isSkyBurger = true;
		} else {
			
			string typeStr = EnumUtils.stringValueOf(type);
			
			string[] burgerRecipe = typeStr.Split(new Char [] {'-'});
			foreach (string ingredient in burgerRecipe) {
				
				// Only the first two characters of a token are read: "T2-B1" with factor 2 gives 4
				// tomato, 2 patty and numIngredients 6. A second character that is not a digit
				// makes Convert.ToInt32 throw, and unknown letters are skipped by the switch.
				string ingType = new String(ingredient[0], 1);
				int ingVal = Convert.ToInt32(new String(ingredient[1], 1));
				
				switch (ingType) {
				case "T":
					numTomato = numTomatoLeft = ingVal * factor;
					numIngredients += numTomato;
					break;
				case "C":
					numCheese = numCheeseLeft = ingVal * factor;
					numIngredients += numCheese;
					break;
				case "P":
					numPickle = numPickleLeft = ingVal * factor;
					numIngredients += numPickle;
					break;
				case "B":
					numPatty = numPattyLeft = ingVal * factor;
					numIngredients += numPatty;
					break;
				case "L":
					numLettuce = numLettuceLeft = ingVal * factor;
					numIngredients += numLettuce;
					break;
				case "O":
					numOnion = numOnionLeft = ingVal * factor;
					numIngredients += numOnion;
					break;
				}
			}

		}
	}
	
	public SBBurgerType burgerType
	{
		set {}
		get { return _type; }
	}
	
	public string burgerName
	{
		set {}
		get {
			string rName = _type.ToString(); 
			// The enum name has 0 turned into a dot and underscores into spaces, so Sky_Burger
			// becomes "Sky Burger".
			return rName.Replace("0", ".").Replace("_", " ");;
		}
	}
	
	/// <summary>
	/// For a recipe, the amount added so far is the needed count minus the remaining count, while
	/// for a sky burger it is the remaining count itself. Needing 3 cheese with 1 left at 0.25 each
	/// adds 0.50.
	/// </summary>
	public float burgerValue
	{
		set {}
		get { 
				
			float val = 0;
			
			val += SBIngredient.ingredientPrice(SBIngredientType.Tomato) * (isSkyBurger ? numTomatoLeft : (numTomato - numTomatoLeft));
			val += SBIngredient.ingredientPrice(SBIngredientType.Cheese) * (isSkyBurger ? numCheeseLeft : (numCheese - numCheeseLeft));
			val += SBIngredient.ingredientPrice(SBIngredientType.Pickle) * (isSkyBurger ? numPickleLeft : (numPickle - numPickleLeft));
			val += SBIngredient.ingredientPrice(SBIngredientType.Patty) * (isSkyBurger ? numPattyLeft : (numPatty - numPattyLeft));
			val += SBIngredient.ingredientPrice(SBIngredientType.Lettuce) * (isSkyBurger ? numLettuceLeft : (numLettuce - numLettuceLeft));
			val += SBIngredient.ingredientPrice(SBIngredientType.Onion) * (isSkyBurger ? numOnionLeft : (numOnion - numOnionLeft));
			
			return val;
		}
	}
	
	public int numUniqueIngredients
	{
		set {}
		get {
			
			// A sky burger accepts all six types, so it always reports 6.
			if(isSkyBurger){ return 6; }
			
			int ret = 0;
			if(numTomato > 0) ret++;
			if(numCheese > 0) ret++;
			if(numPickle > 0) ret++;
			if(numPatty > 0) ret++;
			if(numLettuce > 0) ret++;
			if(numOnion > 0) ret ++;
			
			return ret;
		}
	}
	
	public bool needTypeInt (int i)
	{
		return needType((SBIngredientType)System.Enum.ToObject(typeof(SBIngredientType), i));
	}
	
	public bool needType (SBIngredientType type)
	{
		// For a recipe, a type is needed while its remaining count is above 0, and the top bun
		// only once every count is 0; any other type returns false.
		if (numIngredients > 0) {
			switch (type) {
			case SBIngredientType.Tomato:
				if (numTomatoLeft > 0) {
					return true;
				}
				break;
			case SBIngredientType.Cheese:
				if (numCheeseLeft > 0) {
					return true;
				}
				break;
			case SBIngredientType.Pickle:
				if (numPickleLeft > 0) {
					return true;
				}
				break;
			case SBIngredientType.Patty:
				if (numPattyLeft > 0) {
					return true;
				}
				break;
			case SBIngredientType.Lettuce:
				if (numLettuceLeft > 0) {
					return true;
				}
				break;
			case SBIngredientType.Onion:
				if (numOnionLeft > 0) {
					return true;
				}
				break;
			case SBIngredientType.TopBun:
				return isComplete();
			}
		} else {
			if(type != SBIngredientType.TopBun){ 
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// With replaying set, tip is left alone, but the counts and burgerTotal still change.
	/// </summary>
	public bool addIngredient (SBIngredientType ingredient, bool replaying)
	{
		if (needType(ingredient)) {
			switch (ingredient) {
			case SBIngredientType.Patty:
				numPattyLeft += isSkyBurger ? 1 : -1;
				break;
			case SBIngredientType.Cheese:
				numCheeseLeft += isSkyBurger ? 1 : -1;
				break;
			case SBIngredientType.Lettuce:
				numLettuceLeft += isSkyBurger ? 1 : -1;
				break;
			case SBIngredientType.Pickle:
				numPickleLeft += isSkyBurger ? 1 : -1;
				break;
			case SBIngredientType.Onion:
				numOnionLeft += isSkyBurger ? 1 : -1;
				break;
			case SBIngredientType.Tomato:
				numTomatoLeft += isSkyBurger ? 1 : -1;
				break;
				
			}
			
			if(!replaying)
			{
				tip += 1;
			}
			
			// burgerTotal sums the prices of accepted ingredients, and the tip percent is taken
			// from it.
			burgerTotal += SBIngredient.ingredientPrice(ingredient);
			
			return true;
		} else {
			if(!replaying)
			{
				subTip(3);
			}
			return false;
		}
	}
	
	public void subTip (int amt)
	{
		tip -= amt;
		if (tip < 0) {
			tip = 0;
		}
	}

	public float tipAmount
	{
		set {}
		// Dividing by 100f keeps the division in floating point; a burgerTotal of 4.00 with a 12
		// tip gives 0.48.
		get { return burgerTotal * (tip / 100f); }
	}
	
	public bool isComplete ()
	{
		// A recipe is complete only when all six remaining counts are exactly 0. An order with no
		// required ingredients, such as a sky burger, always counts as complete.
		if (numIngredients > 0) {
			return (numPattyLeft == 0 && numCheeseLeft == 0 && numLettuceLeft == 0 && numPickleLeft == 0 && numOnionLeft == 0 && numTomatoLeft == 0);
		} else {
			return true;
		}
	}
	
	void Start ()
	{
	
	}
		
	void Update ()
	{
		
	}
			
}
