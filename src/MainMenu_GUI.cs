/*
 * Draws the main menu with Unity's immediate-mode GUI on every OnGUI call, switching between the
 * button panel, a three-tab settings panel and a high-score list through the settings and
 * highScores flags. It hands the screen to the instructions component through the public
 * menuScreen string. Awake fills in player preferences that were never stored, and Start reads the
 * available resolutions and the stored audio values. Opening Settings snapshots volumes, quality
 * and gameplay values. Quality and volume edits take effect at once; Back restores the snapshot,
 * while Apply commits resolution, full screen, mute, planet name and cargo warning.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
[Serializable]
public class MainMenu_GUI : MonoBehaviour
{   
	private bool settings = false;
	private bool highScores = false;
	public GUISkin mainMenuGui;
	private bool fullScreen;
	private Resolution selectedResolution;
	private int selectedResIndex;
	private Resolution[] resolutions;
	private int resLength;
	public string menuScreen;
	private bool mute;
	private float musicVolume;
	private float gameVolume;
	private float initMusicVolume;
	private float initGameVolume;
	private int initQualityLevel;
	private string homeName;
	private bool noCargoWarning;
	public Texture2D logo;
	private int tabNumber;
	private string graphicsSettings="None";
	private Vector2 scrollPosition;
	
	//ensure playerPrefs are set correctly
	virtual public void Awake(){
		if(!GlobalFunctions.getAudioMute())
			GlobalFunctions.setAudioMute(false);
		
		//set velues for initial game start
		// Only a volume never stored becomes 1, so a saved 0 is kept.
		if(!PlayerPrefs.HasKey("AudioMusic"))
			GlobalFunctions.setAudioMusic(1);
		if(!PlayerPrefs.HasKey("AudioGame"))
			GlobalFunctions.setAudioGame(1);	
		
		// The instructions component on the same object reads this string to decide whether it
		// draws, so the menu always starts on its own screen.
		menuScreen="MainMenu";
		
		// Snapshot of the quality level that resetQuality restores if Back is pressed before
		// Settings is ever opened.
		initQualityLevel = QualitySettings.GetQualityLevel();
		
		// Both a missing key and a stored empty name fall back to "Home".
		if(String.IsNullOrEmpty(PlayerPrefs.GetString("HomePlanetName")))
			PlayerPrefs.SetString("HomePlanetName","Home");
		
		// Only an unset key becomes true, so a stored false survives restarts.
		if(!PlayerPrefs.HasKey("CargoWarning"))
			GlobalFunctions.setCargoWarning(true);
	}
	
	// Use this for initialization
	virtual public void Start(){
		UnityScript.Lang.Array numarray=new UnityScript.Lang.Array(new object[]{
											1,
											2,
											3,
											7,
											9,
											5,
											4});
		numarray.Sort();
		settings = false;
		// Cached once, so the full-screen toggle and the resolution list reflect the state at
		// scene start until resetResolution re-reads the screen.
		fullScreen = Screen.fullScreen;
		resolutions = Screen.resolutions;
		resLength = resolutions.Length;
		// No break, so the last matching entry wins; if none matches, the screen's own size set by
		// resetResolution stays selected for Apply.
		resetResolution();
		for (int i=0 ; i< resLength ; i++){
			if (Screen.width == resolutions[i].width && Screen.height == resolutions[i].height){
				selectedResIndex=i;
				selectedResolution = resolutions[i];
			}
		}
		// The settings controls start from the stored values rather than defaults.
		mute = GlobalFunctions.getAudioMute();
		musicVolume= GlobalFunctions.getAudioMusic();
		gameVolume = GlobalFunctions.getAudioGame();
		
	}
	
	// Update is called once per frame
	virtual public void Update () {
		
	}
	
	virtual public void OnGUI(){
		GUI.skin = mainMenuGui;
		// Styles are looked up by name in the assigned skin on every call, so the skin must define
		// each of these names.
		GUIStyle normalButton = GUI.skin.GetStyle("normalButton");
		GUIStyle disabledButton = GUI.skin.GetStyle("disabledButton");
		GUIStyle selectedButton = GUI.skin.GetStyle("selectedButton");	
		GUIStyle normalPanel = GUI.skin.box;
		GUIStyle graphicsPanel = GUI.skin.GetStyle("settingsTab1");
		GUIStyle audioPanel = GUI.skin.GetStyle("settingsTab2");
		GUIStyle gamePanel = GUI.skin.GetStyle("settingsTab3");
		GUIStyle tabButton = GUI.skin.GetStyle("tabButton");
		GUIStyle normalLabel = GUI.skin.GetStyle("normalLabel");
		GUIStyle bigTitleText  = GUI.skin.GetStyle("middleLabelBig");
		
		// Vertical offset inside the 512x512 panel where the settings rows begin; the rows below
		// are placed as multiples of 80 or 40 from it.
		int settingsTop = 128; //- is top for GUI.panel
		int settingsLabelX = 48;
		int screenMidX = Screen.width/2;
		int screenMidY = Screen.height/2;
		
		// The logo is drawn before the screen check, so it also shows on the Instructions screen.
		GUI.DrawTexture( new Rect(-20,-20,256 , 90) , logo ,ScaleMode.ScaleToFit);
		
		if(menuScreen == "MainMenu"){
			GUI.Box(new Rect(Screen.width-120,Screen.height-60,120,60), string.Empty, normalPanel);
			
			GUI.Label(new Rect(Screen.width-100,Screen.height-40,100,60), ("Version :" + GlobalVariables.gameVersion));
			//main panel
			GUI.BeginGroup(new Rect(screenMidX - 512/2,screenMidY - 512/2,512,512));
			// The main buttons appear only while neither sub-panel is open, so each sub-panel
			// replaces them inside the same group.
			if( !settings && !highScores){
				GUI.Box(new Rect(0,0,512,512), string.Empty, normalPanel);

				// Gives x = 156, which centres a 200-wide button in the 512 panel.
				int x=(512-200)/2;//512 is size of the panel
				if(GUI.Button(new Rect(x,40,200,80), "New Game")){ //New Game
					GlobalVariables.gameMode = 30;
					Application.LoadLevel("level1");
				}
				
				if(GUI.Button(new Rect(x,130,200,80), "High Scores")){ //High Score
					highScores = true;
				}
				
				if(GUI.Button(new Rect(x,220,200,80), "Settings")){ //Settings
					settings = true;
					tabNumber = 1;
					graphicsSettings = "None";
					// The settings in force now are what Back puts back and what Apply keeps for
					// the tabs left unopened.
					setInitAudio();
					initQualityLevel = QualitySettings.GetQualityLevel();
					homeName = PlayerPrefs.GetString("HomePlanetName");
					noCargoWarning = GlobalFunctions.getCargoWarning();
					mute = GlobalFunctions.getAudioMute();
				}
				
				if( GUI.Button(new Rect(x,310,200,80), "Instructions")){ //Instructions
					menuScreen = "Instructions";
				}
				
				//Not available for web launch
				if (!GlobalFunctions.isPlayerType("Web")){
					if(GUI.Button(new Rect(x,400,200,80), "Quit Game")){ //Quit
						Application.Quit(); 
					}
				}
			}
			
			// Each tab branch shrinks the two inactive tabs to y 44 and height 54, so only the
			// active tab keeps the taller 28..98 rect and stands out.
			Rect tabPos1, tabPos2, tabPos3;
			if(settings){
				tabPos1 = new Rect(28,28,152,70);
				tabPos2 = new Rect(180,28,152,70);
				tabPos3 = new Rect(332,28,152,70);
				if( tabNumber == 1 ){ //graphics
					GUI.Box(new Rect(0,0,512,512), string.Empty, graphicsPanel);
					tabPos2 = new Rect(180,44,152,54);
					tabPos3 = new Rect(332,44,152,54);
					
					Rect tab1Pos1 = new Rect(24,settingsTop,200,80);
					Rect tab1Pos2 = new Rect(24,settingsTop+80,200,80);
					int selectAdjust = 20;
					if(GUI.Button(tab1Pos1, "Quality"))
						graphicsSettings = "Quality";
					if(graphicsSettings=="Quality"){
						GUI.BeginGroup(new Rect(306,settingsTop,256,256));
						var qualitySettings = QualitySettings.names;
						GUILayout.BeginVertical();
						// The current level is drawn in the disabled style but stays clickable,
						// and clicking it just reapplies the same level; any pick applies at once,
						// which is why Back has to restore the snapshot.
						for( var i=0;i<qualitySettings.Length;i++){
							if( QualitySettings.GetQualityLevel()==i){
								if (GUILayout.Button(qualitySettings[i],disabledButton,GUILayout.Width(100),GUILayout.Height(30))){
									QualitySettings.SetQualityLevel(i,true);
								}
							}else{
								if (GUILayout.Button(qualitySettings[i],normalButton,GUILayout.Width(100),GUILayout.Height(30))){
									QualitySettings.SetQualityLevel(i,true);
								}
							}
						}
						GUILayout.EndVertical();
						GUI.EndGroup();
					}
					
					//Not avilable for WebLaunch
					if(!GlobalFunctions.isPlayerType("Web")){
						GUI.Label(new Rect(settingsLabelX,settingsTop+80*2,100,20), "Full Screen :");
						// The toggle edits only the local flag; the display mode changes only when
						// Apply calls SetResolution.
						fullScreen = GUI.Toggle(new Rect(settingsLabelX+100,settingsTop+158,20,22), fullScreen, string.Empty);
						
						if(GUI.Button(tab1Pos2, "Resolution"))
							graphicsSettings = "Resolution";
						if(graphicsSettings=="Resolution"){
							GUI.BeginGroup(new Rect(306,settingsTop,256,256));
							// The list scrolls in a 180x256 view, so long resolution lists stay
							// inside the panel.
							scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(180), GUILayout.Height(256));
							for (var i = 0 ; i < resolutions.Length ; i++){
								var tempRes = (resolutions[i].width + "x" + resolutions[i].height);
								// The current-screen check comes first, so the row matching the
								// screen always shows as disabled even if it is also the selected
								// index.
								if (Screen.width == resolutions[i].width && Screen.height == resolutions[i].height){
									if (GUILayout.Button(tempRes, disabledButton,GUILayout.Width(100),GUILayout.Height(30))){
										//nothing
									}
								}else if(i==selectedResIndex){
									if (GUILayout.Button(tempRes, selectedButton,GUILayout.Width(100),GUILayout.Height(30))){
									}
								}else{
									// Picking a row only records the choice; nothing changes on
									// screen until Apply.
									if (GUILayout.Button(tempRes, normalButton,GUILayout.Width(100),GUILayout.Height(30))){
										selectedResIndex = i;
										selectedResolution = resolutions[i];
									}
								}
							}
							GUILayout.EndScrollView();
							GUI.EndGroup();
						}
					}
				}
				
				if( tabNumber == 2 ){ //audio
					GUI.Box(new Rect(0,0,512,512), string.Empty, audioPanel);
					tabPos1 = new Rect(28,44,152,54);
					tabPos3 = new Rect(332,44,152,54);
					GUI.Label(new Rect(settingsLabelX,settingsTop+40,100,20), "Music Volume :");
						musicVolume = GUI.HorizontalSlider(new Rect(settingsLabelX+100,settingsTop+40,200,20),musicVolume,0,1);
						// The slider runs from 0 to 1 and the label shows it rounded as a
						// percentage, for example 0.456 shows as 46%.
						GUI.Label(new Rect(settingsLabelX+340,settingsTop+40,100,20), (Mathf.RoundToInt(musicVolume*100).ToString() + "%"));
					GUI.Label(new Rect(settingsLabelX,settingsTop+80,100,20), "Game Volume :");
						gameVolume = GUI.HorizontalSlider(new Rect(settingsLabelX+100,settingsTop+80,200,20),gameVolume,0,1);
						GUI.Label(new Rect(settingsLabelX+340,settingsTop+80,100,20), (Mathf.RoundToInt(gameVolume*100).ToString() + "%"));
					GUI.Label(new Rect(settingsLabelX,settingsTop+120,100,20), "Mute :");
						mute = GUI.Toggle(new Rect(settingsLabelX+100,settingsTop+118,20,22), mute, string.Empty);
					// Volumes are written on every call while this tab is open, so anything
					// reading them, such as the music player, hears the change live; mute, by
					// contrast, is stored only on Apply.
					GlobalFunctions.setAudioMusic(musicVolume);
					GlobalFunctions.setAudioGame(gameVolume);
				}
				
				if( tabNumber == 3 ){ //gameplay
					GUI.Box(new Rect(0,0,512,512), string.Empty, gamePanel);
					tabPos1 = new Rect(28,44,152,54);
					tabPos2 = new Rect(180,44,152,54);
					GUI.Label(new Rect(settingsLabelX + 108, settingsTop, 200,20 ), "Home Planet Name", normalLabel);
					// homeName is loaded as Settings opens and again when the Gameplay tab button is
					// pressed, and Apply writes it whatever tab is open.
					homeName = GUI.TextField( new Rect(settingsLabelX+108, settingsTop+30, 200, 30), homeName);
					GUI.Label(new Rect(settingsLabelX,settingsTop+70,200,30), "Display \"No Cargo\" Warning" );
					noCargoWarning = GUI.Toggle(new Rect(settingsLabelX+200,settingsTop+70,20,22), noCargoWarning, string.Empty);
					
					
				}
				
				
				
				// The tab buttons are drawn after the panel so they sit on top of it; a change of
				// tabNumber shows from the next GUI pass.
				if(GUI.Button(tabPos1, "Graphics", tabButton)){
					tabNumber = 1;
				}
				if(GUI.Button(tabPos2, "Audio", tabButton)){
					tabNumber = 2;
				}
				if(GUI.Button(tabPos3, "Gameplay", tabButton)){
					tabNumber = 3;
					// Switching to Gameplay reloads the stored name and warning, discarding edits
					// not yet applied.
					homeName = PlayerPrefs.GetString("HomePlanetName");
					noCargoWarning = GlobalFunctions.getCargoWarning();
				}
				
				if(GUI.Button(new Rect(settingsLabelX,512-60,100,40), "Back")){
					// Back puts quality and the live volume writes back as they were when Settings
					// opened, and mute is simply left unapplied.
					resetResolution();
					resetQuality();
					resetAudio();
					settings = false;
				}
				
				if(GUI.Button(new Rect(512-140,512-60,100,40), "Apply")){
					// Without a pick from the list, this reapplies the screen size that
					// resetResolution recorded, along with the toggle's full-screen value.
					Screen.SetResolution(selectedResolution.width, selectedResolution.height, fullScreen);
					// Quality and volumes were already applied while editing, so Apply only has to
					// store the values held back until now.
					GlobalFunctions.setAudioMute(mute);
					settings = false;
					PlayerPrefs.SetString("HomePlanetName",homeName);
					GlobalFunctions.setCargoWarning(noCargoWarning);
				}
			}
			
			if(highScores){
				GUI.Box(new Rect(0,0,512,512), string.Empty, normalPanel);
				
				GUI.Label(new Rect(0,40,512,20), "High Scores", bigTitleText);
				
				//need to check that the playerprefs exist first, otherwise system.InvalidCastException
				if(PlayerPrefsX.GetIntArray("HighScores") !=null){
					// Each score gets a 20-pixel row starting at y 80, so the third score sits at
					// y 120.
					var highScoreArray = GlobalFunctions.getHighScore();
					int highScoreY=80; //starting external point
					foreach(int i in highScoreArray){
						GUI.Label(new Rect(0,highScoreY,512,20),i.ToString(),normalLabel);
						highScoreY+=20;
					}
				}
				
				// Both buttons share the bottom row of the panel, at y 452.
				int backX=settingsLabelX,backY=512-60, resetHSX=512-140,resetHSY=512-60; 
				
				if(GUI.Button(new Rect(backX,backY,100,40), "Back")){
					highScores=false;
				}
				if(GUI.Button(new Rect(resetHSX,resetHSY,100,40), "Clear")){
					// Clearing leaves the list open, so the emptied list shows on the next pass.
					GlobalFunctions.resetHighScore();					
				}
			}
			// Closes the group begun for the centred panel, which every branch above draws inside.
			GUI.EndGroup();	
		}
	}
	
	virtual public void currentResolution(){
		
	}
	
	/// <summary>
	/// Snapshot taken as Settings opens; resetAudio writes it back.
	/// </summary>
	virtual public void setInitAudio(){
		initMusicVolume = GlobalFunctions.getAudioMusic();
		initGameVolume = GlobalFunctions.getAudioGame();
	}
	
	virtual public void resetAudio(){
		GlobalFunctions.setAudioMusic(initMusicVolume);
		GlobalFunctions.setAudioGame(initGameVolume);
		// The sliders are resynced as well, so reopening the Audio tab shows the restored values
		// rather than the discarded ones.
		musicVolume = initMusicVolume;
		gameVolume = initGameVolume;
	}
	
	virtual public void resetQuality(){
		// The quality chosen in the list applied at once; this puts back the level saved when
		// Settings opened.
		QualitySettings.SetQualityLevel(initQualityLevel, true);
	}
	
	/// <summary>
	/// Clears the pending selection, so no row uses the selected style and Apply keeps the screen's
	/// size and mode; the screen resolution itself is unchanged.
	/// </summary>
	virtual public void resetResolution(){
		//went with simple solution of resetting the resolution selection, not the actual screen resolution
		selectedResIndex=-1;
		selectedResolution.width = Screen.width;
		selectedResolution.height = Screen.height;
		fullScreen = Screen.fullScreen;
	}

}
