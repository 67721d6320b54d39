/*
 * Shows the current player's name above ten achievement buttons, each drawn with its own image
 * when that achievement is set and a locked image otherwise. Every button carries its
 * SBAchievementType in data, so one handler, btnPress, can queue a dialog with the pressed
 * achievement's name and description. The back button and goBack both return to the stats page.
 */
using UnityEngine;

public class SBAwardPage : SBPage
{
	public SBAwardPage()
	{
        FSprite bg = new FSprite("bg_2.jpg");
        bg.anchorY = 1;
        bg.y = Futile.screen.halfHeight;
        
		// Only the width is stretched to the screen; the height stays the texture's, hanging from
		// the top edge.
		bg.scaleX = Futile.screen.width / bg.textureRect.width;
        
		AddChild(bg);
        
        FLabel nameLbl = new FLabel("SBNunitoFont",SBGame.instance.playerInfo.currentPlayer.name);
        nameLbl.scale = 0.75f;
        nameLbl.y = Futile.screen.halfHeight - nameLbl.textRect.height;
        AddChild(nameLbl);
        
        // Baseline of the first row, a tenth of the background height below the name; each later
        // row lowers it.
        float achLayerVert =  nameLbl.y - bg.height/10;
        
        FButton achn1 = new FButton(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Lunar_Lander) ? "lunarlander.png" : "flair_locked.png");
        // The first row's side buttons sit half a sprite height above the middle one and 1.2
        // widths out, forming an upward arc.
        achn1.y = achLayerVert + achn1.sprite.height/2;
        achn1.x = -achn1.sprite.width*1.2f;
        achn1.data = SBAchievementType.Lunar_Lander;
        achn1.SignalRelease += btnPress;
        
        AddChild(achn1);
        
        FButton achn2 = new FButton(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Speed_Stacker) ? "speedstacker.png" : "flair_locked.png");
        achn2.y = achLayerVert;
        achn2.data = SBAchievementType.Speed_Stacker;
        achn2.SignalRelease += btnPress;
        
        AddChild(achn2);
        
        FButton achn3 = new FButton(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Overtime) ? "overtime.png" : "flair_locked.png");
        achn3.y = achLayerVert + achn3.sprite.height/2;
        achn3.x = achn3.sprite.width*1.2f;
        achn3.data = SBAchievementType.Overtime;
        achn3.SignalRelease += btnPress;
        
        
        AddChild(achn3);
        
        // Rows step down by 0.5, 0.75 and 1 sprite heights. With 100-pixel sprites and start V:
        // row one sides at V+50 and middle V; row two at V-50; row three middle V-125 and sides
        // near V-158; row four from V-225.
        achLayerVert -= achn2.sprite.height*0.5f;
        
        FButton achn4 = new FButton(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Moneybags) ? "moneybags.png" : "flair_locked.png");
        achn4.y = achLayerVert;
        achn4.x = -achn4.sprite.width;
        achn4.data = SBAchievementType.Moneybags;
        achn4.SignalRelease += btnPress;
        
        AddChild(achn4);
        
        FButton achn5 = new FButton(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Employee_of_the_Month) ? "employeeofthemonth.png" : "flair_locked.png");
        achn5.y = achLayerVert;
        achn5.x = achn5.sprite.width;
        achn5.data = SBAchievementType.Employee_of_the_Month;
        achn5.SignalRelease += btnPress;
        
        AddChild(achn5);
        
        achLayerVert -= achn5.sprite.height*0.75f;
        
        FButton achn6 = new FButton(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Gold_Burger) ? "goldburger.png" : "flair_locked.png");
        // Third-row sides drop a third of a height below the middle, the reverse of the first
        // row's arc.
        achn6.y = achLayerVert - achn6.sprite.height/3;
        achn6.x = -achn6.sprite.width*1.2f;
        achn6.data = SBAchievementType.Gold_Burger;
        achn6.SignalRelease += btnPress;
        
        AddChild(achn6);
        
        FButton achn7 = new FButton(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Year_of_the_Burger) ? "yearoftheburger.png" : "flair_locked.png");
        achn7.y = achLayerVert ;
        achn7.data = SBAchievementType.Year_of_the_Burger;
        achn7.SignalRelease += btnPress;
        
        AddChild(achn7);
        
        FButton achn8 = new FButton(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Burger_Zen) ? "burgerzen.png" : "flair_locked.png");
        achn8.y = achLayerVert - achn8.sprite.height/3;
        achn8.x = achn8.sprite.width*1.2f;
        achn8.data = SBAchievementType.Burger_Zen;
        achn8.SignalRelease += btnPress;
        
        AddChild(achn8);
        
        achLayerVert -= achn8.sprite.height*1;
        
        FButton achn9 = new FButton(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Customer_Satisfaction) ? "customersatisfaction.png" : "flair_locked.png");
        achn9.y = achLayerVert - achn9.sprite.height/3;
        achn9.x = -achn9.sprite.width*1;
        achn9.data = SBAchievementType.Customer_Satisfaction;
        achn9.SignalRelease += btnPress;
        
        AddChild(achn9);
        
        FButton achn10 = new FButton(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Top_Dog) ? "topdog.png" : "flair_locked.png");
        achn10.y = achLayerVert;
        achn10.data = SBAchievementType.Top_Dog;
        achn10.SignalRelease += btnPress;
        
        AddChild(achn10);

        FButton backButton = new FButton("BackButton.png");
        // One sprite height above the screen's bottom edge, horizontally centred.
        float buttonY = -Futile.screen.halfHeight + backButton.sprite.height;
        backButton.y = buttonY;
        
        backButton.SignalRelease += viewMenu;
        AddChild(backButton);
	}

    // Called when the back button is pressed
    private void viewMenu(FButton btn)
    {
        // Play blip sound
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled==1)
			FSoundManager.PlaySound("blip");

        SBGame.instance.GoToPage(SBPageType.StatsPage, true, 0.5f);
    }
    
    private void btnPress(FButton btn)
    {
        // The cast relies on every achievement button having its type stored in data when built.
        SBAchievementType t = (SBAchievementType)btn.data;
        
        SBDialog pressDlg = new SBDialog(SBAchievements.achievementName(t) + "\n\n\n" + SBAchievements.achievementDesc(t),"OK",false);
        
        SBGame.instance.dlgQueue.addDialog(pressDlg);
        
    }

    // Go to the stats page
    override public void goBack()
    {
        // Play blip sound
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled==1)
			FSoundManager.PlaySound("blip");

        // Same sound and transition as viewMenu, so the back button and the page's back action
        // match.
        SBGame.instance.GoToPage(SBPageType.StatsPage, true, 0.5f);
	}
}
