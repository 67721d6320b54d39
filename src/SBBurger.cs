/*
 * Keeps a stack of ingredients built up from a bottom bun and sways it as a tower. A falling
 * ingredient is tested against the top layer with hitIngredient or the wider glanceIngredient. A
 * caught one goes to addIngredient, which puts it on top, appends its type to desctiption and
 * drops the lowest layer once the stack passes numWobblers. Animate, called repeatedly, eases each
 * layer toward the one below and the bottom layer toward targetX.
 */
using System;
using System.Collections.Generic;

public class SBBurger: FContainer
{
	public float burgerTop;
	private float colZone;
	private float glanceZone;
	private int numWobblers;
	private List<SBIngredient> _ingredients = new List<SBIngredient>();
	private float _targetX;

	public int ingredientCount = 1;
	public string desctiption = String.Empty;
	
	public SBBurger (SBIngredient bottomBun)
	{
		colZone = bottomBun.imgWidth * 0.46f;
		glanceZone = bottomBun.imgWidth * 0.66f;
		// This is how many layers fit the screen at 0.62 of bun height each, kept within 12 to 18;
		// a 960-high screen with a 100-high bun gives ceil(15.5) = 16.
		numWobblers = (int)Math.Ceiling(Futile.screen.height / (bottomBun.imgHeight * 0.62));
		
		if (numWobblers < 12) {
			numWobblers = 12;	
		} else if (numWobblers > 18) {
			numWobblers = 18;	
		}
		
		_ingredients.Add(bottomBun);
		AddChild(bottomBun);
	}
	
	public bool hitIngredient (SBIngredient ingredient)
	{
		if (ingredient.imgY >= topIngredient.imgY && Math.Abs(topIngredient.imgX - ingredient.imgX) < colZone && Math.Abs(topIngredient.imgY - ingredient.imgY) < colZone) {
			ingredient.collidable = false;
			return true;
		} else {
			return false;
		}
	}
	
	public bool glanceIngredient (SBIngredient ingredient)
	{
		// This uses the same vertical test as hitIngredient but a horizontal reach of 0.66 instead
		// of 0.46 of bun width; with a 100-wide bun, an offset of 50 glances but does not hit.
		if (ingredient.imgY >= topIngredient.imgY && Math.Abs(topIngredient.imgX - ingredient.imgX) < glanceZone && Math.Abs(topIngredient.imgY - ingredient.imgY) < colZone) {
			return true;
		} else {
			return false;
		}
	}
	
	public void addIngredient (SBIngredient ingredient, SBIngredientEmitter emitter)
	{
		ingredientCount++;
		ingredient.spin = 0;
		ingredient.imgX = topIngredient.imgX;
		ingredient.imgY = topIngredient.imgTopY - (ingredient.imgHeight / 6);
		
		_ingredients.Add(ingredient);
		AddChild(ingredient);
		
		desctiption += (desctiption == String.Empty ? String.Empty : ",") + (int)ingredient.type;
		
		// ingredientCount is never lowered, so once it passes numWobblers every add removes the
		// bottom layer and the list stays at numWobblers entries.
		if (ingredientCount > numWobblers) {
			SBIngredient ingrediet2Remove = _ingredients[0];
			_ingredients.RemoveAt(0);
			RemoveChild(ingrediet2Remove);
			if (ingrediet2Remove.type != SBIngredientType.BottomBun) {
				// Non-bun types go back to the emitter pool, indexed by enum value minus one; the
				// bottom bun, which has no pool, is never returned.
				emitter.ingPool[((int)ingrediet2Remove.type) - 1].Add(ingrediet2Remove.type);
			}
			ingrediet2Remove = null;
		}
	}
	
	public void slideVirtically (float slide)
	{
		foreach (SBIngredient ingredient in _ingredients) {
			ingredient.imgY += slide;
		}
	}
	
	public SBIngredient topIngredient
	{
		set {}
		get { return _ingredients[_ingredients.Count - 1]; }
	}

	public float targetX
	{
		set {
			
			if(System.Math.Abs(value) < Futile.screen.halfWidth)
			{
				_targetX = value;
			}
			else if(value > 0)
			{
				_targetX = Futile.screen.halfWidth;
			}
			else
			{
				_targetX = -Futile.screen.halfWidth;
			}
		}
		get { 
			return _targetX;
			
		}
	}

	public void Animate ()
	{
	  
		for (int i = 0; i < _ingredients.Count; i++) {
			SBIngredient ingredient = _ingredients[i];
			SBIngredient below = null;
			if(i > 0) 
			{
				below = _ingredients[i - 1];
				ingredient.imgRotation = (float)((ingredient.imgX - below.imgX) * 0.002);
			}
							
			// Layers are visited bottom-up, so each one follows the x its lower neighbour already
			// took this call; with 10 ingredients the divisor is 1.6, closing 62.5% of the gap.
			ingredient.imgX += ((below == null ? _targetX : below.imgX) - ingredient.imgX) / (1.5f + (0.01f * ingredientCount));
			
		}
	}
		
	void Start ()
	{
	
	}
		
	void Update ()
	{
		
	}
	
}
