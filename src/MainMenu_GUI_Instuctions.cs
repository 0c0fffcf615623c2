/*
 * Shows the instructions screen while the main menu component on the same object has menuScreen
 * set to "Instructions". Seven categories each pair an inspector-assigned image array with a text
 * array. A category button points the current arrays at that pair and calls initSet to show its
 * first page. Prev and Next step through the pages, and Back returns menuScreen to "MainMenu".
 */
using System;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class MainMenu_GUI_Instuctions : MonoBehaviour
{
	public GUISkin instructionsGuiSkin;
	private object GUIScript;
	private int instructionSet;
	
	public Texture2D[] mapOverviewImages;
	public string[] mapOverviewText;
	public Texture2D[] buyingImages;
	public string[] buyingText;
	public Texture2D[] choosingPlanetImages;
	public string[] choosingPlanetText;
	public Texture2D[] travellingImages;
	public string[] travellingText;
	public Texture2D[] sellingImages;
	public string[] sellingText;
	public Texture2D[] payingLoanImages;
	public string[] payingLoanText;
	public Texture2D[] upgradingShipImages;
	public string[] upgradingShipText;
	
	public Texture2D currentTexture;
	public int imageSetLength;
	public int currentSetIndex;
	public string instructionText;
	private Texture2D[] currentImageSet;
	private string[] currentTextSet;
	
	virtual public void Awake(){
		GUIScript = (MainMenu_GUI)gameObject.GetComponent(typeof(MainMenu_GUI));
	}
	
	virtual public void Start(){
		//set to default set
		currentImageSet = mapOverviewImages;
		currentTextSet = mapOverviewText;
		initSet();
	}
	
	// Update is called once per frame
	virtual public void Update () {
		
	}
	
	virtual public void OnGUI(){		
		
		// Nothing is drawn unless the main menu's screen name is "Instructions"; on that screen
		// the main menu draws only its logo.
		if(((MainMenu_GUI)gameObject.GetComponent(typeof(MainMenu_GUI))).menuScreen=="Instructions"){
			
		int screenMidX = Screen.width/2;
		int screenMidY = Screen.height/2;
		
		GUI.skin = instructionsGuiSkin;
		GUIStyle panel = GUI.skin.GetStyle("instructionsPanel");
		GUIStyle disabledButton = GUI.skin.GetStyle("disabledButton");
		GUIStyle normalButton = GUI.skin.GetStyle("normalButton");
		GUIStyle normalLabel = GUI.skin.GetStyle("normalLabel");
		
		GUI.BeginGroup(new Rect(screenMidX - 768/2,screenMidY - 512/2,768,512));
		GUI.Box(new Rect(0,0,768,512), string.Empty, panel);
		//large texture holder
		GUI.DrawTexture(new Rect(180,73,548,320),currentTexture,ScaleMode.ScaleToFit, true, 1.71f);
		GUI.Label(new Rect(180,400,548,180),instructionText);
		//navigation
		if(currentSetIndex>0){
			if(GUI.Button(new Rect((768-404),30,60,30), "Prev", normalButton)){
				 setPrevImage();
			}
		}else{
			GUI.Label(new Rect((768-404),30,60,30), "Prev", disabledButton);
		}
		// The counter is one-based, so index 0 in a set of 5 shows "1/5".
		GUI.Label(new Rect((768-344),30,60,30), ((currentSetIndex+1) + "/" + imageSetLength), normalLabel);
		// Next is offered only before the last index; for a set of 5 it stops at index 4. Its x is
		// 764 - 280 = 484, beside the counter at 424 and Prev at 364.
		if(currentSetIndex<(imageSetLength-1)){
			if(GUI.Button(new Rect(((768-4) - 280),30,60,30), "Next", normalButton)){
				setNextImage();
			}
		}else{
			GUI.Label(new Rect(((768-4) - 280),30,60,30), "Next", disabledButton);
		}
		//categories
		int topLinks=(60);int leftLinks=18;
		int categoryButtonW=160, categoryButtonH=50;
		int categoryButtonSep=50;
		
		// The active category is drawn as a disabled label, so it cannot be reselected.
		if(instructionSet==0){
			GUI.Label(new Rect(leftLinks,topLinks,categoryButtonW,categoryButtonH), "Map Overview", disabledButton);
		}else{
			if(GUI.Button(new Rect(leftLinks,topLinks,categoryButtonW,categoryButtonH), "Map Overview")){
				// initSet resets instructionSet to 0, so the category's own number has to be
				// assigned after it or the highlight would fall on Map Overview.
				currentImageSet=mapOverviewImages; currentTextSet=mapOverviewText; initSet(); instructionSet=0;
			}
		}
		// Category buttons are spaced 50 apart, from y 60 down to y 360 for the seventh.
		topLinks+=categoryButtonSep;
		if(instructionSet==1){
			GUI.Label(new Rect(leftLinks,topLinks,categoryButtonW,categoryButtonH), "Buying Resources", disabledButton);
		}else{
			if(GUI.Button(new Rect(leftLinks,topLinks,categoryButtonW,categoryButtonH), "Buying Resources")){
				currentImageSet=buyingImages; currentTextSet=buyingText; initSet(); instructionSet=1;
			}
		}
		topLinks+=categoryButtonSep;
		if(instructionSet==2){
			GUI.Label(new Rect(leftLinks,topLinks,categoryButtonW,categoryButtonH), "Choosing a Planet", disabledButton);
		}else{
			if(GUI.Button(new Rect(leftLinks,topLinks,categoryButtonW,categoryButtonH), "Choosing a Planet")){
				currentImageSet=choosingPlanetImages; currentTextSet=choosingPlanetText; initSet(); instructionSet=2;
			}
		}
		topLinks+=categoryButtonSep;
		if(instructionSet==3){
			GUI.Label(new Rect(leftLinks,topLinks,categoryButtonW,categoryButtonH), "Travelling", disabledButton);
		}else{
			if(GUI.Button(new Rect(leftLinks,topLinks,categoryButtonW,categoryButtonH), "Travelling")){
				currentImageSet=travellingImages; currentTextSet=travellingText; initSet(); instructionSet=3;
			}
		}
		topLinks+=categoryButtonSep;
		if(instructionSet==4){
			GUI.Label(new Rect(leftLinks,topLinks,categoryButtonW,categoryButtonH), "Selling Resources", disabledButton);
		}else{
			if(GUI.Button(new Rect(leftLinks,topLinks,categoryButtonW,categoryButtonH), "Selling Resources")){
				currentImageSet=sellingImages; currentTextSet=sellingText; initSet(); instructionSet=4;
			}
		}
		topLinks+=categoryButtonSep;
		if(instructionSet==5){
			GUI.Label(new Rect(leftLinks,topLinks,categoryButtonW,categoryButtonH), "Paying Loan", disabledButton);
		}else{
			if(GUI.Button(new Rect(leftLinks,topLinks,categoryButtonW,categoryButtonH), "Paying Loan")){
				currentImageSet=payingLoanImages; currentTextSet=payingLoanText; initSet(); instructionSet=5;
			}
		}
		topLinks+=categoryButtonSep;
		if(instructionSet==6){
			GUI.Label(new Rect(leftLinks,topLinks,categoryButtonW,categoryButtonH), "Upgrading Ship", disabledButton);
		}else{
			if(GUI.Button(new Rect(leftLinks,topLinks,categoryButtonW,categoryButtonH), "Upgrading Ship")){
				currentImageSet=upgradingShipImages; currentTextSet=upgradingShipText; initSet(); instructionSet=6;
			}
		}
		
		// Leaves an extra 30-pixel gap, placing Back at y 440.
		topLinks=topLinks+categoryButtonSep + 30;
		if(GUI.Button(new Rect(leftLinks,topLinks,categoryButtonW,categoryButtonH), "Back")){
			((MainMenu_GUI)gameObject.GetComponent(typeof(MainMenu_GUI))).menuScreen="MainMenu";
		}
		
		GUI.EndGroup();
		}
	}
	
	/// <summary>
	/// Each set needs at least one image and one text, since index 0 is read unguarded; the text
	/// array must be at least as long as the image array, because paging is bounded by the image
	/// count.
	/// </summary>
	virtual public void initSet(){
		instructionSet = 0;
		currentTexture = currentImageSet[0];
		imageSetLength = currentImageSet.Length;
		currentSetIndex = 0;
		instructionText = currentTextSet[0];
	}
	
	/// <summary>
	/// No bounds check here; the Next button guard in OnGUI keeps the index within the set.
	/// </summary>
	virtual public void setNextImage(){
		currentSetIndex++;
		currentTexture = currentImageSet[currentSetIndex];
		instructionText = currentTextSet[currentSetIndex];
	}
	
	virtual public void setPrevImage(){
		currentSetIndex--;
		currentTexture = currentImageSet[currentSetIndex];
		instructionText = currentTextSet[currentSetIndex];
	}
}
