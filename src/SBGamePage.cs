/*
 * Runs the burger-stacking play screen. The constructor picks the order and lays out backgrounds,
 * the order sheet and the bottom HUD. A tap on the order calls startBurger, which builds the bun,
 * emitter and burger HUD, then gameStart, whose tween sets _isAnimating. Update then steers the
 * burger, drops replayed ingredients, applies hits and misses, and scrolls the scene until a top
 * bun lands and burgerFinished shows a tally or a failure. Taps on those screens queue the next
 * order. Progress saved to PlayerPrefs "gameProgress" is replayed by Start, and pause, goBack and
 * GameClosing decide when it is written.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SBGamePage : SBPage, FSingleTouchableInterface {

	private FContainer _bgContain;
	private FSprite _bg1;
	private FSprite _bg2;
	
	private SBBurger _burger;
	
	/// <summary>
	/// Order number of the current burger, never below 1. It picks Sky_Burger on multiples of 5 and
	/// is saved back as the player's orderNumber.
	/// </summary>
	private int _multiplier = 1;
	
	private SBBurgerInfo _burgerInfo;
	private FContainer _burgerContain;
	private FContainer _cityContain;
	private FSprite _cityBG;
	
	/// <summary>
	/// Smoothed tilt reading that Update moves a tenth of the way toward the device's reading each
	/// frame.
	/// </summary>
	private float _accelTarget;
	/// <summary>
	/// Pixels the keyboard target moves per frame while a horizontal key is held.
	/// </summary>
	private float _moveSpeed = 10.0f;
	
	private SBHudBottom _hudBottom;
	private SBBurgerHud _burgerHud;
	private FSprite _hudTopBg;
	
	private SBIngredientEmitter _ingredientEmitter;
	private SBBurgerOrder _burgerOrder;
	private SBBurgerDone _burgerDone;
	private FSprite _burgerFail;

	/// <summary>
	/// Keyboard-driven target x, kept from frame to frame on desktop.
	/// </summary>
	private float _keyX;

	/// <summary>
	/// True while a saved order is being replayed from _replayStr. Replay turns off play-time
	/// counting, vibration and the emitter's own drops.
	/// </summary>
	private bool _replaying;
	private List<string> _replayStr;
	/// <summary>
	/// Wall-clock time of the last replayed drop, used to space drops more than 0.2 s apart.
	/// </summary>
	private DateTime _lastReplayDrop;
	
	private bool _isAnimating;
	private DateTime _lastAnimate;
	/// <summary>
	/// Seconds of live play for this order, excluding replay and paused time. It is written into
	/// the save string and added to the player's total.
	/// </summary>
	private double _playTime;
	
	/// <summary>
	/// Rank at construction, compared in startBurger to tell whether the city picture must be
	/// rebuilt.
	/// </summary>
	private int _currentRank;
	
	public SBGamePage()
	{
		// The multiplier must be set before newBurgerInfo, which reads it.
		_multiplier = SBGame.instance.playerInfo.currentPlayer.orderNumber;
		if(_multiplier < 1)
		{
			_multiplier = 1;
		}
		if(SBGame.instance.playerInfo.currentPlayer.touchEnabled == 1)
		{
			_touchInput = true;
		}
		
		newBurgerInfo();
		
		// Containers are added back to front, so backgrounds draw under the city, which draws
		// under the burger and HUDs.
		_bgContain = new FContainer();
		this.AddChild(_bgContain);
		
		_bg1 = new FSprite("bg_1.jpg");
		_bg1.anchorX = 0.0f;
		_bg1.anchorY = 0.0f;
		_bg1.x = -Futile.screen.halfWidth;
		_bg1.y = -Futile.screen.halfHeight;
		_bgContain.AddChild(_bg1);
		
		_cityContain = new FContainer();
		this.AddChild(_cityContain);
		_currentRank = SBGame.instance.playerInfo.currentPlayer.rank;
		_cityBG = new FSprite("city1_"+SBGame.instance.playerInfo.currentPlayer.rank+".jpg");
		_cityBG.anchorX = 0.0f;
		_cityBG.anchorY = 0.0f;
		// Anchored bottom-left and shifted so its right edge meets the screen's right edge.
		_cityBG.x = Futile.screen.halfWidth-_cityBG.textureRect.width;
		_cityBG.y = -Futile.screen.halfHeight;
		_cityContain.AddChild(_cityBG);

		_burgerContain = new FContainer();
		this.AddChild(_burgerContain);
				
		_burgerOrder = new SBBurgerOrder(_burgerInfo,_multiplier,this);
		// Parked to the right of the screen, and Start tweens it to x 0.
		_burgerOrder.x = Futile.screen.halfWidth+_burgerOrder.bgWidth/2;
		this.AddChild(_burgerOrder);	
		
		_hudBottom = new SBHudBottom(this);
		// Parked below the bottom edge until gameStart slides it up.
		_hudBottom.y = -Futile.screen.halfHeight-_hudBottom.bgHeight/2;
		this.AddChild(_hudBottom);
	}
	/// <summary>
	/// Replaces _burgerInfo for the current multiplier. For example, multipliers 5 and 10 give
	/// Sky_Burger, while 7 gives a random type.
	/// </summary>
	private void newBurgerInfo()
	{
		if(_multiplier % 5 == 0)
		{
			Debug.Log(_multiplier);
			_burgerInfo = new SBBurgerInfo(SBBurgerType.Sky_Burger,_multiplier);
		}
		else
		{
			System.Random rand = new System.Random();
			Array burgers = Enum.GetValues(typeof(SBBurgerType));
			// rand.Next(1, Length) never returns 0, so the first value GetValues returns is never
			// chosen at random.
			SBBurgerType bType = (SBBurgerType)burgers.GetValue(rand.Next(1,burgers.Length));
			_burgerInfo = new SBBurgerInfo(bType,_multiplier);
		}
	}
	/// <summary>
	/// Prepares the scene for a new order after the order sheet is tapped. It must run before
	/// gameStart, whose tween starts Update that reads these objects.
	/// </summary>
	private void startBurger()
	{
		// Create new burgers
		if(_bg1 == null){
			_bg1 = new FSprite("bg_1.jpg");
			_bg1.anchorX = 0.0f;
			_bg1.anchorY = 0.0f;
			_bg1.scaleX = Futile.screen.width/_bg1.textureRect.width;
			_bg1.x = -Futile.screen.halfWidth;
			_bg1.y = -Futile.screen.halfHeight;
			_bgContain.AddChild(_bg1);
		}
		_bg1.y = -Futile.screen.halfHeight;
		// A rank change since the last build means a different city picture, so the old one is
		// dropped and rebuilt below.
		if(_cityBG != null && _currentRank != SBGame.instance.playerInfo.currentPlayer.rank)
		{
			_cityContain.RemoveChild(_cityBG);
			_cityBG = null;
		}
		// Set up City building background
		if(_cityBG == null){
			_cityBG = new FSprite("city1_"+SBGame.instance.playerInfo.currentPlayer.rank+".jpg");
			_cityBG.anchorX = 0.0f;
			_cityBG.anchorY = 0.0f;
			_cityBG.x = Futile.screen.halfWidth-_cityBG.textureRect.width;
			_cityBG.scaleX = _bg1.scaleX;
			_cityBG.x = Futile.screen.halfWidth-_cityBG.textureRect.width*_cityBG.scaleX;
			_cityContain.AddChild(_cityBG);
		}
		// The upper background from the last order is discarded so scrolling starts from _bg1
		// again.
		if(_bg2 != null)
		{
			_bgContain.RemoveChild(_bg2);
			_bg2 = null;
		}
		_cityBG.y = -Futile.screen.halfHeight;
		SBIngredient bottomIng = new SBIngredient(SBIngredientType.BottomBun);
		bottomIng.attachImg();
		// Lifts the bottom bun from the screen centre down to just above the bottom HUD.
		bottomIng.imgY -= (Futile.screen.halfHeight-_hudBottom.bgHeight-(bottomIng.imgHeight/2.3f)); 
		_burger = new SBBurger(bottomIng);
		_burgerContain.AddChild(_burger);

		_ingredientEmitter = new SBIngredientEmitter(_burgerInfo);
		_burgerContain.AddChild(_ingredientEmitter);	
		// Sky burgers always use 10, others the saved order number.
		_ingredientEmitter.updateMultiplier(_burgerInfo.isSkyBurger ? 10 : SBGame.instance.playerInfo.currentPlayer.orderNumber);

		_burgerHud = new SBBurgerHud(_burgerInfo);
		// Starts above the top edge, and gameStart slides it down.
		_burgerHud.y = Futile.screen.halfHeight+_burgerHud.bgHeight;
		this.AddChild(_burgerHud);
	}
	
	/// <summary>
	/// Stretches both backgrounds and the bottom HUD to the screen width. It reads _bg1 and
	/// _cityBG, so both must exist when it runs, as they do after the constructor.
	/// </summary>
	protected void HandleResize(bool wasOrientationChange) 
	{
		_bg1.scaleX = Futile.screen.width/_bg1.textureRect.width;
		_bg1.x = -Futile.screen.halfWidth;
		_cityBG.scaleX = _bg1.scaleX;
		_cityBG.x = Futile.screen.halfWidth-_cityBG.textureRect.width*_cityBG.scaleX;
		_hudBottom.bgScaleX = _bg1.scaleX;
	}

	/// <summary>
	/// Per-frame game step, doing nothing unless _isAnimating is set. It reads input, feeds replay
	/// drops, scores hits and glances, scrolls the scene and then animates the emitter and burger.
	/// </summary>
	public override void Update()
	{
		if(!_isAnimating)
		{
			return;
		}
		//update time
		TimeSpan totElapsed = DateTime.Now.Subtract(_lastAnimate);
		// Resetting the stamp each frame keeps the elapsed time to one frame. Resuming code also
		// resets it so paused time is not counted.
		_lastAnimate = DateTime.Now;
		if(!_replaying)
		{
			_playTime += totElapsed.TotalSeconds;
		}
		float newTargetX = 0;
		// use a joypad/keyboard
		if(!_replaying && SystemInfo.deviceType == DeviceType.Desktop)
		{
			if(Input.GetAxis ("Horizontal") > 0.0f)
			{
			    // Bound checked before the step, so the target can pass the edge by up to one
			    // step. With halfWidth 512, a _keyX of 515 becomes 525.
			    if(_keyX < Futile.screen.halfWidth+5)
				{
					_keyX+= _moveSpeed;
				}
			}
			else if (Input.GetAxis ("Horizontal") < 0.0f)
			{
				if(_keyX > -Futile.screen.halfWidth-5)
				{
					_keyX-= _moveSpeed;
				}
			}
			
			newTargetX = _keyX;
		}
		// use accelerometer
		else if (!_replaying)
		{	
						
			// Exponential smoothing: from 0 with a reading of 0.5, the target becomes 0.05, then
			// 0.095.
			_accelTarget += (-Input.acceleration.y - _accelTarget)/10;
					
			// Maps the smoothed tilt to pixels plus a sensitivity boost. With a 0.05 tilt, width
			// 1024 and sensitivity 2, this gives 51.2 + 10 = 61.2, floored to 61.
			newTargetX = (float)Math.Floor(_accelTarget * Futile.screen.width + SBGame.instance.playerInfo.currentPlayer.sensitivity*_accelTarget*100);
		}
		if(_replaying && _replayStr.Count > 0)
		{
			// Empty entries, such as one after a trailing comma in the saved list, are skipped
			// without waiting.
			if(_replayStr[0] == String.Empty)
			{
				_replayStr.RemoveAt(0);
			}
			
			else
			{
				TimeSpan totRep = DateTime.Now.Subtract(_lastReplayDrop);
				if(totRep.TotalSeconds > 0.2)
				{
			
					// Each entry is the integer ingredient id handed to the emitter; a non-numeric
					// entry makes Int32.Parse throw.
					int ingredient = Int32.Parse(_replayStr[0]);
					_replayStr.RemoveAt(0);
					_ingredientEmitter.emitIngredientInt(ingredient);
					_lastReplayDrop = DateTime.Now;
				}
			}
		}
		if(_ingredientEmitter.missed > 0)
		{
			// Each missed ingredient lowers the tip once, and clearing the counter stops it being
			// charged again next frame.
			_burgerInfo.subTip(_ingredientEmitter.missed);
			_ingredientEmitter.missed = 0;
			_burgerHud.updateHud();
		}
		
		// Replay ends only when every saved drop is used and the screen is clear. The emitter then
		// goes back to its normal rate and own drops, the game pauses, and the save is deleted so
		// it is not replayed twice.
		if(_replaying && _replayStr.Count == 0 && _ingredientEmitter.ingredients.Count == 0)
		{
			_replayStr = null;
			_replaying = false;
			_ingredientEmitter.updateMultiplier(_burgerInfo.isSkyBurger ? 10 : SBGame.instance.playerInfo.currentPlayer.orderNumber);
			_ingredientEmitter.shouldEmit = true;
			pause();
	
			PlayerPrefs.DeleteKey("gameProgress");
		}
		//interactions
		// check to see if ingredients hit burger
			
		for(int i = 0; i < _ingredientEmitter.ingredients.Count; i++)
		{
			SBIngredient ing = _ingredientEmitter.ingredients[i];			
			if(ing.collidable)
			{
				// A hit stacks the ingredient. A glance, tested only when there is no hit, knocks
				// it away instead.
				if(_burger.hitIngredient(ing))
				{
					_burger.addIngredient(ing,_ingredientEmitter);
					
					// if this is the top of the burger we're done
					if(ing.type == SBIngredientType.TopBun)
					{
						if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1)
						{
							FSoundManager.PlaySound("hit_pos");
						}
						// The top bun ends the order whether or not every required ingredient is
						// on.
						burgerFinished();
					}
					// it's not the top bun, so let's see if it's needed!
					else
					{
						// True means this ingredient was wanted by the order; false means it was
						// not.
						if(_burgerInfo.addIngredient(ing.type,_replaying))
						{
							// add an indicator on the hud
							_burgerHud.addIngredient(ing.type);
							// update the tip display
							_burgerHud.updateHud();
							// "checkoff" sound
							// check to see if the burger is done w/ the last ingredient
							if(!_burgerInfo.isSkyBurger && _burgerInfo.isComplete())
							{
								if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1)
								{
									FSoundManager.PlaySound("checkofflast");
								}
							}
							// check to see if we're reached the limit for this particular ingredient
							else if(!_burgerInfo.needType(ing.type))
							{
								if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1)
								{
									FSoundManager.PlaySound("checkoff");
								}
							}
							// regular ol ingredient addition
							else
							{
								if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1)
								{
									FSoundManager.PlaySound("hit_pos");
								}
							}
						}
						else
						{
							
							_burgerHud.updateHud();
							// Vibration sits inside the sound check, so it happens only with sound
							// on and never during replay.
							if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1)
							{
								FSoundManager.PlaySound("hit_neg");
								// don't vibrate for a replay
								if(!_replaying)
								{
									Handheld.Vibrate();
								}
							}
						}
						// create a new ingredient to replace this one, this one dies
						_ingredientEmitter.ingPool[(int)ing.type-1].Add(ing.type);
						_ingredientEmitter.ingredients.RemoveAt(i);
						// Stepping back keeps the loop on the element that moved into slot i after
						// RemoveAt.
						i--;
						
					}
				}
				
				// check to see if the top of the burger was glanced
				else if(_burger.glanceIngredient(ing))
				{
					// No longer collidable, so it is not tested again while it falls.
					ing.collidable = false;
					// Spins away from the side it struck: left of the top ingredient gives -1,
					// right gives 1.
					ing.spin = ing.imgX < _burger.topIngredient.imgX ? -1 : 1;
					
					if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1)
					{
					    FSoundManager.PlaySound("whoa");
					}
				}
				
			}
		}
		
		
		// Once the stack's top rises above the screen centre, the stack and falling ingredients
		// scroll down 2 px per frame, or 4 px during replay.
		if(_burger.topIngredient.imgTopY >0)
		{
			float slide = _replaying ? 4 : 2;
					
			_ingredientEmitter.slideVirtically(-slide);
			
			_burger.slideVirtically(-slide);
			// do virtical motion of Background
			// kill the top image
			if(_cityBG != null)
			{
				// Backgrounds move at half the scroll speed and are removed once their top is 100
				// px below the bottom edge.
				if(_cityBG.y + _cityBG.height < -Futile.screen.halfHeight-100)
				{
					_cityContain.RemoveChild(_cityBG);
					_cityBG = null;
				}
				else
				{
					_cityBG.y -= slide/2;
				}
			}
			if(_bg1 != null)
			{
				if(_bg1.y + _bg1.height < -Futile.screen.halfHeight-100)
				{
					_bgContain.RemoveChild(_bg1);
					_bg1 = null;
				}
				else
				{
					_bg1.y -= slide/2;
				}
			}
			// do virtical motion of Background
			if(_bg2 != null)
			{
				if(_bg2.y + _bg2.height < -Futile.screen.halfHeight-100)
				{
					_bgContain.RemoveChild(_bg2);
					_bg2 = null;
				}
				else
				{
					_bg2.y -= slide/2;
				}
			}
			// Create new images for backgrounds as needed
			else if(_bg1 != null)
			{
				if(_bg1.y + _bg1.height < Futile.screen.halfHeight+100)
				{
					_bg2 = new FSprite("bg_2.jpg");
					_bg2.anchorX = 0.0f;
					_bg2.anchorY = 0.0f;
					_bg2.scaleX = Futile.screen.width/_bg2.textureRect.width;
					_bg2.x = -Futile.screen.halfWidth;
					_bg2.y = _bg1.y + _bg1.height-5;
					_bgContain.AddChild(_bg2);
				}
			}
		}
		
		
		
		// With touch control, HandleSingleTouchMoved sets the target instead.
		if(_touchInput == false)
        {
          _burger.targetX = newTargetX;
        }
		_ingredientEmitter.Animate();
		_burger.Animate();
	}

	/// <summary>
	/// Ends the order when the top bun lands, stopping Update and adding this order's whole seconds
	/// of play to the player total. A complete burger slides in the tally and hides the burger HUD;
	/// an incomplete one resets the order number to 1, saves, and shows the failure sign.
	/// </summary>
	private void burgerFinished()
	{
		_isAnimating = false;
		SBGame.instance.playerInfo.currentPlayer.playTime += (long)_playTime;
		
		// Show burger done, tally points and update avg tip, burgers, score
		if(_burgerInfo.isComplete())
		{
			SBGame.instance.playerInfo.currentPlayer.burgersServed += 1;
			SBGame.instance.playerInfo.currentPlayer.avgTip += _burgerInfo.tip;
			
			_burgerDone = new SBBurgerDone(_burgerInfo,_hudBottom);
			// Starts one screen width to the left, tweened to x 0, after which slideDone runs.
			_burgerDone.x = -Futile.screen.width;
			if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1)
			{
				FSoundManager.PlaySound("bell");
			}
			AddChild(_burgerDone);
			Go.to(_burgerDone, 0.5f, new TweenConfig()	
								.setDelay(0.0f)
								.floatProp("x", 0, false)
								.onComplete((c)=> { _burgerDone.slideDone();})
								);

			Go.to(_burgerHud, 1f,  new TweenConfig()       
								.setDelay(0.0f)
								.floatProp("y", Futile.screen.halfHeight+_burgerHud.bgHeight, false)
								);
		}
		// Game Over - Retry Dialog, reset orders, update avg tip, burgers
		else
		{
			_multiplier = 1;
			SBGame.instance.playerInfo.currentPlayer.orderNumber = 1;
			SBGame.instance.playerInfo.savePlayerInfo();
			_burgerFail = new FSprite("orderFail.png");
			// Appears at 1.5 times size and shrinks to normal in 0.15 s.
			_burgerFail.scale = 1.5f;
			AddChild(_burgerFail);
			if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1)
			{
				FSoundManager.PlaySound("Buzzer");
			}
			Go.to(_burgerFail, 0.15f, new TweenConfig()
								.setDelay(0.0f)
								.floatProp("scale", 1, false)
								);
		}
		
	}
	
	/// <summary>
	/// Slides both HUDs into view. Play starts only when the burger HUD tween completes, which also
	/// zeroes _playTime and stamps _lastAnimate so the first frame's elapsed time is short.
	/// </summary>
	private void gameStart()
	{
		// Slide Menus Around with Go
		Go.to(_hudBottom, 1f,  new TweenConfig()       
							.setDelay(0.0f)
							.floatProp("y", (-Futile.screen.halfHeight+(_hudBottom.bgHeight/2)), false)
							);
		Go.to(_burgerHud, 1f,  new TweenConfig()       
							.setDelay(0.0f)
							.floatProp("y", Futile.screen.halfHeight-_burgerHud.bgHeight, false)
							.onComplete((c)=> { _isAnimating = true;_playTime = 0;_lastAnimate = DateTime.Now;})
							);
	}
	protected void HandleUpdate()
	{
		
	}
	
	/// <summary>
	/// Starts music once across pages using the shared musicPlaying flag, sizes the scene, then
	/// either restores a saved order or shows the new order sheet.
	/// </summary>
	public override void Start()
	{		
		// Start a Quick song
		if(SBGame.instance.playerInfo.currentPlayer.musicEnabled == 1 && SBGame.instance.musicPlaying == false)
		{
			SBGame.instance.musicPlaying = true;
			FSoundManager.PlayMusic("French Rag");
		}
		HandleResize(true);
		// Check PlayerPrefs for saved game state and load it
		if(PlayerPrefs.GetString("gameProgress") != string.Empty)
		{
			String prog = PlayerPrefs.GetString("gameProgress");
			Debug.Log(prog);
			// Save format from saveGameState: player index, play time, burger type integer, tip
			// and a comma list of ingredient ids.
			String[] p_values = prog.Split('|');		
		
			int playerProg = Int32.Parse(p_values[0]);
			// if this isn't the player, for some reason just leave
			if(playerProg != SBGame.instance.playerInfo.currentPlayerInt)
			{
				SBGame.instance.GoToPage(SBPageType.UserPage,false,0.0f);
				return;
			}
			
			_playTime = float.Parse(p_values[1]);
			Array burgers = Enum.GetValues(typeof(SBBurgerType));
			Debug.Log(Int32.Parse(p_values[2]));
			Debug.Log((SBBurgerType)burgers.GetValue(Int32.Parse(p_values[2])));
			Debug.Log(burgers.Length);		
			// The third field is used as a position in the GetValues array.
			_burgerInfo = new SBBurgerInfo((SBBurgerType)burgers.GetValue(Int32.Parse(p_values[2])),_multiplier);
			_burgerInfo.tip = Int32.Parse(p_values[3]);
			
			String[] ings = p_values[4].Split(',');
			_replayStr = new List<string>();
			foreach(String v in ings)
			{
				_replayStr.Add(v);
			}
			
			SBIngredient bottomIng = new SBIngredient(SBIngredientType.BottomBun);
			bottomIng.attachImg();
			bottomIng.imgY -= (Futile.screen.halfHeight-_hudBottom.bgHeight-(bottomIng.imgHeight/2.3f)); 
			_burger = new SBBurger(bottomIng);
			_burgerContain.AddChild(_burger);

			_ingredientEmitter = new SBIngredientEmitter(_burgerInfo);
			// The emitter makes no drops of its own; Update feeds it the saved ids instead.
			_ingredientEmitter.shouldEmit = false;
			_burgerContain.AddChild(_ingredientEmitter);
			_ingredientEmitter.updateMultiplier(30);

			_burgerHud = new SBBurgerHud(_burgerInfo);
			_burgerHud.y = Futile.screen.halfHeight+_burgerHud.bgHeight;
			this.AddChild(_burgerHud);
			
			_replaying = true;
			_lastReplayDrop = DateTime.Now;

			// remove order display
			if(_burgerOrder != null)
			{
				this.RemoveChild(_burgerOrder);
				_burgerOrder = null;
			}
			// slide down from the order display, and fire up the ingredients after burger is slid onto the screen
		
			// Slide Menus Around with Go
			Go.to(_hudBottom, 1f,  new TweenConfig()       
								.setDelay(0.0f)
								.floatProp("y", (-Futile.screen.halfHeight+(_hudBottom.bgHeight/2)), false)
								);
			Go.to(_burgerHud, 1f,  new TweenConfig()       
								.setDelay(0.0f)
								.floatProp("y", Futile.screen.halfHeight-_burgerHud.bgHeight, false)
								.onComplete((c)=> { _isAnimating = true;_lastAnimate = DateTime.Now;})
								);
		}
		else
		{
			if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1)
			{
				FSoundManager.PlaySound("tear");
			}
			Go.to(_burgerOrder, 1f,  new TweenConfig()       
								.setDelay(0)
								.floatProp("x",0, false)
								);
			if(_burgerInfo.burgerType == SBBurgerType.Sky_Burger && SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1)
			{
				FSoundManager.PlaySound("cheer");
			}
		}
	}
	
	/// <summary>
	/// Registers for single touches while on stage; HandleRemovedFromStage undoes this so a removed
	/// page gets no touches.
	/// </summary>
	public override void HandleAddedToStage () {
		Debug.Log("Add to stage");
		Futile.touchManager.AddSingleTouchTarget(this);
		base.HandleAddedToStage();
	}
	
	public override void HandleRemovedFromStage () {
		Futile.touchManager.RemoveSingleTouchTarget(this);
		base.HandleRemovedFromStage();
	}
	
	
	private Vector2 _dragStart;
	
	private bool _isDragging;
	private bool _touchInput;
    private float _dragThreshold = 7.0f;
	
	private bool _isPaused;
	
	/// <summary>
	/// Returning true claims the touch so Moved and Ended come here. That happens for a fully shown
	/// order sheet, a finished tally, a failure sign, or live play, which also records where the
	/// drag began.
	/// </summary>
	public bool HandleSingleTouchBegan(FTouch touch) {
		
		Debug.Log("SingleTouchBegan");
		if(_burgerOrder != null && _burgerOrder.x == 0)
		{
			return true;
		}
		if(_burgerDone != null && _burgerDone.isTallyDone)
		{
			return true;
		}
		if(_burgerFail != null)
		{
			return true;
		}
		
		if(_isAnimating)
		{
			_dragStart = touch.position;
			return true;
		}
		
		return false;
	}
	
	
	public void HandleSingleTouchMoved(FTouch touch) {
		// Only vertical travel from the start counts, so steering begins once the finger has also
		// moved more than 7 px up or down.
		if(Math.Abs(_dragStart.y - touch.position.y) > _dragThreshold) 
        {
          _isDragging = true;
        }
		
		// Steering needs touch control and a drag begun in the bottom quarter. With halfHeight
		// 384, the start must be below y -192.
		if(_isAnimating && _touchInput && _dragStart.y < -(Futile.screen.halfHeight*0.5f) && _isDragging)
		{
			_burger.targetX = touch.position.x;
		}
	}
	
	
	/// <summary>
	/// A release advances whichever screen is showing: order sheet to play, tally to next order,
	/// failure to a fresh order. During play, a tap without a drag pauses.
	/// </summary>
	public void HandleSingleTouchEnded(FTouch touch) {   
	
		if(_burgerOrder != null && _burgerOrder.x == 0)
		{
			Go.to(_burgerOrder, 1f,  new TweenConfig()       
								.setDelay(0)
								.floatProp("x",Futile.screen.halfWidth+_burgerOrder.bgWidth/2, false)
								.onComplete((c)=> {this.RemoveChild(_burgerOrder); _burgerOrder = null;})
								);
			// startBurger must come before gameStart, which animates the HUD that startBurger
			// creates.
			startBurger();
			gameStart();
		}
		// The burger is gone once a tap has left the tally, which stays up until its slide-out ends.
		else if(_burgerDone != null && _burgerDone.isTallyDone && _burger != null)
		{
			ChartBoostAndroid.showInterstitial();
			if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1)
			{
				FSoundManager.PlaySound("tear");
			}
			
			_burgerContain.RemoveChild(_burger);
			_burger = null;
			
			_burgerContain.RemoveChild(_ingredientEmitter);
			_ingredientEmitter = null;
			
			this.RemoveChild(_burgerHud);
			_burgerHud = null;
			
			//Remove Burger Info and create new one for the NEW BURGER!
			_burgerInfo = null;
			// The next order number is stored at once, so it survives quitting before play.
			_multiplier++;
			SBGame.instance.playerInfo.currentPlayer.orderNumber = _multiplier;
			SBGame.instance.playerInfo.savePlayerInfo();
			newBurgerInfo();
			_burgerOrder = new SBBurgerOrder(_burgerInfo,_multiplier,this);
			_burgerOrder.x = Futile.screen.halfWidth+_burgerOrder.bgWidth/2;
			this.AddChild(_burgerOrder);	
			if(_burgerInfo.burgerType == SBBurgerType.Sky_Burger && SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1)
			{
				FSoundManager.PlaySound("cheer");
			}
			// Slide menus around, update menus, remove burger done and animate the new burger order screen
			Go.to(_hudBottom, 1f,  new TweenConfig()       
								.setDelay(0.0f)
								.floatProp("y", (-Futile.screen.halfHeight-_hudBottom.bgHeight/2), false)
								);
			Go.to(_burgerOrder, 1f,  new TweenConfig()       
								.setDelay(0)
								.floatProp("x",0, false)
								);
			Go.to(_burgerDone, 1f,  new TweenConfig()       
								.setDelay(0)
								.floatProp("x", -Futile.screen.width, false)
								.onComplete((c)=> {this.RemoveChild(_burgerDone); _burgerDone= null;})
								);
		}
		else if(_burgerFail != null)
		{
			ChartBoostAndroid.showInterstitial();
			if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1)
			{
				FSoundManager.PlaySound("tear");
			}
			_burgerContain.RemoveChild(_burger);
			_burger = null;
			_burgerContain.RemoveChild(_ingredientEmitter);
			_ingredientEmitter = null;
			// remove burger hud, remove hudbottom, use info to set image on burger... reset
			Go.to(_hudBottom, 1f,  new TweenConfig()       
								.setDelay(0.0f)
								.floatProp("y", (-Futile.screen.halfHeight-_hudBottom.bgHeight/2), false)
								);				
			// Same tween as the one above on _hudBottom.
			Go.to(_hudBottom, 1f,  new TweenConfig()       
								.setDelay(0.0f)
								.floatProp("y", (-Futile.screen.halfHeight-_hudBottom.bgHeight/2), false)
								);
			Go.to(_burgerHud, 1f,  new TweenConfig()       
								.setDelay(0.0f)
								.floatProp("y", (Futile.screen.halfHeight+_burgerHud.bgHeight), false)
								.onComplete((c) => { this.RemoveChild(_burgerHud); _burgerHud = null;})
								);			
			// _multiplier is already 1 from burgerFinished, so this order restarts the count.
			_burgerInfo = null;
			newBurgerInfo();
			_burgerOrder = new SBBurgerOrder(_burgerInfo,_multiplier,this);
			_burgerOrder.x = Futile.screen.halfWidth+_burgerOrder.bgWidth/2;
			this.AddChild(_burgerOrder);	
			if(_burgerInfo.burgerType == SBBurgerType.Sky_Burger && SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1)
			{
				FSoundManager.PlaySound("cheer");
			}
			Go.to(_burgerOrder, 1f,  new TweenConfig()       
								.setDelay(0)
								.floatProp("x",0, false)
								);
			this.RemoveChild(_burgerFail);
			_burgerFail = null;
		}
		
		else if (!_isDragging && _isAnimating)
		{
			pause();
		}
		// Cleared after every release so the next touch starts as a tap.
		_isDragging = false;
	}
	
	public void HandleSingleTouchCanceled (FTouch touch) {
		_isDragging = false;
	}

	/// <summary>
	/// Each achievement is granted only once, guarded by isSet, and queues its own dialog. It also
	/// records the best burger and best order, sets the next order number, plays one cheer for any
	/// award, and saves the player.
	/// </summary>
	public void checkAchievements()
	{
		bool didGetAchievement = false;
		if(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Moneybags) == false && SBGame.instance.playerInfo.currentPlayer.score > 25000)
		{
			SBGame.instance.playerInfo.currentPlayer.achievements.give(SBAchievementType.Moneybags);
			SBDialog moneyBags = new SBDialog("New Piece of Flair!\n\nYou've earned the piece of flair: "+SBAchievements.achievementName(SBAchievementType.Moneybags), "OK",false); 
			moneyBags.titleSprite = new FSprite("moneybags.png");
			SBGame.instance.dlgQueue.addDialog(moneyBags);
			didGetAchievement = true;
		}
		if(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Speed_Stacker) == false && _playTime < 10)
		{
			SBGame.instance.playerInfo.currentPlayer.achievements.give(SBAchievementType.Speed_Stacker);
			SBDialog speedStacker = new SBDialog("New Piece of Flair!\n\nYou've earned the piece of flair: "+SBAchievements.achievementName(SBAchievementType.Speed_Stacker), "OK",false); 
			speedStacker.titleSprite = new FSprite("speedstacker.png");
			SBGame.instance.dlgQueue.addDialog(speedStacker);
			didGetAchievement = true;
		}
		// Burger value plus tip amount, used for Employee of the Month and the best-burger record.
		float value = _burgerInfo.burgerValue;
		value+=_burgerInfo.tipAmount;
		if(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Employee_of_the_Month) == false && value > 250)
		{
			SBGame.instance.playerInfo.currentPlayer.achievements.give(SBAchievementType.Employee_of_the_Month);
			SBDialog empMonth = new SBDialog("New Piece of Flair!\n\nYou've earned the piece of flair: "+SBAchievements.achievementName(SBAchievementType.Employee_of_the_Month), "OK",false); 
			empMonth.titleSprite = new FSprite("employeeofthemonth.png");
			SBGame.instance.dlgQueue.addDialog(empMonth);
			didGetAchievement = true;
		}
		if(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Overtime) == false && SBGame.instance.playerInfo.currentPlayer.playTime >= 10800)
		{
			SBGame.instance.playerInfo.currentPlayer.achievements.give(SBAchievementType.Overtime);
			SBDialog overTime = new SBDialog("New Piece of Flair!\n\nYou've earned the piece of flair: "+SBAchievements.achievementName(SBAchievementType.Overtime), "OK",false); 
			overTime.titleSprite = new FSprite("overtime.png");
			SBGame.instance.dlgQueue.addDialog(overTime);
			didGetAchievement = true;
		}
		if(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Customer_Satisfaction) == false && _burgerInfo.tip >= 100)
		{
			SBGame.instance.playerInfo.currentPlayer.achievements.give(SBAchievementType.Customer_Satisfaction);
			SBDialog custSat = new SBDialog("New Piece of Flair!\n\nYou've earned the piece of flair: "+SBAchievements.achievementName(SBAchievementType.Customer_Satisfaction), "OK",false); 
			custSat.titleSprite = new FSprite("customersatisfaction.png");
			SBGame.instance.dlgQueue.addDialog(custSat);
			didGetAchievement = true;
		}
		if(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Year_of_the_Burger) == false && SBGame.instance.playerInfo.currentPlayer.burgersServed >= 365)
		{
			SBGame.instance.playerInfo.currentPlayer.achievements.give(SBAchievementType.Year_of_the_Burger);
			SBDialog yearBurger = new SBDialog("New Piece of Flair!\n\nYou've earned the piece of flair: "+SBAchievements.achievementName(SBAchievementType.Year_of_the_Burger), "OK",false); 
			yearBurger.titleSprite = new FSprite("yearoftheburger.png");
			SBGame.instance.dlgQueue.addDialog(yearBurger);
			didGetAchievement = true;
		}
		if(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Burger_Zen) == false && SBGame.instance.playerInfo.currentPlayer.bestOrder >= 15)
		{
			SBGame.instance.playerInfo.currentPlayer.achievements.give(SBAchievementType.Burger_Zen);
			SBDialog bzen = new SBDialog("New Piece of Flair!\n\nYou've earned the piece of flair: "+SBAchievements.achievementName(SBAchievementType.Burger_Zen), "OK",false); 
			bzen.titleSprite = new FSprite("burgerzen.png");
			SBGame.instance.dlgQueue.addDialog(bzen);
			didGetAchievement = true;
		}
		// Earned when the top ingredient is higher than a fifth of the way up the upper
		// background.
		if(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Lunar_Lander) == false && _bg2 != null && _bg2.y + (_bg2.height/5) < _burger.topIngredient.imgY)
		{
			SBGame.instance.playerInfo.currentPlayer.achievements.give(SBAchievementType.Lunar_Lander);
			SBDialog lunarLand = new SBDialog("New Piece of Flair!\n\nYou've earned the piece of flair: "+SBAchievements.achievementName(SBAchievementType.Lunar_Lander), "OK",false); 
			lunarLand.titleSprite = new FSprite("lunarlander.png");
			SBGame.instance.dlgQueue.addDialog(lunarLand);
			didGetAchievement = true;
		}
		// Needs an order past the fifth and a tip equal to the ingredient count.
		if(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Gold_Burger) == false && _multiplier > 5 && _burgerInfo.tip == _burgerInfo.numIngredients)
		{
			SBGame.instance.playerInfo.currentPlayer.achievements.give(SBAchievementType.Gold_Burger);
			SBDialog goldBurg = new SBDialog("New Piece of Flair!\n\nYou've earned the piece of flair: "+SBAchievements.achievementName(SBAchievementType.Gold_Burger), "OK",false); 
			goldBurg.titleSprite = new FSprite("goldburger.png");
			SBGame.instance.dlgQueue.addDialog(goldBurg);
			didGetAchievement = true;
		}
		if(SBGame.instance.playerInfo.currentPlayer.achievements.isSet(SBAchievementType.Top_Dog) == false && SBGame.instance.playerInfo.currentPlayer.rank >= 6)
		{
			SBGame.instance.playerInfo.currentPlayer.achievements.give(SBAchievementType.Top_Dog);
			SBDialog topDog = new SBDialog("New Piece of Flair!\n\nYou've earned the piece of flair: "+SBAchievements.achievementName(SBAchievementType.Top_Dog), "OK",false); 
			topDog.titleSprite = new FSprite("topdog.png");
			SBGame.instance.dlgQueue.addDialog(topDog);
			didGetAchievement = true;
		}
		if(SBGame.instance.playerInfo.currentPlayer.bestBurger < value)
		{
			// Don't send any messages about the best burger until there's a real burger 
			if(SBGame.instance.playerInfo.currentPlayer.burgersServed > 15)
			{
				SBDialog bestBurger = new SBDialog("You've beaten your previous record burger ("
					+SBGame.instance.playerInfo.currentPlayer.bestBurger.ToString("C")+") with a burger worth "+value.ToString("C")+"!",
					"OK",false); 
				SBGame.instance.dlgQueue.addDialog(bestBurger);
				didGetAchievement = true;
			}
			SBGame.instance.playerInfo.currentPlayer.bestBurger = value;
		}

		// The player's order number moves one past the current order.
		SBGame.instance.playerInfo.currentPlayer.orderNumber = _multiplier+1;
		if(SBGame.instance.playerInfo.currentPlayer.bestOrder < _multiplier)
		{
			SBGame.instance.playerInfo.currentPlayer.bestOrder = _multiplier;
		}
		if(didGetAchievement && SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1)
		{
			FSoundManager.PlaySound("cheer");
		}
		SBGame.instance.playerInfo.savePlayerInfo();
	}
	/// <summary>
	/// Writes the current order to PlayerPrefs as player|playTime|type|tip|ingredients for Start to
	/// replay. It reads _burger and _burgerInfo, so it needs a burger in play, and no field may
	/// contain '|'.
	/// </summary>
	public void saveGameState()
	{
		String grab = SBGame.instance.playerInfo.currentPlayerInt+"|"+_playTime.ToString("n2")+"|"+(int)_burgerInfo.burgerType+"|"+_burgerInfo.tip+"|"+_burger.desctiption;
		Debug.Log(grab);
		PlayerPrefs.SetString("gameProgress",grab);
	}
	
	public void goToMenu()
	{
		// don't show burger order
		if(_burgerOrder != null)
		{
			_burgerOrder.isVisible = false;
		}
		if(SBGame.instance.playerInfo.currentPlayer.soundEnabled == 1)
		{
			FSoundManager.PlaySound("blip");
		}
		// go to the menu
		SBGame.instance.GoToPage(SBPageType.MenuPage,true,0.5f);
	}
	public void pause()
	{

		// The flag stops repeated calls from queuing more than one pause dialog.
		if(!_isPaused)
		{
			_isAnimating = false;
			_isPaused = true;
			// Buttons are listed as "Quit,Continue", so index 1 is Continue.
			SBDialog pause = new SBDialog("Paused\n\n Order #"+_multiplier+" \""+_burgerInfo.burgerName+"\"\nControls: "+(SBGame.instance.playerInfo.currentPlayer.touchEnabled == 1 ? "Touch" : "Tilt"), "Quit,Continue",false); 
			pause.SignalSelection += pauseDlg;
			SBGame.instance.dlgQueue.addDialog(pause);
		}
	}
	
	/// <summary>
	/// Continue clears the pause and restamps _lastAnimate so paused time is not counted. Any other
	/// choice saves progress and leaves for the menu.
	/// </summary>
	public void pauseDlg(SBDialog dlg)
	{
		Debug.Log ("pause");
		// unpause
		if(dlg.buttonIdx == 1)
		{

		    _isPaused = false;

			_isAnimating = true;
			_lastAnimate = DateTime.Now;
		}
		// menu
		else
		{
			saveGameState();
			goToMenu();
		}

	}
	

	/// <summary>
	/// On app close, progress is saved only while an order is being played and running or paused. A
	/// pause dialog is queued whenever no order sheet, failure or tally is up.
	/// </summary>
	public override void GameClosing()
	{
		if(_isPaused || _isAnimating)
		{
			if(_burgerOrder == null && _burgerFail == null && _burgerDone == null)
			{
				saveGameState();
			}
		}
		if(_burgerOrder == null && _burgerFail == null && _burgerDone == null)
		{
			pause();
		}
	}
	
	public override void goBack()
	{
		// As on close, progress is saved only while an order is being played.
		if(_burgerOrder == null && _burgerFail == null && _burgerDone == null)
		{
			saveGameState();
		}
		goToMenu();
	}
}
