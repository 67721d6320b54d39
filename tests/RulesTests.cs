/*
 * Checks the order and stacking rules on SBBurgerInfo, SBBurger and SBIngredientEmitter objects
 * built directly, without player commands. The last two tests call Start before making nodes.
 */
using Xunit;
using static World;

public class RulesTests
{
	[Fact]
	public void ARecipeCountsDownByItsFactorAndTheTipFollowsTheCatches()
	{
		SBBurgerInfo info = new SBBurgerInfo(SBBurgerType.Big_Cheese, 2);
		// Big_Cheese at factor 2 asks for 6 cheese, 4 patties and 2 lettuce, 12 in all.
		Assert.Equal(new[] { 0, 6, 0, 4, 2, 0 }, new[] { info.numTomato, info.numCheese, info.numPickle, info.numPatty, info.numLettuce, info.numOnion });
		Assert.Equal(12, info.numIngredients);
		Assert.False(info.needType(SBIngredientType.TopBun));
		Assert.True(info.addIngredient(SBIngredientType.Cheese, false));
		Assert.True(info.addIngredient(SBIngredientType.Patty, false));
		Assert.Equal(5, info.numCheeseLeft);
		// Two right catches raise the tip to 2 and the burger's value to 2.75.
		Assert.Equal(2, info.tip);
		Assert.Equal(2.75f, info.burgerValue);
		// An onion is not in the recipe, so it is refused and clears the tip; a cheese passed with
		// true still counts down but adds no tip.
		Assert.False(info.addIngredient(SBIngredientType.Onion, false));
		Assert.Equal(0, info.tip);
		Assert.True(info.addIngredient(SBIngredientType.Cheese, true));
		Assert.Equal(0, info.tip);
		Assert.Equal(4, info.numCheeseLeft);
	}

	[Fact]
	public void AFreeBuildCountsUpAndNeverWantsTheTopBun()
	{
		SBBurgerInfo info = new SBBurgerInfo(SBBurgerType.Sky_Burger, 5);
		Assert.True(info.isSkyBurger);
		// A Sky_Burger is complete from the start, and its counts go up with each catch.
		Assert.True(info.isComplete());
		Assert.False(info.needType(SBIngredientType.TopBun));
		info.addIngredient(SBIngredientType.Patty, false);
		info.addIngredient(SBIngredientType.Patty, false);
		Assert.Equal(2, info.numPattyLeft);
		Assert.Equal(4f, info.burgerValue);
		Assert.Equal(0.08f, info.tipAmount, 4);
		info.subTip(5);
		Assert.Equal(0, info.tip);
	}

	static SBIngredient Ingredient(SBIngredientType type, float x, float y)
	{
		SBIngredient ing = new SBIngredient(type);
		ing.attachImg();
		ing.imgX = x;
		ing.imgY = y;
		return ing;
	}

	[Fact]
	public void AnIngredientHitsNearTheTopGlancesOffItsEdgeAndMissesBelowIt()
	{
		Start();
		SBBurger burger = new SBBurger(Ingredient(SBIngredientType.BottomBun, 0, 0));
		// Against a bottom bun at 0,0, a cheese at x 150 misses, at 120 only glances off the edge,
		// at 90 is caught, and below y 0 misses.
		Assert.False(burger.glanceIngredient(Ingredient(SBIngredientType.Cheese, 150, 10)));
		Assert.True(burger.glanceIngredient(Ingredient(SBIngredientType.Cheese, 120, 10)));
		Assert.False(burger.hitIngredient(Ingredient(SBIngredientType.Cheese, 120, 10)));
		Assert.False(burger.hitIngredient(Ingredient(SBIngredientType.Cheese, 0, -10)));
		SBIngredient caught = Ingredient(SBIngredientType.Cheese, 90, 10);
		Assert.True(burger.hitIngredient(caught));
		Assert.False(caught.collidable);
	}

	[Fact]
	public void AStackPastItsWobblersDropsItsBottomAndPlaysOn()
	{
		Start();
		SBIngredientEmitter emitter = new SBIngredientEmitter(new SBBurgerInfo(SBBurgerType.Sky_Burger, 5));
		SBBurger burger = new SBBurger(Ingredient(SBIngredientType.BottomBun, 0, 0));
		for (int i = 0; i < 19; i++) burger.addIngredient(Ingredient(SBIngredientType.Pickle, 0, 0), emitter);
		// 19 pickles on the bun make 20, yet the bottom child is a pickle, since the bun has been
		// dropped; the pool is expected to hold 4 pickles.
		Assert.Equal(20, burger.ingredientCount);
		Assert.Equal(SBIngredientType.Pickle, ((SBIngredient)burger.GetChildAt(0)).type);
		Assert.Equal(3 + 1, emitter.ingPool[(int)SBIngredientType.Pickle - 1].Count);
		Assert.StartsWith("3,3,3,", burger.desctiption);
	}
}
