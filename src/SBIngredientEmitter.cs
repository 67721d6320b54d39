using System;
using System.Collections.Generic;

/// <summary>
/// Drops ingredients from above the screen. Each type it may drop waits in its pool, indexed by
/// type - 1 (Tomato to TopBun); a dropped one is taken out, and given back when it is caught or
/// leaves the bottom of the screen.
/// </summary>
public class SBIngredientEmitter : FContainer {
	// How many of each filling, and of the top bun, wait in the pools at the start
	private const int FillingsInPool = 3;
	private const int TopBunsInPool = 1;

	public List<SBIngredientType>[] ingPool = new List<SBIngredientType>[7];
	public List<SBIngredient> ingredients = new List<SBIngredient>();
	public bool shouldEmit = true;
	public int missed = 0;

	private SBBurgerInfo _burgerInfo;
	private Random _rand = new Random();
	private float _fallSpeed;
	private float _emitInterval;
	private float _sinceEmit = 0;

	public SBIngredientEmitter(SBBurgerInfo burgerInfo) : base() {
		_burgerInfo = burgerInfo;
		for(int i = 0; i < ingPool.Length; i++) {
			ingPool[i] = new List<SBIngredientType>();
			SBIngredientType type = (SBIngredientType)(i + 1);
			for(int n = type == SBIngredientType.TopBun ? TopBunsInPool : FillingsInPool; n > 0; n--) {
				ingPool[i].Add(type);
			}
		}
		updateMultiplier(1);
	}

	// Higher multipliers fall faster and drop more often
	public void updateMultiplier(int multiplier) {
		_fallSpeed = 5 + multiplier * 0.25f;
		_emitInterval = Math.Max(0.25f, 1.0f - multiplier * 0.025f);
	}

	public void Animate() {
		if(shouldEmit) {
			_sinceEmit += UnityEngine.Time.deltaTime;
			if(_sinceEmit >= _emitInterval) {
				_sinceEmit = 0;
				emitRandom();
			}
		}
		for(int i = ingredients.Count - 1; i >= 0; i--) {
			SBIngredient ing = ingredients[i];
			ing.imgY -= _fallSpeed;
			if(ing.spin != 0) {
				ing.imgRotation += ing.spin * 0.1f;
				ing.imgX += ing.spin * _fallSpeed / 2;
			}
			if(ing.imgTopY < -Futile.screen.halfHeight) {
				ingredients.RemoveAt(i);
				RemoveChild(ing);
				ingPool[(int)ing.type - 1].Add(ing.type);
				if(ing.collidable && _burgerInfo.needType(ing.type)) {
					missed++;
				}
			}
		}
	}

	private void emitRandom() {
		int total = 0;
		foreach(List<SBIngredientType> pool in ingPool) {
			total += pool.Count;
		}
		if(total == 0) {
			return;
		}
		int pick = _rand.Next(total);
		foreach(List<SBIngredientType> pool in ingPool) {
			if(pick < pool.Count) {
				SBIngredientType type = pool[pick];
				pool.RemoveAt(pick);
				SBIngredient ing = drop(type);
				float halfRange = Futile.screen.halfWidth - ing.imgWidth / 2;
				ing.imgX = (float)(_rand.NextDouble() * 2 - 1) * halfRange;
				return;
			}
			pick -= pool.Count;
		}
	}

	// Drops type i at x 0, where the burger stands during a replay
	public void emitIngredientInt(int i) {
		SBIngredientType type = (SBIngredientType)i;
		ingPool[i - 1].Remove(type);
		drop(type);
	}

	private SBIngredient drop(SBIngredientType type) {
		SBIngredient ing = new SBIngredient(type);
		ing.attachImg();
		ing.imgY = Futile.screen.halfHeight + ing.imgHeight;
		ingredients.Add(ing);
		AddChild(ing);
		return ing;
	}

	public void slideVirtically(float slide) {
		foreach(SBIngredient ing in ingredients) {
			ing.imgY += slide;
		}
	}
}
