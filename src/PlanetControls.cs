/*
 * Each planet spawned from a prefab gets a random look (scale, tilt, spin, ring, moon, material
 * colors), a name, and a market of eight or nine resources with prices for the current turn.
 * Clicks and the "t" key drive a flow: the first click selects the planet, a later click or key
 * press zooms in and opens the trade panel, and with a docked ship the player can buy cargo in
 * OnGUI. Market prices depend on two seeking types held as a pair: currentSeekingResource is the
 * type bought at a premium now and seekingResource is the type sought next turn. Selection, zoom
 * and funds live in GlobalVariables and GlobalFunctions, which this class reads and updates.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PlanetControls : MonoBehaviour
{
    /// <summary>
    /// Shown in the tooltip and the trade panel headers. Set by setPlanetName during Start, which
    /// replaces any value assigned before then.
    /// </summary>
    public string planetName;

    public bool isHome;

    private bool hasRing;

    private bool rotateDir;

    /// <summary>
    /// Ship currently at this planet; trading and zooming in with "t" both need it to be set.
    /// </summary>
    public GameObject dockedShip;

    /// <summary>
    /// Material names, cut at their first space, that keep their authored color instead of being
    /// randomized in Start.
    /// </summary>
    public string[] nonRandomMaterials;

    public GameObject moon;

    public GameObject halo;

    /// <summary>
    /// Index into this renderer's materials whose randomized color the halo copies.
    /// </summary>
    public int haloColorIndex;

    private GameObject newMoon;

    private GameObject selectedShip;

    private bool detailsVisible;

    public string planetType;

    /// <summary>
    /// Resource type this planet will seek next turn; setSeekingResource moves it into
    /// currentSeekingResource before drawing a new one.
    /// </summary>
    private string seekingResource;

    /// <summary>
    /// Resource type sought this turn; resources of this type get the seekingTypeInflation markup
    /// in getNewResource.
    /// </summary>
    private string currentSeekingResource;

    private bool planetSelected;

    /// <summary>
    /// Resource name to integer unit price for this turn, filled once by availableResources("new")
    /// and emptied by availableResources("clear").
    /// </summary>
    public Hashtable currentTurnResourceValues;

    private int rotateSpeed;

    private float planetScale;

    /// <summary>
    /// Price multiplier for resources matching the planet's own type (0.7 makes them cheaper here).
    /// </summary>
    private float planetTypeReduction;

    /// <summary>
    /// Price multiplier for resources of the type sought this turn (1.3 makes them dearer); it
    /// takes priority over planetTypeReduction.
    /// </summary>
    private float seekingTypeInflation;

    private bool showAllPlanetsInfo;

    public GUISkin planetGui;

    /// <summary>
    /// Quantity the player is about to buy in the purchase view; ranges from 0 to maxSellable.
    /// </summary>
    private int amountToSell;

    /// <summary>
    /// Upper limit for amountToSell: the smaller of free cargo space and the units current funds
    /// can pay for.
    /// </summary>
    private int maxSellable;

    private string selectedResource;

    /// <summary>
    /// False shows the resource list, true shows the purchase view for selectedResource.
    /// </summary>
    private bool displayResourceWindow;

    private int totalSale;

    private Vector2 scrollPosition;

    public PlanetControls()
    {
        currentTurnResourceValues = new Hashtable();
        scrollPosition = Vector2.zero;
    }

    public virtual void Start()
    {
        setPlanetName();
        planetTypeReduction = 0.7f;
        seekingTypeInflation = 1.3f;
        planetSelected = false;
        detailsVisible = false;
        // The int overload of Random.Range excludes its maximum, so the spin speed is 10 to 29
        // degrees per second.
        rotateSpeed = UnityEngine.Random.Range(10, 30);
        // A single random factor is written to all three axes, so the planet grows uniformly by 1x
        // to 1.7x.
        planetScale = UnityEngine.Random.Range(1f, 1.7f);
        Vector3 scale = transform.localScale;
        scale.x = planetScale;
        transform.localScale = scale;
        scale = transform.localScale;
        scale.y = planetScale;
        transform.localScale = scale;
        scale = transform.localScale;
        scale.z = planetScale;
        transform.localScale = scale;
        // Each raw quaternion component gets its own random value, which gives a random starting
        // tilt.
        Quaternion rotation = transform.localRotation;
        rotation.x = UnityEngine.Random.Range(0f, 1.1f);
        transform.localRotation = rotation;
        rotation = transform.localRotation;
        rotation.y = UnityEngine.Random.Range(0f, 1.1f);
        transform.localRotation = rotation;
        rotation = transform.localRotation;
        rotation.z = UnityEngine.Random.Range(0f, 1.1f);
        transform.localRotation = rotation;
        rotation = transform.localRotation;
        rotation.w = UnityEngine.Random.Range(0f, 1.1f);
        transform.localRotation = rotation;
        hasRing = UnityEngine.Random.value > 0.5f;
        rotateDir = UnityEngine.Random.value > 0.5f;
        // The halo is parented to the planet, so it follows the planet's position and spin; its
        // 0.2 local scale is relative to the planet's scale.
        GameObject newHalo = (GameObject)UnityEngine.Object.Instantiate(halo, transform.position, transform.rotation);
        newHalo.transform.parent = transform;
        newHalo.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        // Rings come from a child tagged "PlanetRing" that is only made visible here. Like the
        // "PlanetSelect" glow, that child must exist on the prefab, because the result is used
        // without a null check.
        if (hasRing)
        {
            Transform ringObj = this.getChildByTag("PlanetRing");
            ((Renderer)ringObj.GetComponent(typeof(Renderer))).enabled = true;
        }

        // About half of the planets get a moon, offset 1 to 1.5 units along x and z and parented
        // so it orbits along with the spin.
        if (UnityEngine.Random.value > 0.5f)
        {
            newMoon = (GameObject)
                UnityEngine.Object.Instantiate(
                    moon,
                    new Vector3(
                        transform.position.x + UnityEngine.Random.Range(1f, 1.5f),
                        transform.position.y,
                        transform.position.z + UnityEngine.Random.Range(1f, 1.5f)),
                    transform.rotation);
            newMoon.transform.parent = transform;
        }

        int i = 0;
        // Renderer.materials returns this renderer's own instances, so the color changes affect
        // only this planet.
        Material[] materials = this.renderer.materials;
        for (int length = materials.Length; i < length; i += 1)
        {
            // Instanced material names carry a suffix after a space, so the name is cut at the
            // first space before comparing it with nonRandomMaterials.
            string matName = materials[i].name.Substring(0, materials[i].name.IndexOf(" "));
            if (System.Array.IndexOf(nonRandomMaterials, matName) == -1)
            {
                // Each channel stays within 0 to 0.7, so randomized surfaces never become fully
                // bright.
                materials[i].color = new Color(
                        UnityEngine.Random.Range(0f, 0.7f),
                        UnityEngine.Random.Range(0f, 0.7f),
                        UnityEngine.Random.Range(0f, 0.7f));
            }
        }

        if (haloColorIndex == 0)
        {
            haloColorIndex = 0;
        }

        // This runs after the randomization loop, so the halo matches the final color of the
        // chosen material.
        newHalo.renderer.material.color = this.renderer.materials[haloColorIndex].color;
        // Two calls are needed. The first moves the still-empty next-turn value into
        // currentSeekingResource and draws a type for it; the second makes that draw the current
        // one and draws a fresh next-turn type.
        setSeekingResource();
        setSeekingResource();
        // The market is built only after both seeking types exist, because getNewResource prices
        // resources by currentSeekingResource.
        availableResources("new");
        showAllPlanetsInfo = false;
    }

    public virtual void Update()
    {
        // The moon spins about its own x axis at 20 degrees per second, independent of the
        // planet's spin speed.
        if (newMoon)
        {
            newMoon.transform.Rotate(Vector3.right * (20 * Time.deltaTime));
        }

        if (rotateDir)
        {
            transform.Rotate(
                -Vector3.up * (rotateSpeed * Time.deltaTime),
                Space.World);
        }
        else
        {
            transform.Rotate(
                Vector3.up * (rotateSpeed * Time.deltaTime),
                Space.World);
        }

        bool checkKey = Input.GetKeyDown("t");
        // "t" on a selected planet zooms in only when a ship is docked and nothing is zoomed;
        // otherwise, while zoomed, it zooms back out. Both paths also show or hide the docked
        // ship's details.
        if (dockedShip && checkKey && planetSelected && !GlobalFunctions.isZoomed())
        {
            ((ShipControls)dockedShip.GetComponent(typeof(ShipControls)))
                .displayDetails("show");
            zoomToPlanet("in");
            if (!detailsVisible)
                displayDetails("show");
        }
        else if (checkKey && planetSelected && GlobalFunctions.isZoomed())
        {
            if (dockedShip)
                ((ShipControls)dockedShip.GetComponent(typeof(ShipControls)))
                    .displayDetails("hide");
            zoomToPlanet("out");
            if (detailsVisible)
                displayDetails("hide");
        }
    }

    /// <summary>
    /// Clicks are ignored while paused, zoomed, mid-zoom or during turn end.
    /// </summary>
    public virtual void OnMouseDown()
    {
        if (!GlobalVariables.paused &&
            !GlobalFunctions.isZoomed() &&
            !GlobalFunctions.isZooming() &&
            !GlobalVariables.endTurn)
        {
            // The last globally selected ship is kept in the field, so it remains the move
            // candidate after the global selection changes.
            if (GlobalVariables.selectedShip)
                selectedShip = GlobalVariables.selectedShip;

            if (selectedShip)
                ((ShipControls)selectedShip.GetComponent(typeof(ShipControls)))
                    .displayDetails("hide");

            // This block runs before select() below, so the first click only selects. A second
            // click on the already selected planet zooms in, or with no docked ship but a selected
            // ship, sends that ship here via setTarget and setDistance.
            if (planetSelected)
            {
                if (dockedShip)
                {
                    ((ShipControls)
                        dockedShip.GetComponent(
                            typeof(ShipControls))).displayDetails("show");
                    zoomToPlanet("in");
                    displayDetails("show");
                }

                if (!dockedShip && !selectedShip)
                {
                    zoomToPlanet("in");
                    displayDetails("show");
                }

                if (!dockedShip && selectedShip)
                {
                    ((ShipControls)
                        selectedShip.GetComponent(
                            typeof(ShipControls))).displayDetails("hide");
                    ((ShipControls)
                        selectedShip.GetComponent(
                            typeof(ShipControls))).setTarget(gameObject);
                    ((ShipControls)
                        selectedShip.GetComponent(
                            typeof(ShipControls))).setDistance();
                }

                // availableResources("new") does nothing while the price table is still filled, so
                // this only rebuilds a market that was cleared.
                if (!detailsVisible)
                    availableResources("new");
            }

            if (!planetSelected)
            {
                select();
                if (dockedShip)
                    ((ShipControls)
                        dockedShip.GetComponent(typeof(ShipControls)))
                        .displayDetails("hide");
            }
        }
    }

    public virtual void OnMouseOver()
    {
        // "Buying now" is the type priced up this turn; "Looking For Next Turn" is the type it
        // will seek after setSeekingResource runs again.
        GlobalFunctions.toolTip(
            planetName,
            "Planet Type: \n" + planetType +
            "\n\nBuying now:\n" + currentSeekingResource +
            "\n\nLooking For Next Turn:\n" + seekingResource);
    }

    public virtual void OnMouseExit()
    {
        GlobalFunctions.clearToolTips();
    }

    public virtual void deselect()
    {
        displayDetails("hide");
        Transform circleGlow = this.getChildByTag("PlanetSelect");
        ((Renderer)circleGlow.GetComponent(typeof(Renderer))).enabled = false;
        planetSelected = false;
    }

    public virtual void select()
    {
        // All other planets are deselected first, so only one planet shows the selection glow and
        // GlobalVariables.selectedPlanet always matches it.
        GlobalFunctions.deselectPlanets();
        Transform circleGlow = this.getChildByTag("PlanetSelect");
        ((Renderer)circleGlow.GetComponent(typeof(Renderer))).enabled = true;
        GlobalVariables.selectedPlanet = gameObject;
        planetSelected = true;
        // If the camera is already zoomed on this planet, the trade panel opens at once instead of
        // waiting for another click.
        if (GlobalFunctions.isZoomTarget(gameObject))
            displayDetails("show");
    }

    public virtual void OnGUI()
    {
        // The trade UI draws only once a zoom has finished and details were opened through
        // displayDetails("show").
        if (!GlobalVariables.paused &&
            GlobalFunctions.isZoomed() &&
            !GlobalFunctions.isZooming() &&
            detailsVisible)
        {
            GUI.skin = planetGui;
            GUIStyle buttonStyle = GUI.skin.GetStyle("smallButton");
            GUIStyle closeStyle = GUI.skin.GetStyle("closeButton");
            GUIStyle addAmountStyle = GUI.skin.GetStyle("resourceAdd");
            GUIStyle minusAmountStyle = GUI.skin.GetStyle("resourceMinus");
            GUIStyle normalStyle = GUI.skin.GetStyle("normalButton");
            GUIStyle resourceButtonStyle = GUI.skin.GetStyle("resourceButton");
            GUIStyle resourceButtonDisabledStyle =
                GUI.skin.GetStyle("resourceButtonDisabled");
            GUIStyle disabledStyle = GUI.skin.GetStyle("disabledButton");
            int centerWidthRes = Screen.width / 2;
            int centerHeightRes = Screen.height / 2;
            int itemHeight = 40;
            Rect resourceWindow =
                new Rect(0, 0, 256, 256);
            Rect closeButton =
                new Rect(10, 256, 100, 30);

            // The group is 256 wide and 286 tall: the 256 box plus a 30-pixel row below it for the
            // Close and Check Planets buttons.
            GUI.BeginGroup(
                new Rect(
                    20,
                    centerHeightRes - 128,
                    256,
                    256 + 30));
            if (!displayResourceWindow)
            {
                GUI.Box(
                    resourceWindow,
                    "Planet : " + planetName);
                if (GUI.Button(closeButton, "Close", normalStyle))
                    closeTrade();
                if (!showAllPlanetsInfo &&
                    GUI.Button(new Rect(136, 256, 110, 30), "Check Planets",
                        normalStyle))
                    showAllPlanetsInfo = true;
                // The resource list appears only with a docked ship, since bought cargo goes into
                // that ship.
                if (dockedShip)
                {
                    IEnumerator enumerator =
                        UnityRuntimeServices.GetEnumerator(
                            currentTurnResourceValues);
                    while (enumerator.MoveNext())
                    {
                        DictionaryEntry currentResource =
                            (DictionaryEntry)enumerator.Current;
                        Rect resourceButtonRect =
                          new Rect(16, itemHeight, 224, 20);
                        string type =
                            (string)GlobalFunctions.getResourceType(
                                currentResource.Key);
                        // Each row reads as name, first letter of its type, and unit price; for
                        // example, a "Metal" resource worth 40 reads "<name> (M) : $40 ea".
                        string buttonText =
                            currentResource.Key + " (" + type.Substring(0, 1) +
                            ")" + " : $" + currentResource.Value + " ea";
                        int funds = GlobalVariables.currentFunds;
                        int cost = RuntimeServices.UnboxInt32(currentResource.Value);
                        // A resource is clickable only if current funds cover at least one unit;
                        // otherwise it is drawn as a disabled label in the same slot.
                        if (funds >= cost)
                        {
                            if (GUI.Button(
                                    resourceButtonRect,
                                    buttonText,
                                    resourceButtonStyle) && dockedShip)
                            {
                                selectedResource =
                                    (string)currentResource.Key;
                                setMaxSellable(selectedResource);
                                displayResourceWindow = true;
                            }
                        }
                        else
                        {
                            GUI.Label(
                                resourceButtonRect,
                                buttonText,
                                resourceButtonDisabledStyle);
                        }

                        // Rows start at y 40 and move down 22 pixels each: 20 for the row plus a
                        // 2-pixel gap.
                        itemHeight += 22;
                    }
                }
            }
            else if (displayResourceWindow)
            {
                GUI.Box(
                    resourceWindow,
                    "Planet : " + planetName);
                if (GUI.Button(closeButton, "Close", normalStyle))
                    closeTrade();
                GUI.Label(
                    new Rect(16, 40, 224, 20),
                    selectedResource);
                GUI.Label(
                    new Rect(16, 68, 224, 20),
                    "Cost : $" +
                    currentTurnResourceValues[selectedResource]);
                // The minus and plus buttons only change the amount when it stays within 0 to
                // maxSellable; the slider then re-clamps it and the int cast truncates its float
                // value.
                if (GUI.Button(
                        new Rect(16, 148, 20, 20),
                        string.Empty,
                        minusAmountStyle) &&
                    amountToSell > 0 && amountToSell <= maxSellable)
                    amountToSell -= 1;
                amountToSell = (int)
                    GUI.HorizontalSlider(
                        new Rect(36, 148, 184, 20),
                        amountToSell,
                        0,
                        maxSellable);
                GUI.Label(
                    new Rect(16, 128, 224, 20),
                    amountToSell.ToString());
                if (GUI.Button(
                        new Rect(220, 148, 20, 20),
                        string.Empty,
                        addAmountStyle) &&
                    amountToSell >= 0 && amountToSell < maxSellable)
                    amountToSell += 1;
                if (GUI.Button(
                        new Rect(16, 170, 100, 30),
                        "None",
                        normalStyle))
                    amountToSell = 0;
                if (GUI.Button(
                        new Rect(140, 170, 100, 30),
                        "Max",
                        normalStyle))
                    amountToSell = maxSellable;
                if (amountToSell > 0)
                {
                    if (GUI.Button(
                            new Rect(140, 216, 100, 30),
                            "Buy",
                            normalStyle))
                    {
                        // The total is unit price times quantity; for example, 12 per unit for 5
                        // units costs 60, which goes both to the ship's cargo record and to
                        // buyResources.
                        int costOfOne =
                            RuntimeServices.UnboxInt32(
                                currentTurnResourceValues[selectedResource]);
                        int salePrice = costOfOne * amountToSell;
                        ((ShipControls)
                            dockedShip.GetComponent(
                                typeof(ShipControls))).addCargo(
                                                           selectedResource,
                                                           amountToSell,
                                                           salePrice);
                        GlobalFunctions.buyResources(salePrice);
                        // After a purchase the view returns to the resource list and clears the
                        // quantity and selection, so the next purchase starts from zero.
                        displayResourceWindow = false;
                        resetSellingData();
                        ((InGameGui)
                            GameObject.FindGameObjectWithTag(
                                "MainObject").GetComponent(
                                                typeof(InGameGui)))
                            .playSound("buySell");
                    }
                }
                else
                {
                    GUI.Label(
                        new Rect(140, 216, 100, 30),
                        "Buy",
                        disabledStyle);
                }

                if (GUI.Button(
                        new Rect(16, 216, 100, 30),
                        "Cancel",
                        normalStyle))
                {
                    displayResourceWindow = false;
                    resetSellingData();
                }
            }

            GUI.EndGroup();
            // The overview is a second centered group, drawn on top of the trade panel, listing
            // what every other planet seeks next turn.
            if (showAllPlanetsInfo)
            {
                GUI.BeginGroup(
                    new Rect(
                        centerWidthRes - 128,
                        centerHeightRes - 128,
                        256,
                        256));
                Rect rectangle =
                    new Rect(0, 0, 256, 256);
                GUI.Box(rectangle, "Planets buying next turn");
                scrollPosition =
                    GUI.BeginScrollView(
                        new Rect(20, 40, 216, 216),
                        scrollPosition, new Rect(0, 0, 200, 200));
                int i = 0;
                GameObject[] array =
                    GameObject.FindGameObjectsWithTag("Planet");
                for (int length = array.Length; i < length; i++)
                {
                    PlanetControls compareObject =
                        (PlanetControls)array[i].GetComponent(
                                             typeof(PlanetControls));
                    // Planets are matched by name, so only this planet, or any planet sharing its
                    // name, is left out.
                    if (compareObject.planetName != planetName)
                        GUILayout.Label(
                            compareObject.planetName + " : " +
                            compareObject
                                .getSeekingNextResource(),
                            new[]
                            {
                                GUILayout.Width(216),
                                GUILayout.Height(30)
                            });
                }

                GUI.EndScrollView();
                if (GUI.Button(
                        new Rect(16, 216, 100, 30),
                        "Cancel",
                        normalStyle))
                    showAllPlanetsInfo = false;
                GUI.EndGroup();
            }
        }
    }

    /// <summary>
    /// Only "hide" and "show" are recognized; any other string leaves the state unchanged. "show"
    /// also closes the planet overview and always returns to the resource list.
    /// </summary>
    public virtual void displayDetails(string action)
    {
        if (action == "hide")
        {
            detailsVisible = false;
            displayResourceWindow = false;
        }
        else if (action == "show")
        {
            displayResourceWindow = false;
            detailsVisible = true;
            showAllPlanetsInfo = false;
        }
    }

    /// <summary>
    /// The price is read through the selectedResource field, which the caller sets just before; the
    /// type argument does not affect the result. Integer division floors the count: funds 100 at 30
    /// each allow 3, and 2 free cargo slots then cap maxSellable at 2.
    /// </summary>
    public virtual void setMaxSellable(string type)
    {
        int costOfOne =
            RuntimeServices.UnboxInt32(
                currentTurnResourceValues[selectedResource]);
        int funds = GlobalVariables.currentFunds;
        int maxAffordable = Mathf.FloorToInt(funds / costOfOne);
        int availableSpace =
            ((ShipControls)dockedShip.GetComponent(
                typeof(ShipControls))).availableSpace();
        maxSellable = Mathf.Min(availableSpace, maxAffordable);
    }

    public virtual void resetSellingData()
    {
        amountToSell = 0;
        selectedResource = null;
    }

    /// <summary>
    /// "new" fills the table only when it is empty, so repeated calls keep this turn's prices;
    /// "clear" empties it so the next "new" builds a fresh market.
    /// </summary>
    public virtual void availableResources(object action)
    {
        if (RuntimeServices.EqualityOperator(action, "new") && currentTurnResourceValues.Count == 0)
        {
            int addCap =
                UnityEngine.Random.Range(
                    1,
                    GlobalVariables.resourceValues.Count);
            // The int overload excludes 10, so a market holds 8 or 9 distinct resources.
            int numberOfResources = UnityEngine.Random.Range(8, 10);
            for (int i = 0; i < numberOfResources; i++)
                getNewResource();
        }
        else if (RuntimeServices.EqualityOperator(action, "clear"))
        {
            currentTurnResourceValues.Clear();
        }
    }

    /// <summary>
    /// A random resource is drawn again whenever it is already in the table, so each entry is
    /// unique.
    /// </summary>
    public virtual void getNewResource()
    {
        bool isNew = true;
        while (isNew)
        {
            object randResource = getRandomResource();
            if (!currentTurnResourceValues.Contains(randResource))
            {
                int resourceValue =
                    GlobalFunctions.randomResourceValue(randResource);
                int baseValue = resourceValue;
                // The seeking check comes first, so a resource matching both types gets the 1.3
                // markup. The cast truncates: a base value of 10 becomes 13 when sought, 7 on its
                // home type, and stays 10 otherwise.
                if (GlobalFunctions.isResourceType(
                        randResource,
                        currentSeekingResource))
                    resourceValue = (int)(baseValue * seekingTypeInflation);
                else if (
                    GlobalFunctions.isResourceType(randResource, planetType))
                    resourceValue = (int)(baseValue * planetTypeReduction);
                currentTurnResourceValues.Add(randResource, resourceValue);
                isNew = false;
            }
        }
    }

    [Boo.Lang.DuckTyped]
    public virtual object getRandomResource()
    {
        UnityScript.Lang.Array resourceArray = GlobalVariables.resources;
        // Each entry in GlobalVariables.resources has equal odds, because the max of the int range
        // is excluded.
        int range = UnityEngine.Random.Range(0, resourceArray.length);
        return resourceArray[range];
    }

    public virtual void setSeekingResource()
    {
        currentSeekingResource = seekingResource;
        UnityScript.Lang.Array selectArray = new UnityScript.Lang.Array();
        IEnumerator enumerator =
            UnityRuntimeServices.GetEnumerator(
                GlobalVariables.resourceTypes);
        while (enumerator.MoveNext())
        {
            object resource = enumerator.Current;
            // Candidates are every resource type except the planet's own, but "Normal" always
            // stays in the list, so a Normal planet can seek its own type.
            if (!RuntimeServices.EqualityOperator(resource, planetType) ||
                RuntimeServices.EqualityOperator(resource, "Normal"))
            {
                selectArray.Push(resource);
            }
        }

        seekingResource =
            (string)selectArray[
                UnityEngine.Random.Range(0, selectArray.length)];
    }

    /// <summary>
    /// Enumerating a Transform yields only its direct children, so grandchildren are never matched.
    /// The first child with the tag wins, and null comes back when none has it.
    /// </summary>
    public virtual Transform getChildByTag(string tagName)
    {
        IEnumerator enumerator =
            UnityRuntimeServices.GetEnumerator(transform);
        Transform t;
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            if (!(current is Transform))
                current = RuntimeServices.Coerce(current, typeof(Transform));
            t = (Transform)current;
            if (t.gameObject.tag == tagName)
            {
                return t;
            }
        }

        return null;
    }

    /// <summary>
    /// "in" zooms the camera onto this planet and opens its details; "out" only zooms out and
    /// leaves details to the caller.
    /// </summary>
    public virtual void zoomToPlanet(object dir)
    {
        if (RuntimeServices.EqualityOperator(dir, "in"))
        {
            GlobalFunctions.zoomToObject(gameObject, true);
            displayDetails("show");
        }
        else if (RuntimeServices.EqualityOperator(dir, "out"))
        {
            GlobalFunctions.zoomOut();
        }
    }

    /// <summary>
    /// The panel and the docked ship's details are hidden before zooming out, so neither stays open
    /// for the next zoom.
    /// </summary>
    public virtual void closeTrade()
    {
        displayDetails("hide");
        if (dockedShip)
            ((ShipControls)
                dockedShip.GetComponent(typeof(ShipControls)))
                .displayDetails("hide");
        zoomToPlanet("out");
    }

    public virtual void setPlanetName()
    {
        // Names come from a shared pool and each one drawn is removed, so two non-home planets
        // never share a pooled name. The home planet takes the player's saved name from
        // PlayerPrefs.
        if (!isHome)
        {
            int length = GlobalVariables.currentPlanetNames.length;
            int randPlanetIndex = UnityEngine.Random.Range(0, length);
            planetName =
                (string)GlobalVariables.currentPlanetNames[randPlanetIndex];
            GlobalVariables.currentPlanetNames.RemoveAt(randPlanetIndex);
        }
        else
            planetName = PlayerPrefs.GetString("HomePlanetName");
    }

    public virtual string getSeekingNextResource()
    {
        return seekingResource;
    }

    public virtual void Main()
    {
    }
}
