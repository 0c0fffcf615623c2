/*
 * Keeps the shared game flow for turns, money, the loan, resources and saved settings as helpers
 * that act on the static fields of GlobalVariables and on scene objects found by tag. Awake resets
 * the level's state, rolls each planet's first resources and removes explosion objects. endTurn
 * acts only when every ship has a new target: it clears selections, rerolls planet stock and adds
 * interest to the loan. Update then moves the turn counter through nextTurn once allUserMovesDone
 * is also true. High scores and audio settings persist through PlayerPrefs and PlayerPrefsX, and
 * the camera and tooltip helpers pass calls to components on the main camera and on the
 * MainObject-tagged object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GlobalFunctions : MonoBehaviour
{
    /* global functions */

    public Hashtable test;

    /// <summary>
    /// Runs when Unity creates the component, giving each instance its own empty table.
    /// </summary>
    public GlobalFunctions()
    {
        test = new Hashtable();
    }

    public virtual void Awake()
    {
        // Rebuilds currentPlanetNames as a new array from planetNames each time this component
        // wakes, so the level's name pool starts from the full list.
        GlobalVariables.currentPlanetNames = new UnityScript.Lang.Array(GlobalVariables.planetNames);

        // Static fields keep their values across scene loads, so both flags are cleared here;
        // otherwise Update could call nextTurn at once with state left over from the last level.
        GlobalVariables.endTurn = false;
        GlobalVariables.allUserMovesDone = false;

        // The counter starts at the game mode: mode 0 counts up from 0, while mode 10 counts down
        // 10, 9, 8 through nextTurn.
        GlobalVariables.currentTurn = GlobalVariables.gameMode;

        // Funds and loan both start at 4000, so ending at once with no trades scores 4000 - 4000 =
        // 0.
        GlobalVariables.currentFunds = 4000;

        GlobalVariables.currentLoan = 4000;

        // Cleared so the level does not start as "completed", which endGame sets.
        GlobalVariables.levelStatus = null;

        // Gives every Planet-tagged object its first demand and stock before the player's first
        // turn.
        setNewPlanetResources();

        GlobalVariables.currentTurn = GlobalVariables.gameMode;

        // Removes Explosion-tagged objects still in the scene when the level starts.
        destroyClutter();
    }

    public virtual void Start()
    {
        var ships = GameObject.FindGameObjectsWithTag("Ship");

        // With a single ship the player has nothing to choose, so it is selected at once;
        // deselectShips skips that case so it stays selected.
        if (ships.Length < 2)
        {
            ((ShipControls)(ships[0]).GetComponent(typeof(ShipControls))).select();
        }
    }

    public virtual void Update()
    {
        // Checked every frame; nextTurn clears both flags, so the counter moves only once per
        // ended turn.
        if (GlobalVariables.endTurn && GlobalVariables.allUserMovesDone)
        {
            nextTurn();
        }
    }

    public static void endTurn()
    {
        // Nothing happens, and no flag is set, until every ship reports a new target.
        if (checkAllShipsNewTarget())
        {
            GlobalVariables.endTurn = true;

            deselectPlanets();
            deselectShips();

            // Rerolls demand and stock on all planets for the coming turn.
            setNewPlanetResources();

            // Interest runs once per ended turn: 4000 becomes 4400, then 4840.
            updateLoan();
        }
    }

    public static void endGame()
    {
        GlobalVariables.levelStatus = "completed";

        // Score is money left after the loan is paid back, e.g. funds 9000 and loan 4840 give
        // 4160.
        int final_score = GlobalVariables.currentFunds - GlobalVariables.currentLoan;

        addHighScore(final_score);

        // Freezes the game after the score is saved; resumeGame undoes this.
        pauseGame();
    }

    public static void pauseGame()
    {
        GlobalVariables.paused = true;

        // A time scale of 0 stops time-based motion and physics, but Update still runs each frame.
        Time.timeScale = 0;
    }

    public static void resumeGame()
    {
        GlobalVariables.paused = false;

        Time.timeScale = 1;
    }

    public static void deselectPlanets()
    {
        // Hides every selection circle, then has each planet clear its own selected state, before
        // the global reference is dropped.
        var selectCircles = GameObject.FindGameObjectsWithTag("PlanetSelect");
        var planets = GameObject.FindGameObjectsWithTag("Planet");

        PlanetControls thisPlanet;

        foreach (var selectCircle in selectCircles)
        {
            ((((selectCircle).GetComponent(typeof(Renderer)))) as Renderer).enabled = false;
        }

        foreach (var planet in planets)
        {
            // Every Planet-tagged object needs a PlanetControls, or deselect is called on null and
            // throws.
            thisPlanet = (PlanetControls)(planet).GetComponent(typeof(PlanetControls));
            thisPlanet.deselect();
        }

        GlobalVariables.selectedPlanet = null;
    }

    public static void deselectShips()
    {
        var ships = GameObject.FindGameObjectsWithTag("Ship");

        // A lone ship is never deselected, so selectedShip keeps it across turns.
        if (ships.Length > 1)
        {
            foreach (var ship in ships)
            {
                ((ShipControls)(ship).GetComponent(typeof(ShipControls))).deselect();
            }

            GlobalVariables.selectedShip = null;
        }
    }

    public static bool checkAllShipsNewTarget()
    {
        // Counts the ships reporting a new target and compares with the ship count; with no ships
        // both are 0, so the result is true.
        var shipsWithTarget = 0;
        var allShipsUsingTarget = false;

        var ships = GameObject.FindGameObjectsWithTag("Ship");

        foreach (var ship in ships)
        {
            if (((ShipControls)(ship).GetComponent(typeof(ShipControls))).getHasNewTarget())
            {
                shipsWithTarget++;
            }
        }

        if (ships.Length == shipsWithTarget)
        {
            allShipsUsingTarget = true;
        }

        return allShipsUsingTarget;
    }

    public static bool checkAllShipsHaveCargo()
    {
        // Same counting as checkAllShipsNewTarget, but a ship counts only when its used cargo
        // space is above 0; no ships also gives true.
        var shipsWithCargo = 0;
        var allShipsHaveCargo = false;

        var ships = GameObject.FindGameObjectsWithTag("Ship");

        foreach (var ship in ships)
        {
            if (((ShipControls)(ship).GetComponent(typeof(ShipControls))).getUsedCargoSpace() > 0)
            {
                shipsWithCargo++;
            }
        }

        if (ships.Length == shipsWithCargo)
        {
            allShipsHaveCargo = true;
        }

        return allShipsHaveCargo;
    }

    public virtual void nextTurn()
    {
        GlobalVariables.endTurn = false;
        GlobalVariables.allUserMovesDone = false;

        // Mode 0 counts up; a positive mode counts down, e.g. 5 to 4; a negative mode leaves the
        // counter unchanged.
        if (GlobalVariables.gameMode == 0)
        {
            GlobalVariables.currentTurn = GlobalVariables.currentTurn + 1;
        }
        else if (GlobalVariables.gameMode > 0)
        {
            GlobalVariables.currentTurn = GlobalVariables.currentTurn - 1;
        }
    }

    public static void destroyClutter()
    {
        // Only the Explosion tag is removed here; clutterCount counts the separate Clutter tag.
        var explosions = GameObject.FindGameObjectsWithTag("Explosion");

        for (var i = 0; i < explosions.Length; i++)
        {
            Destroy(explosions[i]);
        }
    }

    public static int clutterCount()
    {
        var clutter = GameObject.FindGameObjectsWithTag("Clutter");

        return clutter.Length;
    }

    public static int randomResourceValue(object resource)
    {
        // Each resourceValues entry is {min, max, type}, coerced into an Array so it can be
        // indexed.
        object value = GlobalVariables.resourceValues[resource];

        if (!(value is UnityScript.Lang.Array))
            value = Boo.Lang.Runtime.RuntimeServices.Coerce(value, typeof(UnityScript.Lang.Array));

        var resourceArray = ((UnityScript.Lang.Array)(value));

        var minValue = System.Convert.ToInt32((resourceArray[0]));
        var maxValue = System.Convert.ToInt32((resourceArray[1]));

        // The integer overload of Random.Range excludes the max, so Iron {100, 200} yields 100 to
        // 199.
        return Random.Range(minValue, maxValue);
    }

    [Boo.Lang.DuckTyped]
    public static object getResourceType(object resource)
    {
        object value = GlobalVariables.resourceValues[resource];

        if (!(value is UnityScript.Lang.Array))
            value = Boo.Lang.Runtime.RuntimeServices.Coerce(value, typeof(UnityScript.Lang.Array));

        var resourceArray = ((UnityScript.Lang.Array)(value));

        // Index 2 is the type name, e.g. "Metal" for Gold.
        return resourceArray[2];
    }

    public static bool isResourceType(object resource, object resourceType)
    {
        var localResourceType = getResourceType(resource);

        // With the table's data, isResourceType("Gold", "Metal") is true and
        // isResourceType("Wood", "Metal") is false.
        return Boo.Lang.Runtime.RuntimeServices.EqualityOperator(localResourceType, resourceType);
    }

    public static void updateFunds(int amount)
    {
        var currentFunds = GlobalVariables.currentFunds;
        // The amount is signed: a negative value subtracts, with no floor, so funds can drop below
        // zero.
        GlobalVariables.currentFunds = currentFunds + amount;
    }

    public static void setNewPlanetResources()
    {
        // Called in Awake and again on each accepted endTurn.
        var planets = GameObject.FindGameObjectsWithTag("Planet");

        PlanetControls thisPlanet;

        foreach (var planet in planets)
        {
            thisPlanet = (PlanetControls)(planet).GetComponent(typeof(PlanetControls));
            // Demand moves on first, because the new prices read currentSeekingResource; then the
            // old stock is cleared and new stock drawn.
            thisPlanet.setSeekingResource();
            thisPlanet.availableResources("clear");
            thisPlanet.availableResources("new");
        }
    }

    public static bool buyResources(int amount)
    {
        var currentFunds = GlobalVariables.currentFunds;
        var isResourceBought = false;

        // A purchase needs enough funds: with 500 funds, 500 succeeds and leaves 0, while 501
        // returns false and leaves funds unchanged.
        if (amount <= currentFunds)
        {
            GlobalVariables.currentFunds = currentFunds - amount;
            isResourceBought = true;
        }

        return isResourceBought;
    }

    public static void sellResources(int amount)
    {
        var currentFunds = GlobalVariables.currentFunds;
        GlobalVariables.currentFunds = currentFunds + amount;
    }

    public static void updateLoan()
    {
        var currentLoan = GlobalVariables.currentLoan;

        // Adds 10% in float and truncates on the cast: 4840 gives 5324, and 4845 gives 5329.5,
        // stored as 5329.
        var newLoan = currentLoan + ((currentLoan * 0.1f));
        GlobalVariables.currentLoan = (int)newLoan;
    }

    public static void addHighScore(int score)
    {
        var scores = new int[10];

        // When the stored read gives null, the list starts with this score alone.
        if (null == (PlayerPrefsX.GetIntArray("HighScores")))
        {
            PlayerPrefsX.SetIntArray("HighScores", new int[] {
                    score});
        }
        else
        {
            scores = (PlayerPrefsX.GetIntArray("HighScores"));
            var newScores = new UnityScript.Lang.Array(scores);
            // Appends, sorts ascending, then reverses, so the list is stored highest first: [900,
            // 300] plus 500 gives [900, 500, 300]; each call adds one entry.
            newScores.Push(score);
            newScores.Sort();
            newScores.Reverse();

            scores = ((newScores.ToBuiltin(typeof(int))) as int[]);

            PlayerPrefsX.SetIntArray("HighScores", scores);
        }
    }

    public static int[] getHighScore()
    {
        var scores = PlayerPrefsX.GetIntArray("HighScores");
        return scores;
    }

    public static void resetHighScore()
    {
        // Deletes the key through PlayerPrefs directly rather than through PlayerPrefsX.
        PlayerPrefs.DeleteKey("HighScores");
    }

    public static void zoomToObject(GameObject zoomObject)
    {
        // Does nothing while the camera is already zoomed; the overload with force zooms only when
        // force is true and does nothing when it is false.
        if (!isZoomed())
        {
            // Camera.main is the camera tagged MainCamera; it must carry a CameraControls.
            var cameraControl = (((Camera.main).GetComponent(typeof(CameraControls))) as CameraControls);

            cameraControl.setZoomToObject(zoomObject);
            cameraControl.zoom("in");
        }
    }

    public static void toggleShipPath(bool state)
    {
        // True draws a pointer for each ship whose getTarget result tests true; false destroys
        // every PlanetPointer-tagged object.
        if (state)
        {
            var ships = GameObject.FindGameObjectsWithTag("Ship");

            foreach (var ship in ships)
            {
                if (((ShipControls)(ship).GetComponent(typeof(ShipControls))).getTarget())
                {
                    ((ShipControls)(ship).GetComponent(typeof(ShipControls))).createPointer();
                }
            }
        }
        else
        {
            var pointers = GameObject.FindGameObjectsWithTag("PlanetPointer");

            for (var i = 0; i < pointers.Length; i++)
            {
                Destroy(pointers[i]);
            }
        }
    }

    public static void zoomToObject(GameObject zoomObject, bool force)
    {
        if (force)
        {
            var cameraControl = (((Camera.main).GetComponent(typeof(CameraControls))) as CameraControls);

            cameraControl.setZoomToObject(zoomObject);
            cameraControl.zoom("in");
        }
    }

    public static void zoomOut()
    {
        var cameraControl = (((Camera.main).GetComponent(typeof(CameraControls))) as CameraControls);
        cameraControl.zoom("out");
    }

    public static bool isZoomed()
    {
        // The component is checked first, so a camera without CameraControls gives false instead
        // of throwing.
        if (((Camera.main).GetComponent(typeof(CameraControls))) && ((((Camera.main).GetComponent(typeof(CameraControls))) as CameraControls).isZoomed()))
        {
            return true;
        } else
        {
            return false;
        }
    }

    public static bool isZooming()
    {
        // Uses the same existence check as isZoomed before it asks whether a zoom is in progress.
        if (((Camera.main).GetComponent(typeof(CameraControls))) && ((((Camera.main).GetComponent(typeof(CameraControls))) as CameraControls).isZooming()))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool isZoomTarget(GameObject checkObject)
    {
        var cameraControl = (((Camera.main).GetComponent(typeof(CameraControls))) as CameraControls);

        // Compares instance IDs and gives false when no zoom target is set.
        if (cameraControl.getZoomToObject() && checkObject.GetInstanceID() == cameraControl.getZoomToObject().GetInstanceID())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static void toolTip(string title, string content)
    {
        // Needs an object tagged MainObject that carries InGameGui.
        var inGameGui = ((InGameGui)GameObject.FindGameObjectWithTag("MainObject").GetComponent(typeof(InGameGui)));

        inGameGui.toolTip(title, content);
    }

    public static void clearToolTips()
    {
        var inGameGui = ((InGameGui)GameObject.FindGameObjectWithTag("MainObject").GetComponent(typeof(InGameGui)));

        inGameGui.clearToolTips();
    }

    public static bool randomPercentage(int percent)
    {
        // Draws 1 to 100 inclusive, so percent 25 is true about a quarter of the time; 0 is never
        // true and 100 always is.
        var number = Random.Range(1, 101);

        return number <= percent;
    }

    public static void setAudioMute(bool setTo)
    {
        PlayerPrefsX.SetBool("AudioMute", setTo);
    }

    public static bool getAudioMute()
    {
        return PlayerPrefsX.GetBool("AudioMute");
    }

    public static void setAudioMusic(float setTo)
    {
        PlayerPrefs.SetFloat("AudioMusic", setTo);
    }

    public static float getAudioMusic()
    {
        // Unity returns 0 for a float key that was never saved.
        return PlayerPrefs.GetFloat("AudioMusic");
    }

    public static void setAudioGame(float setTo)
    {
        PlayerPrefs.SetFloat("AudioGame", setTo);
    }

    public static float getAudioGame()
    {
        return PlayerPrefs.GetFloat("AudioGame");
    }

    /// <summary>
    /// Master volume writes both stored levels; getAudioMaster reads back the larger one, e.g.
    /// music 0.4 and game 0.7 give 0.7.
    /// </summary>
    public static void setAudioMaster(float setTo)
    {
        PlayerPrefs.SetFloat("AudioMusic", setTo);
        PlayerPrefs.SetFloat("AudioGame", setTo);
    }

    public static float getAudioMaster()
    {
        var masterVolume = Mathf.Max(getAudioMusic(), getAudioGame());

        return masterVolume;
    }

    public static void setCargoWarning(bool setTo)
    {
        PlayerPrefsX.SetBool("CargoWarning", setTo);
    }

    public static bool getCargoWarning()
    {
        return PlayerPrefsX.GetBool("CargoWarning");
    }

    public static bool isPlayerType(string playerType)
    {
        var isPlayerType = false;

        // An unknown type string, or a platform not listed under the type, gives false; "Phone" on
        // Android gives true.
        if (playerType == "Web")
        {
            if (UnityEngine.Application.platform == RuntimePlatform.WindowsWebPlayer || UnityEngine.Application.platform == RuntimePlatform.OSXWebPlayer || UnityEngine.Application.platform == RuntimePlatform.NaCl)
            {
                isPlayerType = true;
            }
        }
        else if (playerType == "Phone")
        {
            if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer || UnityEngine.Application.platform == RuntimePlatform.Android)
            {
                isPlayerType = true;
            }
        }
        else if (playerType == "Desktop")
        {
            if (UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer || UnityEngine.Application.platform == RuntimePlatform.OSXPlayer || UnityEngine.Application.platform == RuntimePlatform.LinuxPlayer)
            {
                isPlayerType = true;
            }
        }
        else if (playerType == "Editor")
        {
            if (UnityEngine.Application.platform == RuntimePlatform.OSXEditor || UnityEngine.Application.platform == RuntimePlatform.WindowsEditor)
            {
                isPlayerType = true;
            }
        }

        return isPlayerType;
    }

    public virtual void encoder()
    {
        // Encodes a fixed string as UTF-8 Base64, prints both forms and passes the result to
        // decoder, which reverses it.
        var initialString = "something";
        var initialBytes = System.Text.Encoding.UTF8.GetBytes(initialString);
        var convertedString = System.Convert.ToBase64String(initialBytes);

        print(initialString);
        print(convertedString);

        decoder(convertedString);
    }

    public virtual void decoder(string encodedText)
    {
        // Throws FormatException if the text is not valid Base64.
        var convertedBytes = System.Convert.FromBase64String(encodedText);
        var initialString = System.Text.Encoding.UTF8.GetString(convertedBytes);

        print(initialString);

    }

    public virtual void getLocalStorageValue()
    {
    }

    public virtual void setLocalStorageValue()
    {
    }

    public virtual void Main()
    {
    }

}
