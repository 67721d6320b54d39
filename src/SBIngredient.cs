using System;

/// <summary>
/// One ingredient. The container stays put; its image is what moves and turns (imgX, imgY,
/// imgRotation), so a falling, caught or glanced ingredient is placed through those.
/// </summary>
public class SBIngredient : FContainer {
	public SBIngredientType type;
	public bool collidable = true;
	// The way a glanced ingredient tumbles: -1 left, 1 right, 0 none
	public int spin = 0;

	private FSprite _img;

	public SBIngredient(SBIngredientType ingredientType) : base() {
		type = ingredientType;
	}

	public void attachImg() {
		_img = new FSprite(type + ".png");
		AddChild(_img);
	}

	// The small icon of the top HUD, in place of the full image
	public void attachHudImg() {
		_img = new FSprite("hud" + type + ".png");
		AddChild(_img);
	}

	public float imgX {
		get { return _img.x; }
		set { _img.x = value; }
	}

	public float imgY {
		get { return _img.y; }
		set { _img.y = value; }
	}

	// In radians; the sprite turns in degrees
	public float imgRotation {
		get { return (float)(_img.rotation * Math.PI / 180); }
		set { _img.rotation = (float)(value * 180 / Math.PI); }
	}

	public float imgWidth {
		get { return _img.width; }
	}

	public float imgHeight {
		get { return _img.height; }
	}

	public float imgTopY {
		get { return _img.y + _img.height / 2; }
	}

	// The price of one in dollars; the buns are free
	public static float ingredientPrice(SBIngredientType type) {
		switch(type) {
		case SBIngredientType.Tomato: return 0.50f;
		case SBIngredientType.Cheese: return 0.75f;
		case SBIngredientType.Pickle: return 0.25f;
		case SBIngredientType.Patty: return 2.00f;
		case SBIngredientType.Lettuce: return 0.50f;
		case SBIngredientType.Onion: return 0.35f;
		default: return 0;
		}
	}

	public static string ingredientName(SBIngredientType type) {
		switch(type) {
		case SBIngredientType.BottomBun: return "Bottom Bun";
		case SBIngredientType.TopBun: return "Top Bun";
		default: return type.ToString();
		}
	}
}
