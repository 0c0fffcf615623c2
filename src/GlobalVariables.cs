using UnityEngine;
using System.Collections;

[System.Serializable]
public class GlobalVariables : MonoBehaviour
{
    /* global vars definition */
    /// <summary>
    /// A counter used throughout the game to track rounds of game play
    /// </summary>
    [System.NonSerialized]
    public static int currentTurn;
    /// <summary>
    /// Stores the game mode, which is also the starting turn. If gameMode is 0 the turn counter always counts up.
    /// If gameMode is greater than 0 the turn counter always counts down.
    /// </summary>
    [System.NonSerialized]
    public static int gameMode;
    /// <summary>
    /// Used throughout the game to determine if the game is paused
    /// </summary>
    [System.NonSerialized]
    public static bool paused;
    /// <summary>
    /// Used to determine if a level has been completed or not. Stores completed as the value
    /// </summary>
    [System.NonSerialized]
    public static object levelStatus;
    /// <summary>
    /// Stores the selected ship as long as a ship is currently selected
    /// </summary>
    [System.NonSerialized]
    public static GameObject selectedShip;
    /// <summary>
    /// Stores the selected planet as long as a planet is currently selected
    /// </summary>
    [System.NonSerialized]
    public static GameObject selectedPlanet;
    /// <summary>
    /// Separate from paused; pauseGame and resumeGame only touch paused.
    /// </summary>
    [System.NonSerialized]
    public static bool isPaused;
    /// <summary>
    /// Used to determine if a users turn is complete or not
    /// </summary>
    [System.NonSerialized]
    public static bool endTurn;
    /// <summary>
    /// Set once all moves of the turn are done; together with endTurn it starts the next turn
    /// </summary>
    [System.NonSerialized]
    public static bool allUserMovesDone;
    /// <summary>
    /// The current funds available to the player
    /// </summary>
    [System.NonSerialized]
    public static int currentFunds;
    /// <summary>
    /// The running loan the player carries throughout the game, this is paid back when the player finishes a level
    /// </summary>
    [System.NonSerialized]
    public static int currentLoan;
    /// <summary>
    /// The count of clutter, however this is not used in the current version
    /// </summary>
    [System.NonSerialized]
    public static int clutterCount;
    [System.NonSerialized]
    public static string gameVersion;
    [System.NonSerialized]
    public static UnityScript.Lang.Array resourceTypes;
    [System.NonSerialized]
    public static UnityScript.Lang.Array resources;
    [System.NonSerialized]
    public static Hashtable resourceValues;
    /// <summary>
    /// The current audio level of the background
    /// </summary>
    [System.NonSerialized]
    public static float audioLevelMusic;
    /// <summary>
    /// The current audio level of effects during game play
    /// </summary>
    [System.NonSerialized]
    public static float audioLevelGame;
    /// <summary>
    /// Used throughout the game to determine if all audio is muted for the user
    /// </summary>
    [System.NonSerialized]
    public static bool audioMute;
    [System.NonSerialized]
    public static UnityScript.Lang.Array planetNames;
    [System.NonSerialized]
    public static UnityScript.Lang.Array currentPlanetNames;

    static GlobalVariables()
    {
        gameVersion = "1.0.1";

        // Type names must match the third element of each resourceValues entry for isResourceType
        // to compare equal.
        resourceTypes = new UnityScript.Lang.Array() { "Normal", "Metal", "Gem", "Technology", "Organic" };
        resources = new UnityScript.Lang.Array() { "Scrap", "Iron", "Wood", "Crystal", "Gold", "Siliumantite", "Food", "Nano Bots", "Amandamite", "Oxygen", "Palatium", "Ship Engines" };
        // Every key must also appear in resources and hold {min, max, type} with min below max;
        // randomResourceValue reads index 0 and 1 as integers.
        Hashtable tempHash = new Boo.Lang.Hash();
        // Prices climb roughly down the list, so Ship Engines at 16000 to 45000 is the costliest
        // and Scrap at 50 to 120 the cheapest.
        tempHash.Add("Scrap", new object[] {50, 120, "Technology"});
        tempHash.Add("Iron", new object[] {100, 200, "Metal"});
        tempHash.Add("Wood", new object[] {140, 460, "Organic"});
        tempHash.Add("Crystal", new object[] {400, 900, "Gem"});
        tempHash.Add("Gold", new object[] {400, 1200, "Metal"});
        tempHash.Add("Siliumantite", new object[] {1100, 2800, "Gem"});
        tempHash.Add("Food", new object[] {1400, 3500, "Organic"});
        tempHash.Add("Nano Bots", new object[] {3100, 6200, "Technology"});
        tempHash.Add("Amandamite", new object[] {4400, 9900, "Gem"});
        tempHash.Add("Oxygen", new object[] {5600, 14500, "Organic"});
        tempHash.Add("Palatium", new object[] {9600, 18100, "Metal"});
        tempHash.Add("Ship Engines", new object[] {16000, 45000, "Technology"});
        resourceValues = tempHash;
        
        // Both arrays are built once per process in this static constructor; Awake only refreshes
        // currentPlanetNames from planetNames.
        planetNames = new UnityScript.Lang.Array() { "Sovis", "Astora", "Beuvis", "Ucronoe", "Sayephus", "Effrarvis", "Soyoter", "Agrgeron", "Fuadeoter", "Udiycrore", "Nazuno", "Othoria", "Ciocarro", "Uplinda", "Soeovis", "Erpleshan", "Seyanus", "Aplhore", "Tioneigawa", "Obaspiuq", "Zonerth", "Eclarth", "Poemia", "Aplolla", "Soyolara", "Addrillon", "Sauestea", "Echjiuq", "Wouqiurus", "Ixiyswerth", "Teter", "Atrichi", "Seyhines", "Astrore", "Sueliv", "Absmurn", "Geyeliv", "Eclcyria", "Suajeybos", "Omiysleon", "Runus", "Ecrolla", "Coucury", "Uflolla", "Suioruta", "Arsnilles", "Fieebos", "Ethlippe", "Feodeutis", "Atuyblilia", "Hetera", "Uglov", "Boiria", "Uthurn", "Sioothea", "Opplomia", "Ceuulara", "Ostrwolla", "Suweuthea", "Aioacleon" };
        // A fresh copy so taking names out of currentPlanetNames leaves planetNames complete.
        currentPlanetNames = new UnityScript.Lang.Array(planetNames);
    }
    
    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
