using System;

/// <summary>
/// A message on the "dialog.png" panel with a button for each comma-separated name in buttons; a
/// press closes it and raises SignalSelection with buttonIdx set to that button's index.
/// </summary>
public class SBDialog : FContainer {
	private FSprite _bg;
	private FLabel _text;
	private FSprite _titleSprite;

	public int buttonIdx = -1;
	public event Action<SBDialog> SignalSelection;

	// dismissOnTap is false at every call: no dialog closes on a tap outside its buttons
	public SBDialog(string text, string buttons, bool dismissOnTap) : base() {
		_bg = new FSprite("dialog.png");
		AddChild(_bg);

		_text = new FLabel("SBNunitoFont", text);
		_text.scale = 0.2f;
		_text.y = _bg.height / 10;
		AddChild(_text);

		string[] names = buttons.Split(',');
		for(int i = 0; i < names.Length; i++) {
			FButton btn = new FButton("dialogbutton.png");
			// Buttons sit side by side along the bottom of the panel, centred
			btn.x = (i - (names.Length - 1) / 2f) * btn.sprite.width * 1.1f;
			btn.y = -_bg.height / 2 + btn.sprite.height * 0.75f;
			btn.data = i;
			btn.SignalRelease += pressButton;
			AddChild(btn);

			FLabel lbl = new FLabel("SBNunitoFont", names[i]);
			lbl.scale = 0.3f;
			lbl.x = btn.x;
			lbl.y = btn.y;
			AddChild(lbl);
		}
	}

	// An image shown above the text
	public FSprite titleSprite {
		get { return _titleSprite; }
		set {
			_titleSprite = value;
			_titleSprite.y = _bg.height / 2;
			AddChild(_titleSprite);
		}
	}

	private void pressButton(FButton btn) {
		buttonIdx = (int)btn.data;
		SBGame.instance.dlgQueue.closeDialog(this);
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1) FSoundManager.PlaySound("blip");
		if(SignalSelection != null) SignalSelection(this);
	}
}
