/*
 * Overlay panel offering other games. Its image is split into three horizontal bands, and a touch
 * released inside a band opens that game's store page. The close button asks the owning menu page
 * to close the panel. Touch input is registered only while the panel is on the stage.
 */
using UnityEngine;

public class SBMoreGames : FContainer, FSingleTouchableInterface
{
    private FSprite _bg;
    private SBMenuPage _gameMenu;

    public SBMoreGames(SBMenuPage gameMenu)
    {
        _gameMenu = gameMenu;
        _bg = new FSprite("moregames.png");
        AddChild(_bg);

        FButton closeBtn = new FButton("closebutton.png");
        closeBtn.x = _bg.width / 2f - closeBtn.sprite.width / 2f;
        closeBtn.y = _bg.height / 2f - closeBtn.sprite.width / 2f ;
        closeBtn.SignalRelease += closeButton;
        AddChild(closeBtn);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    private void closeButton(FButton btn)
    {
        _gameMenu.closeGamesMenu();
    }

	override public void HandleAddedToStage ()
	{
		base.HandleAddedToStage();
		Futile.touchManager.AddSingleTouchTarget(this);
	}
	
	override public void HandleRemovedFromStage ()
	{
		base.HandleRemovedFromStage();
		Futile.touchManager.RemoveSingleTouchTarget(this);
	}

	public bool HandleSingleTouchBegan(FTouch touch)
	{
		// Returning true claims every touch that begins, so this panel receives its end event.
		return true;
	}
		
	public void HandleSingleTouchMoved(FTouch touch)
	{
		
	}
		
	public void HandleSingleTouchEnded(FTouch touch)
	{
		// top is the panel's bottom edge and mark a third of its height. For height 600 the bands
		// are -300..-100, -100..100 and 100..300; a y exactly on a boundary opens nothing.
		float top = -(_bg.height / 2f);
		float mark = _bg.height / 3f;

        if(touch.position.y > top && touch.position.y < top + mark)
        {
            Application.OpenURL("market://details?id=com.mobage.ww.a987.PocketPlanes_Android");
        }
        else if(touch.position.y > top + mark && touch.position.y < top + mark*2)
        {
            Application.OpenURL("market://details?id=com.mobage.ww.a435.pocketfrogs_android");
        }
        else if(touch.position.y > top + mark*2 && touch.position.y < top + mark*3)
        {
            Application.OpenURL("market://details?id=com.mobage.ww.a560.tinytower_android");
        }

	}

	public void HandleSingleTouchCanceled(FTouch touch)
	{
		
	}
}
