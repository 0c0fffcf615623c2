/*
 * Draws the in-game HUD and the sliding pause and score panels with Unity's immediate-mode GUI,
 * and maps the Escape, E and B keys onto the same actions as the buttons. Update and OnGUI share
 * state. Setting menuDir starts a slide, moveMenu (called from OnGUI) steps menuTop and groupTop,
 * and menuMoving hides the HUD while the panel travels. Turn ending, game ending, pausing and
 * resuming go through GlobalFunctions and read GlobalVariables. The class keeps its own flags for
 * the bank panel, the no-cargo warning and the tooltip that toolTip and clearToolTips control.
 * playSound picks between two clips that Main takes from GUISounds.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class InGameGui : MonoBehaviour
{
    public Texture2D close;

    public Texture2D menu;

    public Texture2D panel;

    public GUIStyle panelStyle;

    public GUIStyle rightPanel;

    public GUIStyle leftPanel;

    public string turnType;

    public GUISkin inGameGui;

    /// <summary>
    /// Top of the pause panel when it is hidden above the screen; Start sets it to -256, the
    /// panel's own height.
    /// </summary>
    private int guiStartTop;

    /// <summary>
    /// Top at which the 256-pixel panel sits vertically centered, computed once in Start.
    /// </summary>
    private int guiEndTop;

    /// <summary>
    /// Top of the pause or score panel as drawn by OnGUI; only moveMenu updates it, so it keeps the
    /// last slide position.
    /// </summary>
    private int groupTop;

    private bool menuMoving;

    /// <summary>
    /// Slide direction: "down" brings the panel in, "up" takes it away, and null means no slide is
    /// running.
    /// </summary>
    private string menuDir;

    private bool banking;

    public AudioClip[] GUISounds;

    /// <summary>
    /// Set once a countdown mode reaches turn zero; nothing in this class clears it, so End Game
    /// keeps replacing End Turn.
    /// </summary>
    private bool lastTurn;

    /// <summary>
    /// Dollar amount picked in the bank panel; the bank controls bound it by 0 and the smaller of
    /// loan and funds, and closing the panel resets it.
    /// </summary>
    private int amountToPay;

    private bool noCargoWarning;

    private bool showToolTip;

    private string toolTipTitle;

    private string toolTipContent;

    private int menuTop;

    private AudioClip buySellSound;

    private AudioClip shipTravel;

    public InGameGui()
    {
        // guiStartTop is still zero here because Start has not run yet, so menuTop begins at 0
        // rather than off screen.
        menuTop = guiStartTop;
        // Placeholder clips so the fields hold a clip before Main replaces them from GUISounds.
        buySellSound = new AudioClip();
        shipTravel = new AudioClip();
    }

    public virtual void OnApplicationQuit()
    {
        // Same cleanup that Restart and Quit run before loading a level.
        GlobalFunctions.destroyClutter();
    }

    public virtual void Start()
    {
        // Mode 0 counts turns upward and the other modes count down, which is why OnGUI treats
        // turn zero in those modes as the last turn.
        if (GlobalVariables.gameMode == 0)
            turnType = "Turn : ";
        else
            turnType = "Turns Left: ";
        menuMoving = false;
        menuDir = null;
        guiStartTop = -256;
        // Centers the 256-pixel panel; for example, a 600-pixel screen gives 300 - 128 = 172.
        guiEndTop = Screen.height / 2 - 128;
        banking = false;
    }

    public virtual void Update()
    {
        var escapeKey = Input.GetKeyDown("escape");
        var eKey = Input.GetKeyDown("e");
        var bKey = Input.GetKeyDown("b");
        GameObject[] shipList;
        // Escape while paused starts the slide-up, like Resume Game; moveMenu resumes when the
        // slide ends.
        if (escapeKey && GlobalVariables.paused) {
            menuDir = "up";
        }
        else if (escapeKey && !GlobalVariables.paused) {
            // A zoomed view takes priority: Escape zooms out and calls closeTrade on every object
            // tagged Ship instead of pausing. While a zoom is still animating this check fails, so
            // Escape opens the menu.
            if (GlobalFunctions.isZoomed() && !GlobalFunctions.isZooming()) {
                GlobalFunctions.zoomOut();
                var shipIndex = 0;
                shipList = GameObject.FindGameObjectsWithTag("Ship");
                for (var shipCount = shipList.Length; shipIndex < shipCount; shipIndex++) ((ShipControls)shipList[shipIndex].GetComponent(typeof(ShipControls))).closeTrade();
            }
            else {
                menuDir = "down";
                GlobalFunctions.pauseGame();
            }
        }
        // The E shortcut follows the same rules as the End Turn button: not paused, level not
        // completed, no turn already ending, not the last turn, and every ship has a new target.
        if (eKey && !GlobalVariables.paused && !GlobalVariables.endTurn && !lastTurn && !RuntimeServices.EqualityOperator(GlobalVariables.levelStatus, "completed") && GlobalFunctions.checkAllShipsNewTarget())
        {
            // With the cargo warning on and a ship empty the turn does not end; the flag makes
            // OnGUI show the Yes/No warning instead.
            if (checkNoCargoWarning())
            {
                noCargoWarning = true;
            }
            else
            {
                GlobalFunctions.endTurn();
                playSound("shipTravel");
            }
        }
        // On the final turn E ends the game, like the End Game button, only while not paused.
        if (eKey && lastTurn && !GlobalVariables.paused)
        {
            menuDir = "down";
            GlobalFunctions.endGame();
        }
        // Same toggle as the $ Bank $ and Cancel buttons.
        if (bKey && !GlobalVariables.paused)
            bankingToggle();
    }

    public virtual void OnGUI()
    {
        GUI.skin = inGameGui;
        GUIStyle normalLabelBold = GUI.skin.GetStyle("normalLabel"),
        bankingAdd = GUI.skin.GetStyle("bankAdd"),
        bankingMinus = GUI.skin.GetStyle("bankMinus"),
        normalButtonWhite = GUI.skin.GetStyle("normalButton"),
        normalLabelWhite = GUI.skin.GetStyle("normalLabel"),
        disabledButton = GUI.skin.GetStyle("disabledButton"),
        warningGUI = GUI.skin.GetStyle("warningPanel"),
        warningGUILabel = GUI.skin.GetStyle("warningLabel"),
        toolTipTitleStyle = GUI.skin.GetStyle("toolTipTitle"),
        toolTipContentStyle = GUI.skin.GetStyle("toolTipContent"),
        audioToggle = GUI.skin.GetStyle("audioToggle");
        // OnGUI runs once per GUI event, often several times per rendered frame, so the slide
        // advances one step per event.
        if (menuDir == "up" || menuDir == "down") moveMenu();
        var guiCenterX = (Screen.width / 2);
        var guiCenterY = (Screen.height / 2);
        var quitButton = new Rect(guiCenterX - 75, guiCenterY + 20, 150, 30);
        // The HUD appears only while the game runs and no panel is sliding; otherwise the else
        // branch draws the pause or score panel at groupTop.
        if (!GlobalVariables.paused && !menuMoving) {
            GUIStyle topLeft = GUI.skin.GetStyle("topLeft"),
            topRight = GUI.skin.GetStyle("topRight");
            var bankButton = new Rect(Screen.width - 100, 5, 100, 40);
            var turnButton = new Rect(Screen.width - 110, Screen.height - 45, 100, 40);
            var menuButton = new Rect(10, Screen.height - 45, 100, 40);
            GUI.BeginGroup(new Rect(0, 0, Screen.width, 60));
            GUI.Box(new Rect(0, 0, 300, 60), "", topLeft);
            GUI.Box(new Rect(Screen.width - 300, 0, 300, 60), "", topRight);
            GUI.Label(new Rect(0, 0, 290, 50), turnType + GlobalVariables.currentTurn, normalLabelBold);
            var extraSpace = 0;
            if (GlobalVariables.currentLoan > 0)
                GUI.Label(new Rect(Screen.width - 260, 20, 100, 20), "Loan : $" + GlobalVariables.currentLoan);
            else
                extraSpace = 14;
            GUI.Label(new Rect(Screen.width - 260, extraSpace, 160, 20), "Money : $" + GlobalVariables.currentFunds);
            GUI.EndGroup();
            if (GUI.Button(bankButton, "$ Bank $")) bankingToggle();
            GUI.Box(new Rect(Screen.width - 300, Screen.height - 60, 300, 60), panel, rightPanel);
            // In countdown modes turn 0 is the final turn, and from then on the turn button reads
            // End Game.
            if (GlobalVariables.currentTurn == 0 && GlobalVariables.gameMode > 0) lastTurn = true;
            if (!GlobalVariables.endTurn && !lastTurn)
                if (GlobalFunctions.checkAllShipsNewTarget()) {
                    if (GUI.Button(turnButton, "End Turn") && GlobalFunctions.checkAllShipsNewTarget()) {
                        if (checkNoCargoWarning())
                        {
                            noCargoWarning = true;
                        }
                        else
                        {
                            GlobalFunctions.endTurn();
                            playSound("shipTravel");
                        }
                    }
                }
                else {
                    GUI.Label(turnButton, "End Turn", disabledButton);
                }
            // Reached only once lastTurn is set; the End Turn branch above is skipped then, and
            // both buttons share turnButton.
            if (lastTurn && GUI.Button(turnButton, "End Game")) {
                menuDir = "down";
                GlobalFunctions.endGame();
            }
            GUI.Box(new Rect(0, Screen.height - 60, 300, 60), panel, leftPanel);
            // Same effect as Escape from the unpaused, unzoomed view: pause and start the downward
            // slide.
            if (GUI.Button(menuButton, "Menu")) {
                menuDir = "down";
                GlobalFunctions.pauseGame();
            }
            var audioMute = GlobalFunctions.getAudioMute();
            // The mute flag is read, shown as a toggle and written back on every GUI event, so
            // outside changes appear here and a click takes effect at once.
            audioMute = GUI.Toggle(new Rect(220, Screen.height - 40, 30, 30), audioMute, "", audioToggle);
            GlobalFunctions.setAudioMute(audioMute);
            if (!GlobalVariables.paused)
                if (noCargoWarning) {
                    // Uses the same 256-pixel square below the top bar as the bank panel. Yes ends
                    // the turn without checking cargo again, and No only dismisses the warning.
                    GUI.BeginGroup(new Rect(guiCenterX - 128, 60, 256, 256));
                    GUI.Box(new Rect(0, 0, 256, 256), "", warningGUI);
                    GUI.Label(new Rect(16, 20, 224, 20), "Warning !", normalLabelWhite);
                    GUI.Label(new Rect(16, 68, 224, 100), "You currently have no cargo in your ship. Do you wish to travel anyway?", warningGUILabel);
                    if (GUI.Button(new Rect(140, 206, 100, 30), "Yes", normalButtonWhite)) {
                        GlobalFunctions.endTurn();
                        playSound("shipTravel");
                        noCargoWarning = false;
                    }
                    if (GUI.Button(new Rect(16, 206, 100, 30), "No", normalButtonWhite)) noCargoWarning = false;
                    GUI.EndGroup();
                }
            if (!GlobalVariables.paused && banking) {
                var closeButton = new Rect(232, 4, 20, 20);
                GUI.BeginGroup(new Rect(guiCenterX - 128, 60, 256, 256));
                GUI.Box(new Rect(0, 0, 256, 256), "");
                // Repayment is capped by both loan and funds; for example, a loan of 500 with
                // funds of 300 allows at most 300.
                var availableToPay = Mathf.Min(GlobalVariables.currentLoan, GlobalVariables.currentFunds);
                GUI.Label(new Rect(16, 20, 224, 20), "Bank", normalLabelWhite);
                GUI.Label(new Rect(16, 68, 224, 20), "Current Funds: $" + GlobalVariables.currentFunds);
                GUI.Label(new Rect(16, 96, 224, 20), "Current Loan : $" + GlobalVariables.currentLoan);
                // GUI.Button comes first in the && so the button is drawn even when the range
                // check fails; the check stops minus from going below 0.
                if (GUI.Button(new Rect(16, 148, 20, 20), "", bankingMinus) && amountToPay > 0 && amountToPay <= availableToPay) amountToPay--;
                // The slider's float result is cast to int, so dragging yields whole dollars only,
                // truncated toward zero.
                amountToPay = (int)GUI.HorizontalSlider(new Rect(36, 148, 184, 20), amountToPay, 0, availableToPay);
                GUI.Label(new Rect(16, 128, 224, 20), "$" + amountToPay, normalLabelWhite);
                if (GUI.Button(new Rect(220, 148, 20, 20), "", bankingAdd) && amountToPay >= 0 && amountToPay < availableToPay) amountToPay++;
                if (GUI.Button(new Rect(16, 170, 100, 30), "None", normalButtonWhite)) amountToPay = 0;
                if (GUI.Button(new Rect(140, 170, 100, 30), "Max", normalButtonWhite)) amountToPay = availableToPay;
                // Pay is clickable only for a positive amount; at 0 a label in the disabled style
                // takes its place.
                if (amountToPay > 0)
                {
                    if (GUI.Button(new Rect(140, 206, 100, 30), "Pay", normalButtonWhite)) pay();
                }
                else
                    GUI.Label(new Rect(140, 206, 100, 30), "Pay", disabledButton);

                if (GUI.Button(new Rect(16, 206, 100, 30), "Cancel", normalButtonWhite)) bankingToggle();
                GUI.EndGroup();
            }
        }
        else {
            Rect restartButton, menuButton;
            // Pause panel, shown while paused on an unfinished level and also during any upward
            // slide so the panel stays visible as it leaves.
            if (GlobalVariables.paused && !RuntimeServices.EqualityOperator(GlobalVariables.levelStatus, "completed") || menuMoving && menuDir == "up") {
                GUI.BeginGroup(new Rect(guiCenterX - 128, groupTop, 256, 256));
                var resumeButton = new Rect(53, 26, 150, 60);
                restartButton = new Rect(53, 100, 150, 60);
                quitButton = new Rect(53, 174, 150, 60);
                GUI.Box(new Rect(0, 0, 256, 256), "");
                if (GUI.Button(resumeButton, "Resume Game")) menuDir = "up";
                if (GUI.Button(restartButton, "Restart")) {
                    GlobalFunctions.resumeGame();
                    GlobalFunctions.destroyClutter();
                    Application.LoadLevel(Application.loadedLevel);
                }
                if (GUI.Button(quitButton, "Quit")) {
                    GlobalFunctions.resumeGame();
                    GlobalFunctions.destroyClutter();
                    Application.LoadLevel("MainMenu");
                }
                GUI.EndGroup();
            }
            else if (GlobalVariables.paused && RuntimeServices.EqualityOperator(GlobalVariables.levelStatus, "completed") || menuMoving && menuDir == "up") {
                restartButton = new Rect(53, 100, 150, 60);
                quitButton = new Rect(53, 174, 150, 60);
                GUI.BeginGroup(new Rect(guiCenterX - 128, groupTop, 256, 256));
                GUI.Box(new Rect(0, 0, 256, 256), "");
                // Score is funds minus loan; for example, 1200 in funds with a 500 loan scores
                // 700.
                var score = GlobalVariables.currentFunds - GlobalVariables.currentLoan;
                GUI.Label(new Rect(0, 20, 256, 20), "Score", normalLabelBold);
                GUI.Label(new Rect(0, 50, 256, 40), score.ToString(), normalLabelBold);
                if (GUI.Button(restartButton, "Play Again")) {
                    GlobalFunctions.resumeGame();
                    GlobalFunctions.destroyClutter();
                    Application.LoadLevel(Application.loadedLevel);
                }
                if (GUI.Button(quitButton, "Quit")) {
                    GlobalFunctions.resumeGame();
                    GlobalFunctions.destroyClutter();
                    Application.LoadLevel("MainMenu");
                }
                GUI.EndGroup();
            }
        }
        if (showToolTip) {
            // The mouse position is converted with ScreenToGUIPoint, and the box is placed one
            // pixel right of and below it.
            var inverseMousePos = Event.current.mousePosition;
            var screenPoint = GUIUtility.ScreenToGUIPoint(inverseMousePos);
            var toolTipWidth = 192;
            var toolTipTop = screenPoint.y + 1;
            var toolTipLeft = screenPoint.x + 1;
            // A box that would run past the bottom or right edge flips to the other side of the
            // cursor. For example, on a 768-high screen a top of 701 exceeds 768 - 192 = 576 and
            // becomes 701 - 194 = 507. The same 192 serves as both width and height.
            if (!(toolTipTop <= Screen.height - toolTipWidth)) toolTipTop -= toolTipWidth + 2;
            if (!(toolTipLeft <= Screen.width - toolTipWidth)) toolTipLeft -= toolTipWidth + 2;
            GUI.BeginGroup(new Rect(toolTipLeft, toolTipTop, toolTipWidth, toolTipWidth));
            GUI.Box(new Rect(0, 0, toolTipWidth, toolTipWidth), "");
            GUI.Label(new Rect(10, 10, toolTipWidth, 20), this.toolTipTitle, toolTipTitleStyle);
            GUI.Label(new Rect(10, 30, toolTipWidth, 160), this.toolTipContent, toolTipContentStyle);
            GUI.EndGroup();
        }
    }

    public virtual bool checkNoCargoWarning()
    {
        // True only when the game is not paused, the cargo warning option is on, and not every
        // ship carries cargo.
        return !GlobalVariables.paused && GlobalFunctions.getCargoWarning() && !GlobalFunctions.checkAllShipsHaveCargo();
    }

    public virtual void moveMenu()
    {
        if (menuDir == "down")
            if (menuTop < guiEndTop)
            {
                // Each frame moves a thirtieth of the travel distance, so the slide takes about 30
                // OnGUI calls; with -256 and 256 that is 512 / 30 = 17 pixels per step using
                // integer division. The loop stops once menuTop reaches or passes guiEndTop, so it
                // may overshoot by up to one step.
                menuTop += -(guiStartTop - guiEndTop) / 30;
                groupTop = menuTop;
                menuMoving = true;
            }
            else if (menuTop >= guiEndTop)
            {
                menuMoving = false;
                menuDir = null;
            }
        if (menuDir == "up")
            if (menuTop > guiStartTop)
            {
                // Mirrors the downward step; once menuTop is at or above guiStartTop again the menu
                // is hidden and the game resumes, which is why Resume only sets menuDir to "up"
                // instead of resuming directly.
                menuTop -= -(guiStartTop - guiEndTop) / 30;
                groupTop = menuTop;
                menuMoving = true;
            }
            else if (menuTop <= guiStartTop)
            {
                menuMoving = false;
                menuDir = null;
                GlobalFunctions.resumeGame();
            }
    }

    public virtual void pay()
    {
        // The same amount comes off both loan and funds. The panel is open when Pay is clicked, so
        // bankingToggle then closes it and resets amountToPay to 0.
        GlobalVariables.currentLoan -= amountToPay;
        GlobalVariables.currentFunds -= amountToPay;
        playSound("buySell");
        bankingToggle();
    }

    public virtual void bankingToggle()
    {
        // Closing clears amountToPay so the panel reopens at $0; opening keeps the value as it is.
        if (banking)
        {
            banking = false;
            amountToPay = 0;
        }
        else
        {
            banking = true;
        }
    }

    public virtual void toolTip(string title,
        string content)
    {
        // If both strings are empty the call does nothing and any earlier tooltip stays shown;
        // only clearToolTips hides it.
        if (title.Length > 0 || content.Length > 0) {
            this.toolTipTitle = title;
            this.toolTipContent = content;
            this.showToolTip = true;
        }
    }

    public virtual void clearToolTips()
    {
        this.toolTipTitle = null;
        this.toolTipContent = null;
        this.showToolTip = false;
    }

    public virtual void playSound(string soundName)
    {
        // When muted, nothing plays. Otherwise the game volume is applied before each play, and
        // names other than buySell and shipTravel play nothing.
        if (!GlobalFunctions.getAudioMute()) {
            audio.volume = GlobalFunctions.getAudioGame();
            if (soundName == "buySell") {
                audio.clip = buySellSound;
                audio.Play();
            }
            else if (soundName == "shipTravel") {
                audio.clip = shipTravel;
                // The travel clip starts 8.2 seconds in rather than at its beginning.
                audio.time = 8.2f;
                audio.Play();
            }
        }
    }

    public virtual void Main()
    {
        // Needs at least two entries in GUISounds: index 0 becomes the buy/sell sound and index 1
        // the ship travel sound.
        buySellSound = GUISounds[0];
        shipTravel = GUISounds[1];
    }
}
