using System.Collections.Generic;

/// <summary>
/// The dialog layer, above the pages: shows one dialog at a time, in the order they were added.
/// While one is up, it takes the touches that miss the dialog's buttons.
/// </summary>
public class SBDialogQueue : FContainer, FSingleTouchableInterface {
	private List<SBDialog> _dialogs = new List<SBDialog>();

	public void addDialog(SBDialog dlg) {
		_dialogs.Add(dlg);
		if(_dialogs.Count == 1) {
			AddChild(dlg);
		}
	}

	public void closeDialog(SBDialog dlg) {
		RemoveChild(dlg);
		_dialogs.Remove(dlg);
		if(_dialogs.Count > 0) {
			AddChild(_dialogs[0]);
		}
	}

	public override void HandleAddedToStage() {
		base.HandleAddedToStage();
		Futile.touchManager.AddSingleTouchTarget(this);
	}

	public override void HandleRemovedFromStage() {
		base.HandleRemovedFromStage();
		Futile.touchManager.RemoveSingleTouchTarget(this);
	}

	public bool HandleSingleTouchBegan(FTouch touch) {
		return _dialogs.Count > 0;
	}

	public void HandleSingleTouchMoved(FTouch touch) {}
	public void HandleSingleTouchEnded(FTouch touch) {}
	public void HandleSingleTouchCanceled(FTouch touch) {}
}
