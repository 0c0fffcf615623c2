// The game's three scenes, built as the engine's editor would have saved them: the behaviours of
// src/ on their objects, with the tags, children and fields that the code looks up. Art and
// sounds are blank placeholders: named textures, materials and clips with nothing in them.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each builder runs inside Engine.Load after the previous scene's objects are gone. Objects left
/// live are woken with the scene, while those passed to Engine.Prefab leave the scene and serve
/// only as templates.
/// </summary>
public static class Scenes
{
    /// <summary>Build order: 0 Splash, 1 MainMenu, 2 level1.</summary>
    public static List<KeyValuePair<string, Action>> All => new List<KeyValuePair<string, Action>>
    {
        new KeyValuePair<string, Action>("Splash", Splash),
        new KeyValuePair<string, Action>("MainMenu", MainMenu),
        new KeyValuePair<string, Action>("level1", Level1),
    };

    static Texture2D Image(string name) => new Texture2D { name = name };

    static Material Paint(string name) => new Material { name = name };

    /// <summary>
    /// A clip's length sets how long an AudioSource reports it as playing. At 0.1 s a frame and a
    /// timeScale of 1, a 20 s clip lasts 200 frames.
    /// </summary>
    static AudioClip Sound(string name, float length) => new AudioClip { name = name, length = length };

    static GUISkin Skin(string name) => new GUISkin { name = name };

    /// <summary>An object with a tag, and a renderer when it is given materials.</summary>
    static GameObject Thing(string name, string tag, params Material[] materials)
    {
        GameObject thing = new GameObject(name) { tag = tag };
        // Objects given no materials, like PlanetSpawn spots and DeselectPlane, get no Renderer,
        // and Describe then prints no renderer flag for them.
        if (materials.Length > 0)
            thing.AddComponent<Renderer>().sharedMaterials = materials;
        return thing;
    }

    static void Splash()
    {
        new GameObject("Splash").AddComponent<SplashScreen>().splashImage = Image("Splash");
    }

    static void MainMenu()
    {
        GameObject menu = new GameObject("MainMenu");
        // The menu's GUI, instructions and music all sit on one object.
        MainMenu_GUI gui = menu.AddComponent<MainMenu_GUI>();
        gui.mainMenuGui = Skin("MainMenuSkin");
        gui.logo = Image("Logo");
        MainMenu_GUI_Instuctions instructions = menu.AddComponent<MainMenu_GUI_Instuctions>();
        instructions.instructionsGuiSkin = Skin("InstructionsSkin");
        (instructions.mapOverviewImages, instructions.mapOverviewText) = Pages("Map Overview");
        (instructions.buyingImages, instructions.buyingText) = Pages("Buying Resources");
        (instructions.choosingPlanetImages, instructions.choosingPlanetText) = Pages("Choosing a Planet");
        (instructions.travellingImages, instructions.travellingText) = Pages("Travelling");
        (instructions.sellingImages, instructions.sellingText) = Pages("Selling Resources");
        (instructions.payingLoanImages, instructions.payingLoanText) = Pages("Paying Loan");
        (instructions.upgradingShipImages, instructions.upgradingShipText) = Pages("Upgrading Ship");
        Music(menu);
    }

    /// <summary>Two placeholder pages of a category of the instructions.</summary>
    static (Texture2D[], string[]) Pages(string category)
    {
        // Each category gets two images and two texts, so the image and text arrays line up page
        // by page.
        return (new[] { Image(category + " 1"), Image(category + " 2") },
            new[] { category + ", page 1 of 2.", category + ", page 2 of 2." });
    }

    static void Music(GameObject player)
    {
        MusicPlayer music = player.AddComponent<MusicPlayer>();
        // The source is added with no clip, so Wake does not start it, even though playOnAwake
        // defaults to true.
        music.musicSource = player.AddComponent<AudioSource>();
        // The three tracks last 200, 300 and 400 frames at the default clock.
        music.music = new[] { Sound("Track1", 20), Sound("Track2", 30), Sound("Track3", 40) };
    }

    static void Level1()
    {
        GameObject camera = Thing("Main Camera", "MainCamera");
        camera.transform.position = new Vector3(0, 20, 0);
        // The camera sits 20 units above the origin looking down at it, with world forward as its
        // up.
        camera.transform.LookAt(Vector3.zero, Vector3.forward);
        camera.AddComponent<Camera>().orthographicSize = 12;
        GameObject backdrop = Thing("Backdrop", "Untagged", Paint("Backdrop"));
        // The backdrop is parented to the camera, so its local position and scale follow the
        // camera.
        backdrop.transform.parent = camera.transform;
        backdrop.transform.localPosition = new Vector3(0, 0, 40);
        backdrop.transform.localScale = new Vector3(5, 1, 5);
        CameraControls cameraControls = camera.AddComponent<CameraControls>();
        cameraControls.backgroundBGMaterials = new[] { Paint("Nebula"), Paint("Stars") };
        cameraControls.cameraSpeedMultiplier = 1;

        GameObject main = Thing("MainObject", "MainObject");
        main.AddComponent<AudioSource>();
        main.AddComponent<GlobalFunctions>();
        InGameGui gui = main.AddComponent<InGameGui>();
        gui.inGameGui = Skin("InGameSkin");
        gui.panel = Image("Panel");
        gui.menu = Image("Menu");
        gui.close = Image("Close");
        gui.GUISounds = new[] { Sound("BuySell", 1), Sound("ShipTravel", 12) };

        // The pointer becomes a template at once and is never woken with the scene.
        GameObject pointer = Engine.Prefab(Thing("Pointer", "PlanetPointer", Paint("Pointer")));
        GameObject arrow = Thing("PathArrow", "PlanetPointer", Paint("Arrow"));
        arrow.AddComponent<PathArrowControls>();
        GameObject container = Thing("Container", "ShipContainer", Paint("Container"));
        // Index 0 is the normal material and index 1 the hologram, matching the order setHologram
        // reads.
        container.AddComponent<ShipContainerControls>().containerMaterials = new[] { Paint("Container"), Paint("ContainerHologram") };

        GameObject ship = Thing("Ship", "Ship", Paint("Ship"));
        ship.transform.position = new Vector3(0, 2, 0);
        // Describe reports this LineRenderer's enabled flag as "route on" or "route off".
        ship.AddComponent<LineRenderer>().sharedMaterials = new[] { Paint("Route") };
        ShipControls shipControls = ship.AddComponent<ShipControls>();
        shipControls.shipMaterials = new[] { Paint("Ship"), Paint("ShipSelected"), Paint("ShipHologram") };
        // Prefab takes the container, and on the next line the arrow, out of the scene. Only the
        // ship refers to them afterwards.
        shipControls.container = Engine.Prefab(container).transform;
        shipControls.pointer = pointer.transform;
        shipControls.arrowPath = Engine.Prefab(arrow).transform;
        shipControls.maxNumberOfContainers = 4;
        shipControls.shipName = "Trader";
        shipControls.shipGui = Skin("ShipSkin");

        GameObject halo = Thing("Halo", "Untagged", Paint("Halo"));
        halo.AddComponent<BillBoard>();
        GameObject moon = Engine.Prefab(Thing("Moon", "Untagged", Paint("Moon")));
        // The halo, with its BillBoard, becomes a template only after being made. The moon is made
        // a template in the same statement that builds it.
        Engine.Prefab(halo);
        GUISkin planetSkin = Skin("PlanetSkin");
        // There are seven spots on the y=0 plane, one at the centre and six around it. The first
        // one, at (0, 0), becomes the home planet.
        GameObject[] spots =
        {
            Spot(0, 0), Spot(9, 5), Spot(-9, 5), Spot(9, -6), Spot(-9, -6), Spot(0, 10), Spot(0, -10),
        };
        // There is one template per planet type, shared by every spot.
        GameObject gem = Planet("Gem", moon, halo, planetSkin), normal = Planet("Normal", moon, halo, planetSkin),
            organic = Planet("Organic", moon, halo, planetSkin), technology = Planet("Technology", moon, halo, planetSkin),
            metal = Planet("Metal", moon, halo, planetSkin);
        // Each spot gets the same five one-element arrays, one per type.
        foreach (GameObject spot in spots)
        {
            PlanetSpawn spawn = spot.AddComponent<PlanetSpawn>();
            spawn.gemPlanets = new[] { gem };
            spawn.normalPlanets = new[] { normal };
            spawn.organicPlanets = new[] { organic };
            spawn.technologyPlanets = new[] { technology };
            spawn.metalPlanets = new[] { metal };
        }
        // Only the centre spot is the home planet and holds the starting ship.
        spots[0].GetComponent<PlanetSpawn>().isHomePlanet = true;
        spots[0].GetComponent<PlanetSpawn>().startShip = ship;

        Thing("DeselectPlane", "Untagged").AddComponent<DeselectPlane>();

        GameObject explosion = Thing("Explosion", "Explosion");
        // The explosion becomes a template before the scene wakes, so its 2 s clip plays only when
        // Instantiate wakes a copy, since playOnAwake is true and the clip is set.
        explosion.AddComponent<AudioSource>().clip = Sound("Explosion", 2);
        GameObject clutter = Thing("Clutter", "Clutter");
        ClutterControls clutterControls = clutter.AddComponent<ClutterControls>();
        clutterControls.clutterObjects = new[] { Engine.Prefab(Thing("Rock", "Untagged", Paint("Rock"))) };
        clutterControls.explosion = Engine.Prefab(explosion);
        GameObject clutterSpawn = Thing("ClutterSpawn", "Untagged");
        // The spawn stands 30 units out on the x axis, turned to face the origin.
        clutterSpawn.transform.position = new Vector3(-30, 0, 0);
        clutterSpawn.transform.LookAt(Vector3.zero);
        // ClutterSpawn holds the clutter template, and the clutter in turn holds the rock and
        // explosion templates.
        clutterSpawn.AddComponent<ClutterSpawn>().clutterObject = Engine.Prefab(clutter);

        Music(Thing("MusicPlayer", "Untagged"));
    }

    static GameObject Spot(float x, float z)
    {
        GameObject spot = Thing("PlanetSpawn", "Untagged");
        spot.transform.position = new Vector3(x, 0, z);
        return spot;
    }

    /// <summary>A planet prefab of one type, with its select glow and ring as children.</summary>
    static GameObject Planet(string type, GameObject moon, GameObject halo, GUISkin skin)
    {
        // Each planet has two materials, its surface and "Clouds". "Clouds" is the name listed in
        // nonRandomMaterials.
        GameObject planet = Thing(type + "Planet", "Planet", Paint(type + "Surface"), Paint("Clouds"));
        GameObject glow = Thing("PlanetSelect", "PlanetSelect", Paint("Glow"));
        // The glow and ring start with their renderers off.
        glow.renderer.enabled = false;
        glow.transform.parent = planet.transform;
        GameObject ring = Thing("PlanetRing", "PlanetRing", Paint("Ring"));
        ring.renderer.enabled = false;
        ring.AddComponent<PlanetRing>().ringTextures = new Texture[] { Image("Ring") };
        // Parenting adds the ring to the planet's children, which is how Prefab finds it below.
        ring.transform.parent = planet.transform;
        PlanetControls controls = planet.AddComponent<PlanetControls>();
        controls.planetType = type;
        controls.moon = moon;
        controls.halo = halo;
        controls.haloColorIndex = 0;
        controls.nonRandomMaterials = new[] { "Clouds" };
        controls.planetGui = skin;
        // Prefab recurses through the children, so the glow and ring leave the scene with the
        // planet.
        return Engine.Prefab(planet);
    }
}
