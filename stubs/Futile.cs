// Stand-in for the Futile 2D framework (global namespace): a display tree with its origin at the
// screen's centre and y up, touch dispatch, buttons, labels with fixed-width placeholder fonts, a
// placeholder atlas read from Resources/<path>.txt, and sounds printed as lines (see README.md).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Futile : MonoBehaviour
{
	private static Futile _instance;

	public static FScreen screen;
	public static FStage stage;
	public static FTouchManager touchManager;
	public static FAtlasManager atlasManager;

	/// <summary>
	/// This stub builds a Futile object on first use. In Futile, instance is set when the component
	/// in the scene wakes and is not created on demand.
	/// </summary>
	public static Futile instance
	{
		get
		{
			if (_instance == null || _instance.gameObject.destroyed) _instance = new GameObject("Futile").AddComponent<Futile>();
			return _instance;
		}
	}

	/// <summary>
	/// Unlike Futile's Init, this one takes no FutileParams and sets up no camera or rendering.
	/// </summary>
	public void Init()
	{
		screen = new FScreen();
		stage = new FStage();
		touchManager = new FTouchManager();
		atlasManager = new FAtlasManager();
	}

	private void Update()
	{
		touchManager.Update();
	}
}

public class FutileException : Exception
{
	public FutileException(string message) : base(message) {}
}

public class FScreen
{
	/// <summary>
	/// Sizes are raw pixels here. Futile's FScreen divides them by the display scale of the chosen
	/// resolution level.
	/// </summary>
	public float width { get { return Screen.width; } }
	public float height { get { return Screen.height; } }
	public float halfWidth { get { return Screen.width / 2f; } }
	public float halfHeight { get { return Screen.height / 2f; } }
}

public class FNode
{
	public float x;
	public float y;
	public float scaleX = 1;
	public float scaleY = 1;
	/// <summary>Degrees, clockwise.</summary>
	public float rotation;
	public float alpha = 1;
	public bool isVisible = true;
	protected bool _isOnStage;

	public FContainer container { get; internal set; }

	public float scale
	{
		get { return scaleX; }
		set { scaleX = scaleY = value; }
	}

	public virtual void HandleAddedToStage() { _isOnStage = true; }
	public virtual void HandleRemovedFromStage() { _isOnStage = false; }

	private Vector2 ToContainer(Vector2 p)
	{
		double r = -rotation * Math.PI / 180;
		float sx = p.x * scaleX;
		float sy = p.y * scaleY;
		return new Vector2((float)(sx * Math.Cos(r) - sy * Math.Sin(r)) + x, (float)(sx * Math.Sin(r) + sy * Math.Cos(r)) + y);
	}

	private Vector2 FromContainer(Vector2 p)
	{
		double r = rotation * Math.PI / 180;
		float dx = p.x - x;
		float dy = p.y - y;
		return new Vector2((float)(dx * Math.Cos(r) - dy * Math.Sin(r)) / scaleX, (float)(dx * Math.Sin(r) + dy * Math.Cos(r)) / scaleY);
	}

	public Vector2 LocalToGlobal(Vector2 point)
	{
		for (FNode node = this; node != null; node = node.container) point = node.ToContainer(point);
		return point;
	}

	public Vector2 GlobalToLocal(Vector2 point)
	{
		if (container != null) point = container.GlobalToLocal(point);
		return FromContainer(point);
	}
}

public class FContainer : FNode
{
	private List<FNode> _childNodes = new List<FNode>();

	public void AddChild(FNode node)
	{
		if (node.container != null) node.container.RemoveChild(node);
		_childNodes.Add(node);
		node.container = this;
		if (_isOnStage) node.HandleAddedToStage();
	}

	public void RemoveChild(FNode node)
	{
		if (node.container != this) return;
		_childNodes.Remove(node);
		node.container = null;
		if (_isOnStage) node.HandleRemovedFromStage();
	}

	public int GetChildCount() { return _childNodes.Count; }
	public FNode GetChildAt(int index) { return _childNodes[index]; }

	public override void HandleAddedToStage()
	{
		base.HandleAddedToStage();
		foreach (FNode child in _childNodes.ToArray()) child.HandleAddedToStage();
	}

	public override void HandleRemovedFromStage()
	{
		base.HandleRemovedFromStage();
		foreach (FNode child in _childNodes.ToArray()) child.HandleRemovedFromStage();
	}
}

public class FStage : FContainer
{
	public FStage() { _isOnStage = true; }
}

public class FAtlasElement
{
	public string name;
	public float width;
	public float height;
}

/// <summary>A placeholder font: every character has one advance and one line height, its element's size.</summary>
public class FFont
{
	public float advance;
	public float lineHeight;
}

public class FAtlasManager
{
	private Dictionary<string, FAtlasElement> _elements = new Dictionary<string, FAtlasElement>();
	private Dictionary<string, FFont> _fonts = new Dictionary<string, FFont>();

	/// <summary>Reads Resources/atlasPath.txt: one element a line, "name width height".</summary>
	public void LoadAtlas(string atlasPath)
	{
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", atlasPath + ".txt")))
		{
			string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length != 3) continue;
			FAtlasElement element = new FAtlasElement();
			element.name = parts[0];
			element.width = float.Parse(parts[1]);
			element.height = float.Parse(parts[2]);
			_elements[element.name] = element;
		}
	}

	/// <summary>The placeholder art has no font data, so configPath is not read.</summary>
	public void LoadFont(string name, string elementName, string configPath)
	{
		FAtlasElement element = GetElementWithName(elementName);
		FFont font = new FFont();
		font.advance = element.width;
		font.lineHeight = element.height;
		_fonts[name] = font;
	}

	public FAtlasElement GetElementWithName(string elementName)
	{
		FAtlasElement element;
		if (!_elements.TryGetValue(elementName, out element)) throw new FutileException("Couldn't find element named '" + elementName + "'");
		return element;
	}

	public FFont GetFontWithName(string fontName)
	{
		FFont font;
		if (!_fonts.TryGetValue(fontName, out font)) throw new FutileException("Couldn't find font named '" + fontName + "'");
		return font;
	}
}

public class FSprite : FNode
{
	public FAtlasElement element;
	public float anchorX = 0.5f;
	public float anchorY = 0.5f;
	public Color color = Color.white;

	public FSprite(string elementName)
	{
		element = Futile.atlasManager.GetElementWithName(elementName);
	}

	public Rect textureRect
	{
		get { return new Rect(-anchorX * element.width, -anchorY * element.height, element.width, element.height); }
	}

	public float width { get { return element.width * scaleX; } }
	public float height { get { return element.height * scaleY; } }
}

public class FLabel : FNode
{
	private FFont _font;
	private Rect _textRect;
	public string text;
	public float anchorX = 0.5f;
	public float anchorY = 0.5f;
	public Color color = Color.white;

	public FLabel(string fontName, string text)
	{
		_font = Futile.atlasManager.GetFontWithName(fontName);
		this.text = text;
		CreateTextQuads();
	}

	/// <summary>Measures the text: its widest line by its number of lines, unscaled.</summary>
	public void CreateTextQuads()
	{
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string line in lines) longest = Math.Max(longest, line.Length);
		float width = longest * _font.advance;
		float height = lines.Length * _font.lineHeight;
		_textRect = new Rect(-anchorX * width, -anchorY * height, width, height);
	}

	public Rect textRect { get { return _textRect; } }
}

public class FTouch
{
	public Vector2 position;
}

public interface FSingleTouchableInterface
{
	bool HandleSingleTouchBegan(FTouch touch);
	void HandleSingleTouchMoved(FTouch touch);
	void HandleSingleTouchEnded(FTouch touch);
	void HandleSingleTouchCanceled(FTouch touch);
}

/// <summary>Claims a touch that begins inside its sprite and signals when the touch ends inside it.</summary>
public class FButton : FContainer, FSingleTouchableInterface
{
	private FSprite _sprite;
	public object data;
	public event Action<FButton> SignalRelease;

	/// <summary>
	/// This takes only an up image and never swaps it on a press. Futile's FButton shows a down
	/// image while it is pressed.
	/// </summary>
	public FButton(string upElementName)
	{
		_sprite = new FSprite(upElementName);
		AddChild(_sprite);
	}

	public FSprite sprite { get { return _sprite; } }

	public float anchorX
	{
		get { return _sprite.anchorX; }
		set { _sprite.anchorX = value; }
	}

	public override void HandleAddedToStage()
	{
		base.HandleAddedToStage();
		Futile.touchManager.AddSingleTouchTarget(this);
	}

	public override void HandleRemovedFromStage()
	{
		base.HandleRemovedFromStage();
		Futile.touchManager.RemoveSingleTouchTarget(this);
	}

	private bool IsInside(FTouch touch)
	{
		return _sprite.textureRect.Contains(_sprite.GlobalToLocal(touch.position));
	}

	public bool HandleSingleTouchBegan(FTouch touch) { return IsInside(touch); }
	public void HandleSingleTouchMoved(FTouch touch) {}

	public void HandleSingleTouchEnded(FTouch touch)
	{
		if (IsInside(touch) && SignalRelease != null) SignalRelease(this);
	}

	public void HandleSingleTouchCanceled(FTouch touch) {}
}

/// <summary>
/// Turns the mouse into one touch in stage coordinates each frame. Began goes to the visible
/// single-touch targets on the stage, front-most first; the one that claims it gets the rest.
/// </summary>
public class FTouchManager
{
	private List<FSingleTouchableInterface> _targets = new List<FSingleTouchableInterface>();
	private FSingleTouchableInterface _owner;
	private Vector2 _lastPosition;

	public void AddSingleTouchTarget(FSingleTouchableInterface target)
	{
		if (!_targets.Contains(target)) _targets.Add(target);
	}

	public void RemoveSingleTouchTarget(FSingleTouchableInterface target)
	{
		_targets.Remove(target);
		if (_owner == target) _owner = null;
	}

	internal static List<FNode> VisibleNodes()
	{
		List<FNode> nodes = new List<FNode>();
		AddVisible(Futile.stage, nodes);
		return nodes;
	}

	private static void AddVisible(FNode node, List<FNode> nodes)
	{
		if (!node.isVisible) return;
		nodes.Add(node);
		FContainer container = node as FContainer;
		if (container == null) return;
		for (int i = 0; i < container.GetChildCount(); i++) AddVisible(container.GetChildAt(i), nodes);
	}

	internal void Update()
	{
		FTouch touch = new FTouch();
		touch.position = new Vector2(Input.mousePosition.x - Futile.screen.halfWidth, Input.mousePosition.y - Futile.screen.halfHeight);
		if (Input.GetMouseButtonDown(0))
		{
			_owner = null;
			List<FNode> nodes = VisibleNodes();
			for (int i = nodes.Count - 1; i >= 0 && _owner == null; i--)
			{
				FSingleTouchableInterface target = nodes[i] as FSingleTouchableInterface;
				if (target != null && _targets.Contains(target) && target.HandleSingleTouchBegan(touch)) _owner = target;
			}
		}
		else if (_owner != null && Input.GetMouseButtonUp(0))
		{
			FSingleTouchableInterface owner = _owner;
			_owner = null;
			owner.HandleSingleTouchEnded(touch);
		}
		else if (_owner != null && Input.GetMouseButton(0) && (touch.position.x != _lastPosition.x || touch.position.y != _lastPosition.y))
		{
			_owner.HandleSingleTouchMoved(touch);
		}
		_lastPosition = touch.position;
	}
}

public static class FSoundManager
{
	public static void PlaySound(string resourceName) { Console.WriteLine("[sound] " + resourceName); }
	public static void PlayMusic(string resourceName) { Console.WriteLine("[music] " + resourceName); }
	public static void StopMusic() { Console.WriteLine("[music] stop"); }
}
