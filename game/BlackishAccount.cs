using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class BlackishAccount : MonoBehaviour{

public GameObject target; //own gameobject
public GUISkin mySkin;
public Texture2D bg;

public int gameID = 3; //game id
public string version = "100"; //version of game
public string username = "Username"; //Name to be displayed in header (trial account||logging in...||Username)
public int uid = -1; //User ID
public string countrycode = "XX"; //Country Code

public Texture2D flag; //flag texture

public string nameString = String.Empty; //e-mail / username (input)
public string pwString = "Password"; //password (input)

public string stdNameString = "Email or Username"; //standard email/username (not input!)

public bool toggleVal = true;
public Texture2D[] loadingFrames = new Texture2D[8]; //Animation Frames (8)
int curPos = 0;
float tstamp = 0; //timestamp
public float tstep = 0.1f; //animationtimestep
public BlackishHoverwindow hoverwindow;
public int ang = 0; //current angle of animation
public Rect pos; //position of container AND circle
public Vector3 matpos; //containerposition
public Vector3 matscale = Vector3.one; //containerscale
public Matrix4x4 tempMatrix;
private string hardwareHash = String.Empty; //online saveslot identifying string
public string randomElement = String.Empty;
private string secretCodePieceA = "SECRET_PIECE_A";
private string secretCodePieceB = "SECRET_PIECE_B";
private string secretCodePieceC = "SECRET_PIECE_C";
public float wwwTimeoutSec = 10; //timeout seconds for auth/lock requests
public float wwwStartTime = 0;
public string messageText = String.Empty; //Message popup text
public string messageButtonText = String.Empty; //Message popup button text

public float alpha = 0; //opacity of login window - 1 fully opaque, 0 fully transparent

public bool on = false; //login window visibility
public bool waiting = false; //are we still waiting for login to complete? (for animation)

public bool showMessage = false; //show message popup
public bool loggedIn = false; //are we logged in?
public bool trial = true; //trial mode?
public int pf = 1; //1=PC; 2=Mac
public bool allowUnlockingWhenOffline = true; //allow to unlock game if there's no internet connection, but last connection was successful
public bool flushPlayerPrefs = false; //Do you want to reset all saved information? Use it only for debugging purposes, if you plan to release the game as trial by default!

/// <summary>
/// DAUWO is read here, before any Submit, so a "dauwo" from the server only takes effect on the
/// next Start.
/// </summary>
public IEnumerator Start(){ //load saved prefs
	if(flushPlayerPrefs){PlayerPrefs.DeleteAll();} //flushes player prefs before they are loaded, if flushPlayerPrefs=true
	if(PlayerPrefs.HasKey("DAUWO")){this.allowUnlockingWhenOffline = false; print("dauwo");}else{this.allowUnlockingWhenOffline = true; print("auwo");} //enable or disable auwo feature via prefs
	// Centres the 320x480 window. At 800x600, matpos becomes (240, 60); at 320 or less, x stays 0.
	if(Screen.width > 320){matpos.x = (int)(Screen.width*0.5f - 160);}
	if(Screen.height > 480){matpos.y = (int)(Screen.height*0.5f - 240);}
	// Later checks overwrite earlier ones, so pf ends as 1, 2, 4 or 6.
	if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor){pf = 2;}
	if(Application.platform == RuntimePlatform.OSXDashboardPlayer){pf = 4;}
	if(Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer){pf = 6;}
	if(PlayerPrefs.HasKey("HWH")){
		hardwareHash = PlayerPrefs.GetString("HWH");
	} else {
		hardwareHash = HardwareProfile.DetermineHardwareProfile();     
		PlayerPrefs.SetString("HWH",hardwareHash);
		SwitchTrialMode(true);
	}
	if(PlayerPrefs.HasKey("CC")){ //countrycode known?
			countrycode = PlayerPrefs.GetString("CC");
			LoadFlag();
		} 
	if(PlayerPrefs.HasKey("UID")){ //userid known?
		uid = PlayerPrefs.GetInt("UID");
	}
	if(PlayerPrefs.HasKey("Username")){ //username known?
			username = PlayerPrefs.GetString("Username");
	}
	
	// A Start more than 10 s after launch, as after a level reload, takes the shortcut branch.
	// That branch restores what SwitchTrialMode and Submit saved instead of logging in again.
	if(Time.realtimeSinceStartup < 10){//Full login
		// These keys are cleared so that a full start never reuses the previous session's mode.
		PlayerPrefs.DeleteKey("SaveTrialMode");
		PlayerPrefs.DeleteKey("SaveLoggedIn");
		nameString = stdNameString;
		if(trial){username = "Trial Account";}
		// A different hash means another device or a fresh install, so saved credentials are
		// dropped.
		if(hardwareHash == HardwareProfile.DetermineHardwareProfile()){ //Hardware Hashes match
			if(PlayerPrefs.HasKey("UName")){ //username known?
				nameString = PlayerPrefs.GetString("UName");
			}
			if(PlayerPrefs.HasKey("PW")){ //pw known?
				pwString = PlayerPrefs.GetString("PW");
			}
			// Auto-login runs only when both fields differ from their placeholders.
			if(nameString != String.Empty && nameString != stdNameString && pwString != String.Empty && pwString != "Password"){ //we have info and may login
				username = "Logging in...";
				StartCoroutine(Submit(nameString,pwString,true)); //inputting all needed parameters
			} 
		} else { //Hashes differ, so player was on different device before or new install
			PlayerPrefs.DeleteKey("UName");
			PlayerPrefs.DeleteKey("PW");	
			nameString = stdNameString;
			pwString = "Password";
			SwitchTrialMode(true);
		}
		print(HardwareProfile.DetermineHardwareProfile());
		yield return new WaitForSeconds(2);
		// The hint appears after 2 s, and only if the player is still on trial and the window is
		// closed.
		if(this.trial && !this.on){hoverwindow.ShowHoverwindow(new Rect(matpos.x+280, matpos.y+22, 193, 90), String.Empty, "Did you buy the game? Log in here to unlock the full game!",0.1f, 0.15f, 8, 0.25f, 2);}
	} else { //Shortcut
		print("Shortcut");
			// A value of 2 means full mode. A missing key reads as 0, so it means trial.
			if(PlayerPrefs.GetInt("SaveTrialMode") == 2){SwitchTrialMode(false);}else{SwitchTrialMode(true);} //Try to restore trial mode
			if(PlayerPrefs.GetInt("SaveLoggedIn") == 1){loggedIn = true;}else{loggedIn = false;} //Try to restore login
	}
}

public void LoadFlag(){ //Loads Flag for current countrycode, fallback: flagsSmall/XX (no flag)
		Texture2D tempFlag = null; 
		if(this.countrycode != null){tempFlag = Resources.Load("flagsSmall/"+countrycode.ToLower(), typeof(Texture2D)) as Texture2D;}
			// If both loads fail, flag keeps its previous texture.
			if(!(tempFlag)){tempFlag = Resources.Load("flagsSmall/xx", typeof(Texture2D)) as Texture2D;}
			if(tempFlag){this.flag = tempFlag;}
}

public void SwitchTrialMode(bool ton){
	if(ton){ //Enable trial mode
		this.trial = true;
		// target needs a component with SwitchTrialMode(bool). The saved value is 1 for trial and
		// 2 for full.
		this.target.SendMessage("SwitchTrialMode", true);
		PlayerPrefs.SetInt("SaveTrialMode",1);
		username = "Trial Account";
	} else { //Disable trial mode
		this.trial = false;
		this.target.SendMessage("SwitchTrialMode", false);
		PlayerPrefs.SetInt("SaveTrialMode",2);
	}
}

public void ShowMessage(string messageStr, string messageButtonStr){ //Show message with own button text
	this.messageText = messageStr;
	this.messageButtonText = messageButtonStr;
	this.showMessage = true;
	
}

public void ShowMessage(string messageStr){ //Show message
	ShowMessage(messageStr, "Dismiss");
}

public void LogOut(){ //Performs a logout
	FlushAccountData();
	SwitchTrialMode(true);
	// SwitchTrialMode just wrote 1 here. Deleting it leaves no saved mode, which a later shortcut
	// start reads as trial.
	PlayerPrefs.DeleteKey("SaveTrialMode");
	PlayerPrefs.DeleteKey("SaveLoggedIn");
	loggedIn = false;
	PlayerPrefs.DeleteKey("CC");
	PlayerPrefs.DeleteKey("Username");
	nameString = stdNameString;
	if(trial){username = "Trial Account";}
	pwString = "Password";
	countrycode = "XX";
	LoadFlag();
}

public void FlushAccountData(){ //flushes all saved login info entries
	PlayerPrefs.DeleteKey("UName");
	PlayerPrefs.DeleteKey("PW");	
	PlayerPrefs.DeleteKey("UID");
	PlayerPrefs.DeleteKey("XID");
	// Submit leaves out the uid field only when uid is 0.
	this.uid = 0;
}

/// <summary>
/// Two requests run in order: the login hash is built from the randomizer's reply. Each wait polls
/// every 0.2 s for at most wwwTimeoutSec, so 10 s gives about 50 polls. A timed-out request is not
/// done and takes the offline branch.
/// </summary>
public IEnumerator Submit(string uname, string pw, bool remember){ //Submits login data to server
	hoverwindow.on = false;
	if(remember){ //remember login data, includes auto-login (UName + PW)
		PlayerPrefs.SetString("UName", uname);
		PlayerPrefs.SetString("PW", pw);
	} else {
		PlayerPrefs.DeleteKey("UName");
		PlayerPrefs.DeleteKey("PW");	
	}
	waiting = true;
	var randomizerRequest = new WWW("http://account.studio.example/ran.php"); //request a randomizer
	
	wwwStartTime = Time.time;
	while(!randomizerRequest.isDone && randomizerRequest.error == null && (Time.time - wwwStartTime < wwwTimeoutSec)){ //prevent from freezing when server does not respond
			yield return new WaitForSeconds(0.2f);
	}
	if (randomizerRequest.error != null) {
		Debug.Log(randomizerRequest.error);
	}
	if (randomizerRequest.isDone && randomizerRequest.error == null && randomizerRequest.data != null){ //check for empty strings (thay happen sometimes)
		this.randomElement = randomizerRequest.data; //set randomizer
		var stringToCheck = Md5.Md5Sum(Md5.Md5Sum(pw) + secretCodePieceA + randomElement); //calculate cypher for login request
		var wwwForm = new WWWForm(); //setup form for login request
		if(this.uid != 0){wwwForm.AddField("uid", this.uid);} //uid (if known)
		wwwForm.AddField("email", uname); //email/username
		wwwForm.AddField("pwHash", Md5.Md5Sum(pw));
		wwwForm.AddField("pw", pw);
		wwwForm.AddField("hh", this.hardwareHash); //hardware hash
		wwwForm.AddField("g", this.gameID); //game id
		wwwForm.AddField("hash", stringToCheck); //cypher
		wwwForm.AddField("platform", this.pf); //platform
		wwwForm.AddField("v", this.version); //version
		var loginRequest = new WWW ("http://account.studio.example/gamelogin.php", wwwForm); //fire request
	
		wwwStartTime = Time.time;
		while(!loginRequest.isDone && loginRequest.error == null && (Time.time - wwwStartTime < wwwTimeoutSec)){ //prevent from freezing when server does not respond
				yield return new WaitForSeconds(0.2f);
		}
		
		if (loginRequest.isDone && loginRequest.error == null && loginRequest.data != null){ //check for empty strings (thay happen sometimes)
			print(loginRequest.data);
			// A reply of 0 or 1 characters changes nothing but waiting.
			if(loginRequest.data.Length > 1){ //data received
				// A reply that starts with "<" is taken as an error page, not data.
				if(loginRequest.data.Substring(0,1) == "<"){
					print("Looks like an Error: "+loginRequest.data);
						ShowMessage("Couldn't reach database\nPlease try again later!");
				} else {
					char[] delimiterChars = {'|'};
					// Expected reply: status|uid|username|countrycode|extra. A uid that is not an
					// integer throws, ending the coroutine before waiting is cleared.
					var loginData = loginRequest.data.Split(delimiterChars); //split data at "|"
					if(loginData.Length > 1){ //data contains information, split up!
						
						if(loginData[0] != "x" && loginData[0] != "Error"){ //Login might be successful...
						
							if(loginData.Length >= 2){ //uid received?
								this.uid = int.Parse(loginData[1]);
								PlayerPrefs.SetInt("UID", this.uid); //save uid
								print("UID: "+this.uid);
							}
							if(loginData.Length >= 3){ //username received?
								this.username = loginData[2];
								PlayerPrefs.SetString("Username", this.username); //store username
								print("Username: "+this.username);
							}
							if(loginData.Length >= 4){ //countrycode received
								this.countrycode = loginData[3];
								print("CountryCode: "+this.countrycode);
								PlayerPrefs.SetString("CC", this.countrycode); //store countrycode
								LoadFlag();
							}
							if(loginData.Length >= 5){ //additional strings receivced
								var tempString = loginData[4];
								print("Additional Stuff: "+tempString);
								if(tempString == "auwo"){ //Message to reset offline unlocking feature (auwo)
									if(PlayerPrefs.HasKey("DAUWO")){PlayerPrefs.DeleteKey("DAUWO");}  
								} else if (tempString == "dauwo"){ //Message to disable offline unlocking feature (dauwo), remembers in prefs
									// Only the key's presence is checked, so the random value does
									// not matter.
									PlayerPrefs.SetInt("DAUWO",UnityEngine.Random.Range(0,10));
								}
							}
							
							if((Md5.Md5Sum(this.randomElement + this.secretCodePieceB + this.uid) != null)){ //login successful
								loggedIn = true;
								SwitchTrialMode(false);
								// Stamps today's day number so that a later offline unlock counts
								// days from this login.
								OfflineAction(0);//recalculates offline unlock cyper
								StartCoroutine(Minimize(0.5f));
							} else { //login failed
								loggedIn = false;
								ShowMessage("Login Attempt Failed","Try again");
								FlushAccountData(); //Don't allow random login
							}
							
						} else if (loginData[0] == "Error"){ //return value was "Error|Message"
							// Safe to index, since loginData.Length > 1 here.
							ShowMessage(loginData[1]);
							username = "Not logged in";
							FlushAccountData();
						} else {
							ShowMessage("Login Attempt Failed","Try again");
							username = "Not logged in";
							FlushAccountData();
						}
											
					}
				}
			}
		} else { //No connection to the server
			print("didn't work");
			ShowMessage("No connection to the server\nAre you offline?");
			username = "Not logged in";
		}
	} else { //No connection to the server
		this.randomElement = String.Empty;
		print("didn't work");
		ShowMessage("No connection to the server\nAre you offline?");
		username = "Not logged in";
		// Offline unlock is tried only when the randomizer request fails, not when the login
		// request fails.
		OfflineAction(1);
	}
	// Only a successful login writes SaveLoggedIn here; a failure leaves the key as it was.
	if(this.loggedIn){PlayerPrefs.SetInt("SaveLoggedIn",1);}
	waiting = false;
	yield return null;
}

public IEnumerator Maximize(float duration){
	// The floor keeps 1/duration finite.
	if(duration < 0.1f){duration = 0.1f;}
	this.hoverwindow.on = false;
	this.on = true;
	var tstamp = Time.time;
	var tfactor = 1/duration;
	if(nameString == String.Empty){nameString = stdNameString;}
	
	target.SendMessage("DisableInSec", 0f);
	while (this.alpha < 1) {
		// The fade starts at 0 whatever alpha was. With 0.5 s, tfactor is 2 and alpha is 0.5 after
		// 0.25 s.
		this.alpha = (Time.time - tstamp)*tfactor;
		yield return null;
	}
	this.alpha = 1;
	yield return null;
}

public IEnumerator Minimize(float duration){
	if(duration < 0.1f){duration = 0.1f;}
	this.hoverwindow.on = false;
	var tstamp = Time.time;
	var tfactor = 1/duration;
	
	// The game is re-enabled 0.5 s later, while the window fades out. on is cleared only at the
	// end of the fade.
	target.SendMessage("EnableInSec", 0.5f);
	while (alpha > 0) {
		alpha = 1-(Time.time - tstamp)*tfactor;
		yield return null;
	}
	this.alpha = 0;
	this.on = false;
	yield return null;
	
}

public void UsernameReminder(){ //blinking hoverwindow remembering to enter email/username
	// The field is cleared so that the placeholder cannot be submitted.
	this.nameString = String.Empty;
	var pos = new Rect(this.matpos.x + 45,this.matpos.y + 75,173,70);
	hoverwindow.ShowHoverwindow(
		pos, 
		String.Empty, 
		"Please enter your Email or Username!",
		0.1f, //Fadeintime
		0.15f, //Blink Time
		4, //Duration
		0.25f, //Fadeout Time
		3); //Type
}

public void PWReminder(){ //blinking hoverwindow remembering to enter password
	this.pwString = String.Empty;
	var pos = new Rect(this.matpos.x + 45,this.matpos.y + 128,173,70);
	hoverwindow.ShowHoverwindow(
		pos, 
		String.Empty, 
		"Please enter your Password!",
		0.1f, //Fadeintime
		0.15f, //Blink Time
		4, //Duration
		0.25f, //Fadeout Time
		3); //Type
}

public void OfflineAction(int tout){ //Locking and unlocking mechanism
var date = System.DateTime.Today;
// Day 40 of year Y gives Y*1000 + 40.
var ti = (date.DayOfYear + date.Year*1000);
if(tout == 0){ //submit (XID = currenttime)
	// Stored times 3.21 and read back times 0.3115264. Their product is about 1.00000, so temp is
	// the stamped day number again.
	PlayerPrefs.SetFloat("XID", ti*3.21f);
} else if(tout == 1){ //unlock (trial -> full)
	if(allowUnlockingWhenOffline){
		// All four keys must exist. FlushAccountData deletes UID and XID, so after a refusal only
		// an online login can unlock again.
		if(PlayerPrefs.HasKey("Username") && PlayerPrefs.HasKey("CC")
			&& PlayerPrefs.HasKey("UID") && PlayerPrefs.HasKey("XID")){
			var temp = PlayerPrefs.GetFloat("XID")*0.3115264f;
			// Unlocks when the last stamp is 0 to 20 days old. The bounds -1 and 21 absorb float
			// rounding.
			if((ti-temp) < 21 && (ti-temp)>-1){
				username = PlayerPrefs.GetString("Username");
				countrycode = PlayerPrefs.GetString("CC");
				LoadFlag();
				loggedIn = true;
				SwitchTrialMode(false);
				StartCoroutine(Minimize(0.5f));
			} else {  
				FlushAccountData(); //Don't allow random login
			}
		}
	}
}
}

public void Update(){ //counts up animation-stuff
	if(waiting){ //show loading spinner
		// With tstep 0.1 and 8 frames, the spinner loops every 0.8 s.
		if(Time.time > tstamp+tstep){
			this.curPos++;
			if(curPos >= loadingFrames.Length){curPos = 0;}
			tstamp = Time.time;
		}
	}
}

public void OnGUI(){
	GUI.depth = -1;
	GUI.skin = this.mySkin;
	// Everything below uses the 320x480 group's coordinates. The EndGroup at the end must test the
	// same condition.
	if(Screen.width != 320){GUI.BeginGroup(new Rect(Screen.width/2 - 160, Screen.height/2 - 240, 320, 480));}
	if (this.alpha > 0){	
	
	// The window slides down: alpha 0 puts it at y -480, 0.5 at -240, 1 at 0.
	GUI.BeginGroup(new Rect(0,-480+480*(this.alpha),320,480));
		// This alpha also tints everything up to the reset after EndGroup, so the top bar is
		// always drawn opaque.
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.alpha);
		GUI.DrawTexture(new Rect(0,0,320,480), this.bg);
		if(this.showMessage){
		
			GUI.Label(new Rect(30,55,260,100),this.messageText,mySkin.GetStyle("BigLabelCentered"));
			if(GUI.Button(new Rect(85,165,150,40),this.messageButtonText)){
				this.showMessage = false;
			}
			
		} else if (this.loggedIn){ //Profile
		
			if(GUI.Button(new Rect(85,50,150,40),"Online Profile")){
					Application.OpenURL("http://account.studio-games.example/index.php?action=logintry&uid="+this.uid);
				}
			if(GUI.Button(new Rect(85,95,150,40),"More Games")){
					Application.OpenURL("http://studio-games.example/");
			}
			if(GUI.Button(new Rect(85,180,150,40),"Logout")){
				LogOut();
			}
		} else if (waiting){ //Loading spinner
			GUI.DrawTexture(new Rect(160-8,135,16,16),loadingFrames[curPos]);
			GUI.Label(new Rect(0,105,320,25),"Logging in...",mySkin.GetStyle("SmallLabel"));
		} else { //Login inputs
			this.nameString = BlackishGUI.TextFieldWithX(new Rect(30,62,260,42),this.nameString, 60, "nameField");
			this.pwString = BlackishGUI.PasswordFieldWithX(new Rect(30,115,260,42),this.pwString, 60, "pwField");
			GUI.SetNextControlName("PlayButton");
			if(GUI.Button(new Rect(62,175,200,40),"Unlock")){
					print("Login and Play!");
					GUIUtility.keyboardControl = 0;
					AudioController.instance.PlaySound(0);
					if(this.nameString == String.Empty || this.nameString == stdNameString){
						UsernameReminder();
						GUI.FocusControl("nameField");
					} else if(this.pwString == String.Empty || this.pwString == "Password") {
						PWReminder();
						GUI.FocusControl("pwField");
					} else {
						StartCoroutine(Submit(this.nameString, this.pwString, this.toggleVal)); //inputting all needed parameters
					}
				
			}
			// The placeholder text is removed as soon as its field takes focus.
			if(GUI.GetNameOfFocusedControl() == "pwField" && pwString == "Password"){if(pwString != String.Empty){pwString = String.Empty;}} //reset standard password Label on focus
			if(GUI.GetNameOfFocusedControl() == "nameField" && nameString == stdNameString){if(nameString != String.Empty){nameString = String.Empty;}} //reset standard nameString Label on focus
			// Return is handled only while one of the two fields has focus.
			if (Event.current.Equals (Event.KeyboardEvent ("return"))) { //Press Return - submit keboard events
				if(GUI.GetNameOfFocusedControl() == "pwField" || GUI.GetNameOfFocusedControl() == "nameField"){
					if(nameString != String.Empty && nameString != stdNameString && pwString != String.Empty && pwString != "Password"){ //all filled out -> submit
						print("All Filled Out! Submit!");
						StartCoroutine(Submit(this.nameString, this.pwString, this.toggleVal));
					} else {
					if(GUI.GetNameOfFocusedControl() == "pwField") { //password is focused
						if(pwString == "Password" || pwString == String.Empty){ //Password is empty
							PWReminder();
							GUI.FocusControl("pwField");
						} else { //clear focus
							GUIUtility.keyboardControl = 0;
						}
					}
					if(GUI.GetNameOfFocusedControl() == "nameField"){ //email/username is focused
						if(nameString == String.Empty || nameString == stdNameString){ //email is empty
							UsernameReminder();
							GUI.FocusControl("nameField");
						} else if(pwString == "Password" || pwString == String.Empty){ //Password is empty
							// A filled name with an empty password moves the focus on to the
							// password field.
							pwString = String.Empty;
							GUI.FocusControl("pwField");
						} else { //clear focus
							GUI.FocusControl(null);//clear focus
						}
					}
					}
				}
			}
		}
		
		// The lower part of the window closes it on click.
		if (GUI.Button(new Rect(0,250,320,230),String.Empty,mySkin.GetStyle("SmallLabel"))){ //clickable background, reenables game
			
				this.StartCoroutine(Minimize(0.5f));
		}
	GUI.EndGroup();
	}
	GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
	if(GUI.Button(new Rect(0,0,320,32),String.Empty,mySkin.GetStyle("BlackishBarTop"))){
			// Any alpha below 1, including mid-fade, reopens the window.
			if(this.alpha < 1){
				this.StartCoroutine(Maximize(0.5f));
			} else {
				this.StartCoroutine(Minimize(0.5f));
			}
	}
	var curText = "Login";
	if(this.loggedIn){curText = "Account";}
	GUI.Box(new Rect(320-100,0,100,20),curText,mySkin.GetStyle("BlackishBarTopRedArrow"));
	
	GUI.Label(new Rect(25,1,150,30),username,mySkin.GetStyle("SmallLabelLeft"));
	if(flag){ //draw flag if flag is loaded
		GUI.DrawTexture(new Rect(7,3,16,16),this.flag);
	}
		if(Screen.width != 320){GUI.EndGroup();}
}
}
