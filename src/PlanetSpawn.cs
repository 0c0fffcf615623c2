/*
 * A spawner picks a random resource type, creates a planet from that type's prefab array at the
 * spawner's position, and passes on its planetName. For the home spawner it also marks the planet
 * as home and, if a start ship is assigned, links that ship and the planet to each other as
 * docked. Start needs setRandomPlanet to have created newPlanet first, since the home setup writes
 * to its PlanetControls.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PlanetSpawn : MonoBehaviour
{
    /// <summary>
    /// Left empty, it makes Start choose a random type; setRandomPlanet fills it from
    /// GlobalVariables.resourceTypes.
    /// </summary>
    private string planetType;

    public GameObject[] gemPlanets;

    public GameObject[] normalPlanets;

    public GameObject[] organicPlanets;

    public GameObject[] technologyPlanets;

    public GameObject[] metalPlanets;

    public string planetName;

    public bool isHomePlanet;

    public GameObject startShip;

    private GameObject newPlanet;

    private GameObject newPlanetType;

    private int randPlanetTypeIndex;

    public PlanetSpawn()
    {
    }

    public virtual void Start()
    {
        // setRandomPlanet is what fills newPlanet, so the home block below depends on this call
        // having run.
        if (string.IsNullOrEmpty(planetType))
            setRandomPlanet();
        // isHome is set before the planet's own Start runs, so its setPlanetName uses the saved
        // home name instead of a pooled one.
        if (isHomePlanet)
        {
            ((PlanetControls)
                newPlanet.GetComponent(typeof(PlanetControls))).isHome = true;
            // The link is set on both sides: the planet's dockedShip enables trading, and the
            // ship's currentPlanet records where it sits.
            if (startShip)
            {
                ((PlanetControls)
                    newPlanet.GetComponent(
                        typeof(PlanetControls))).planetName = planetName;
                ((PlanetControls)
                    newPlanet.GetComponent(
                        typeof(PlanetControls))).dockedShip = startShip;
                ((ShipControls)
                    startShip.GetComponent(
                        typeof(ShipControls))).currentPlanet = newPlanet;
            }
        }
    }

    public virtual void Update()
    {
    }

    public virtual void setRandomPlanet()
    {
        // Each resource type has equal odds, and the chosen string selects which prefab array is
        // used below.
        planetType =
            (string)
                GlobalVariables.resourceTypes[
                    UnityEngine.Random.Range(
                        0,
                        GlobalVariables.resourceTypes.length)];
        // Only these five type names select a prefab array, each with equal odds per prefab inside
        // it.
        if (planetType == "Organic")
        {
            randPlanetTypeIndex =
                UnityEngine.Random.Range(
                    0,
                    organicPlanets.Length);
            newPlanetType = organicPlanets[randPlanetTypeIndex];
        }
        else if (planetType == "Gem")
        {
            randPlanetTypeIndex =
                UnityEngine.Random.Range(
                    0,
                    gemPlanets.Length);
            newPlanetType = gemPlanets[randPlanetTypeIndex];
        }
        else if (planetType == "Technology")
        {
            randPlanetTypeIndex =
                UnityEngine.Random.Range(
                    0,
                    technologyPlanets.Length);
            newPlanetType = technologyPlanets[randPlanetTypeIndex];
        }
        else if (planetType == "Metal")
        {
            randPlanetTypeIndex =
                UnityEngine.Random.Range(
                    0,
                    metalPlanets.Length);
            newPlanetType = metalPlanets[randPlanetTypeIndex];
        }
        else if (planetType == "Normal")
        {
            randPlanetTypeIndex =
                UnityEngine.Random.Range(
                    0,
                    normalPlanets.Length);
            newPlanetType = normalPlanets[randPlanetTypeIndex];
        }

        // The planet appears at the spawner's position and rotation. The name assigned here is
        // later replaced by PlanetControls.setPlanetName when that component's Start runs.
        newPlanet =
            (GameObject)UnityEngine.Object.Instantiate(
                newPlanetType,
                transform.position,
                transform.rotation);
        ((PlanetControls)
            newPlanet.GetComponent(typeof(PlanetControls))).planetName =
            planetName;
    }

    public virtual void Main()
    {
    }
}
