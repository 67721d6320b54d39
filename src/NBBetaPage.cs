/*
 * Decides whether this device may start the game as a beta tester. The constructor fixes this
 * launch's timestamp and random salt. Start then calls checkAccess, which either trusts a signed
 * expiry cached in PlayerPrefs or asks the beta server through checkBeta. Requests are signed with
 * an MD5 digest and the server replies with JSON carrying a status. A noReg reply turns the page
 * into a code-entry form that Update feeds and sendRegisterCode submits. Accepted replies pass
 * through checkSuccess, which verifies and caches the grant before betaCheckComplete starts the
 * game.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using MiniJSON;
using System;
using System.Net;
using System.IO;

public class NBBetaPage : SBPage
{
	
	private string  _ss = "YOUR_BETA_SHARED_SECRET";
	private string _betaHost = "http://beta.example";
	/// <summary>
	/// Length in seconds of a granted beta window, here three days. checkAccess uses half of it and
	/// all of it as recheck thresholds, and hashCheck subtracts it from the expiry.
	/// </summary>
	private float _tsDuration = 259200;
	
	/// <summary>
	/// Launch time in whole seconds since the Unix epoch. It is sent in requests and also serves as
	/// "now" in every expiry comparison.
	/// </summary>
	private double _ts;
	/// <summary>
	/// Per-instance random salt. The server's hash is tied to the salt sent with the request, so
	/// checkSuccess caches this same value with it.
	/// </summary>
	private string _salt;
	
	private string _gameName;
	private string _gameVersion;
	private string _betaCode;
	
	private FSprite _textBox;
	private FSprite _textBoxCursor;
	/// <summary>
	/// Both input flags stay false until registerBeta creates the sprites they guard, so Update
	/// does not touch those null fields earlier.
	/// </summary>
	private bool _textBoxOn;
	private bool _textBoxCursorOn;
	private float _textBoxCursorLast;
	private float _textBoxCursorSpeed = 0.5f;
	
	private FLabel _loadingLbl;
	private FLabel _codeLbl;
    private TouchScreenKeyboard _touchKeyboard;
	
    private FButton _button;
	private FLabel _buttonLbl;
	
	public NBBetaPage()
	{
		// Subtracting the epoch, converted to local time, from local DateTime.Now gives seconds
		// since the Unix epoch, and truncating drops the fraction.
		DateTime theDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();
		TimeSpan diff = DateTime.Now - theDate;
		_ts = Math.Truncate(diff.TotalSeconds);
		
		RandomNumberGenerator random = new RNGCryptoServiceProvider();
		byte[] randomBytes = new byte[4];
		random.GetBytes(randomBytes);
		// Masking with int.MaxValue clears the sign bit, so the salt lies in 0..2147483647.
		double randomDouble = BitConverter.ToInt32(randomBytes, 0) & int.MaxValue;
		
		_salt = randomDouble.ToString();
		
		_gameName = "SkyBurger";
		_gameVersion = "3.0";
		
		Futile.atlasManager.LoadFont("NBBetaFont", "SBNunitoFont.png", "Atlases/SBNunitoFont");
		
		FSprite bgSpr = new FSprite("dialog.png");
		bgSpr.anchorX = 0.5f;
		bgSpr.anchorY = 0.5f;
		bgSpr.x = 0;
		bgSpr.y = 0;
		AddChild(bgSpr);
		
		_loadingLbl = new FLabel("NBBetaFont", "Loading");
		_loadingLbl.anchorX = 0.5f;
		_loadingLbl.anchorY = 0.5f;
		_loadingLbl.x = 0;
		_loadingLbl.y = 0;
		_loadingLbl.scale = 0.4f;
		AddChild(_loadingLbl);
	}
	
	void betaCheckComplete()
    {
		Debug.Log("Beta Check Complete");
		SBGame.instance.startGame();
	}

	public override void Start ()
    {
		Debug.Log("start");
		
		checkAccess();
	}
	
	/// <summary>
	/// Asks the server about this device. The path name/version/device id/_ts/_salt is hashed with
	/// _ss appended, and the lowercase hex digest goes last in the URL. With strict false, the game
	/// starts after the reply unless a failure status resets strict; a reply without status leaves
	/// it false.
	/// </summary>
	void checkBeta(bool strict = true)
    {
    	string request = string.Format("{0}/{1}/{2}/{3}/{4}",_gameName,_gameVersion,SystemInfo.deviceUniqueIdentifier,_ts,_salt);
    
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] clear = System.Text.Encoding.Default.GetBytes(string.Format("{0}{1}",request,_ss));
        byte[] encoded = md5.ComputeHash(clear);
        StringBuilder hexed = new StringBuilder();
        foreach (byte c in encoded)
        {	hexed.Append(c.ToString("x2").ToLower());  }
        string md5ed = hexed.ToString();
    
        string request2 = string.Format("{0}/beta/check/{1}/{2}",_betaHost,request,md5ed);
    
        Debug.Log(request2);
        WebRequest wr = WebRequest.Create(request2);
        WebResponse response = wr.GetResponse();
        Stream stream = response.GetResponseStream();
        StreamReader r = new StreamReader(stream);
        string dat = r.ReadToEnd();
    
        var dict = MiniJSON.Json.Deserialize(dat) as Dictionary<string, object>;
        if(dict.ContainsKey("status"))
        {
            switch((string)dict["status"])
            {
                case "success":
				{
                    // MiniJSON returns integers as long, which widens to checkSuccess's double
                    // expiry.
                    checkSuccess((long)dict["ts"],(string)dict["betaHash"]);
					break;
				}
                // The device is unregistered: any cached grant is dropped and the page switches to
                // code entry.
                case "noReg":
					{
					strict = true;
					clearSave();
                    registerBeta();
					break;
				
				}
				// This status and the two after it drop the cached grant, force strict so the game
				// will not start, and leave a message on screen.
				case "noAccess":
				{
					strict = true;
					clearSave();
					_loadingLbl.text = "Beta access\ndenied";
						break;
					}
					
				case "noBeta":
				{
					strict = true;
					clearSave();
					_loadingLbl.text = "No active beta";
						break;
					}
					
				case "failed":
				{
					strict = true;
					clearSave();
					_loadingLbl.text = "Beta Verification\nFailed";
						break;
					}
						
            }
        }
        else
        {
            _loadingLbl.text = "Unable to contact\nverification server";
        }
        response.Close();
		
		if(!strict)
		{
			betaCheckComplete();
		}
    }

	/// <summary>
	/// Accepts a grant only if hashCheck rebuilds the same hash from this expiry and this launch's
	/// salt. It then caches all three values, with the expiry as a float since that is what
	/// PlayerPrefs stores, and starts the game.
	/// </summary>
	public void checkSuccess(double exprireTS, string hash)
    {
    	if(hashCheck(exprireTS,_salt,hash))
        {
			PlayerPrefs.SetString("betaHash",hash);
        	PlayerPrefs.SetFloat("betaTS",(float)exprireTS);
            PlayerPrefs.SetString("betaSalt",_salt);
			betaCheckComplete();
        }
        else
        {
            _loadingLbl.text = "Unknown Error\nOccured";
        }
    }
	
	private void clearSave()
	{
		PlayerPrefs.DeleteKey("betaHash");
        PlayerPrefs.DeleteKey("betaTS");
        PlayerPrefs.DeleteKey("betaSalt");
	}
    
    /// <summary>
    /// With a valid cached expiry E and D = _tsDuration: now within D/2 of E gives a lenient
    /// recheck, now between D and D/2 before E a strict one, and earlier starts at once. For E =
    /// 1,000,000: now 900,000 exceeds 870,400, giving checkBeta(false); 800,000 exceeds 740,800,
    /// giving checkBeta(); 700,000 starts directly.
    /// </summary>
    public void checkAccess()
    {
		Debug.Log("checking");
        // Unity returns an empty string or 0 for absent keys, so this requires all three saved
        // values.
        if(PlayerPrefs.GetString("betaHash") != string.Empty && PlayerPrefs.GetFloat("betaTS") != 0 && PlayerPrefs.GetString("betaSalt") != string.Empty)
        {
            if(hashCheck(PlayerPrefs.GetFloat("betaTS"),PlayerPrefs.GetString("betaSalt"),PlayerPrefs.GetString("betaHash")))
            {
                // Valid Hash
                if((float)_ts > (PlayerPrefs.GetFloat("betaTS") - _tsDuration/2))
                {
                    checkBeta(false);
                }
                else if((float)_ts > (PlayerPrefs.GetFloat("betaTS") - _tsDuration))
                {
                    checkBeta();
                }
                else
                {
					betaCheckComplete();
                }
                
            }
            else
            {
				checkBeta();
            }
        }
        else
        {
			checkBeta();
        }
    }
    
	
	
    /// <summary>
    /// Fails when the expiry has already passed. Otherwise it rebuilds the digest from name,
    /// version, device id, ts minus _tsDuration, ts, salt and _ss joined without separators.
    /// Because the device id is included, a cached grant verifies only on the device it was issued
    /// for.
    /// </summary>
    private bool hashCheck(double ts, string salt, string hash)
    {
		if(_ts > ts)
		{
			return false;
		}
		
        MD5 md5 = new MD5CryptoServiceProvider();
        string request = string.Format("{0}{1}{2}{3}{4}{5}{6}",_gameName,_gameVersion,SystemInfo.deviceUniqueIdentifier,ts-_tsDuration,ts,salt,_ss);
        byte[] clear = System.Text.Encoding.Default.GetBytes(request);
        byte[] encoded = md5.ComputeHash(clear);
        StringBuilder hexed = new StringBuilder();
        foreach (byte c in encoded)
        {   hexed.Append(c.ToString("x2").ToLower());  }
        string md5ed = hexed.ToString();
        
        if(md5ed == hash)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Moves the prompt up and adds the text box, a black code label anchored at its left edge, a
    /// blinking cursor and a Send button, then turns on both input flags. Handheld devices also get
    /// the system keyboard with its own field hidden.
    /// </summary>
    private void registerBeta()
    {
		_loadingLbl.text = "Enter Beta Code:";
		_loadingLbl.y = 100;
		
		_textBox = new FSprite("beta_text.png");
		_textBox.x = 0;
		_textBox.y = -20;
		AddChild(_textBox);
		
		_codeLbl = new FLabel("NBBetaFont",string.Empty);
		_codeLbl.anchorX = 0;
		_codeLbl.x = -55;
		_codeLbl.y = -21f;
		_codeLbl.color = Color.black;
		_codeLbl.scale = 0.4f;
		AddChild(_codeLbl);
		
		_textBoxOn = true;
		
		_textBoxCursor = new FSprite("cursor.png");
		_textBoxCursor.anchorX = 0;
		_textBoxCursor.x = 0;
		_textBoxCursor.y = -20;
		AddChild(_textBoxCursor);
		
		_textBoxCursorLast = Time.time;
		_textBoxCursorOn = true;
		
		if(SystemInfo.deviceType == DeviceType.Handheld)
		{
			TouchScreenKeyboard.hideInput = true;
			_touchKeyboard = TouchScreenKeyboard.Open(_codeLbl.text, TouchScreenKeyboardType.ASCIICapable, false);
		}
		
		_button = new FButton("dialogbutton.png");
		_button.SignalRelease += HandlePressButton;
		_button.anchorX = 0.5f;
		_button.x = 0;
		_button.y = -150;
		AddChild(_button);
		
		_buttonLbl = new FLabel("NBBetaFont", "Send");
        _buttonLbl.anchorX = 0.5f;
		_buttonLbl.x = 0;
		_buttonLbl.y = _button.y;
		_buttonLbl.scale = 0.3f;
		AddChild(_buttonLbl);
    }
	
	/// <summary>
	/// Re-shows the form after a badCode reply; the typed code stays in the label for editing.
	/// </summary>
	private void retryCode()
	{
		_textBox.isVisible = true;
		_codeLbl.isVisible = true;
		_textBoxCursor.isVisible = true;
		_button.isVisible = true;
		_buttonLbl.isVisible = true;
				
		_textBoxCursorOn = true;
		_textBoxOn = true;
		
		_loadingLbl.text = "Invaild Code";
	}
	
	/// <summary>
	/// Hides the form and stops input, then sends code, device id, type and model to the register
	/// path, signed as in checkBeta. Success goes through checkSuccess; noReg changes nothing,
	/// leaving "Checking Code" shown.
	/// </summary>
	private void sendRegisterCode()
	{		
		_betaCode = _codeLbl.text;
		
		_textBox.isVisible = false;
		_codeLbl.isVisible = false;
		_textBoxCursor.isVisible = false;
		_button.isVisible = false;
		_buttonLbl.isVisible = false;
		
		_textBoxCursorOn = false;
		_textBoxOn = false;
		
		_loadingLbl.text = "Checking Code";
    	
    	string request = string.Format("{0}/{1}/{2}/{3}/{4}/{5}/{6}/{7}",_gameName,_gameVersion,_betaCode,SystemInfo.deviceUniqueIdentifier,SystemInfo.deviceType,SystemInfo.deviceModel,_ts,_salt);
    
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] clear = System.Text.Encoding.Default.GetBytes(string.Format("{0}{1}",request,_ss));
        byte[] encoded = md5.ComputeHash(clear);
        StringBuilder hexed = new StringBuilder();
        foreach (byte c in encoded)
        {	hexed.Append(c.ToString("x2").ToLower());  }
        string md5ed = hexed.ToString();
    
        string request2 = string.Format("{0}/beta/register/{1}/{2}",_betaHost,request,md5ed);
    
        Debug.Log(request2);
        WebRequest wr = WebRequest.Create(request2);
        WebResponse response = wr.GetResponse();
        Stream stream = response.GetResponseStream();
        StreamReader r = new StreamReader(stream);
        string dat = r.ReadToEnd();
    
        var dict = MiniJSON.Json.Deserialize(dat) as Dictionary<string, object>;
        if(dict.ContainsKey("status"))
        {
            switch((string)dict["status"])
            {
                case "success":
                {
                    checkSuccess((long)dict["ts"],(string)dict["betaHash"]);
                    break; 
                }
				case "noReg":
                {
                    break;
                }
				case "badCode":
                {
                    retryCode();
                    break;
                }
				case "noAccess":
                {
                    _loadingLbl.text = "Beta access\ndenied";
                    break;
                }
				
				case "noBeta":
                {
                    _loadingLbl.text = "No active beta";
                    break;
                }
				
				case "failed":
                {
                    _loadingLbl.text = "Beta Verification\nFailed";
                    break;
                }
						
            }
        }
        else
        {
            _loadingLbl.text = "Unable to contact\nverification server";
        }
        response.Close();
    }
	
	void HandlePressButton (FButton button)
	{
		if(_codeLbl.text.Length == 0)
		{
			return;
		}
		
		sendRegisterCode();
	}

	public virtual void Destroy ()
	{
	}
	
	/// <summary>
	/// Blinks the cursor every 0.5 s. While the form is on, backspace trims a character, Enter
	/// submits a non-empty code, and other characters are appended. An open touch keyboard
	/// overwrites the label each frame and submits when done.
	/// </summary>
	public override void Update ()
	{
		if(_textBoxCursorOn == true && Time.time >= _textBoxCursorLast + _textBoxCursorSpeed)
		{
			_textBoxCursorLast = Time.time;
			if(_textBoxCursor.isVisible == true)
			{
				_textBoxCursor.isVisible = false;
			}
			else
			{
				_textBoxCursor.isVisible = true;
			}
		}
		
		if(_textBoxOn == true)
		{
			foreach(char c in Input.inputString)
			{
				if (c == "\b"[0])
				{
					if (_codeLbl.text.Length != 0)
					{
						_codeLbl.text = _codeLbl.text.Substring(0, _codeLbl.text.Length - 1);
					}
				}
				else if(c == "\n"[0])
				{
					if (_codeLbl.text.Length != 0)
					{
						sendRegisterCode();
					}
				}
				else if(_textBoxOn == true)
				{
					_codeLbl.text += c;
				}
			}
			
			if(_touchKeyboard != null)
			{
				_codeLbl.text = _touchKeyboard.text;
				if(_touchKeyboard.done)
				{
					// Cleared before submitting so the finished keyboard is not read again next
					// frame.
					_touchKeyboard = null;
					sendRegisterCode();
				}
			}
				
			if(_textBoxCursorOn == true && _codeLbl.text != string.Empty)
			{
				_codeLbl.CreateTextQuads();
				// Puts the cursor at the text's end: label x plus rendered width times label
				// scale.
				_textBoxCursor.x = _codeLbl.x + ((_codeLbl.textRect.width) * _codeLbl.scale);
			}
			else
			{
				_textBoxCursor.x = 0;
			}
		}
	}
}
