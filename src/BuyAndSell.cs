/*
 * Static trade helpers look up a resource key in a planet's current-turn price table or a ship's
 * cargo table and, when the key exists, work out a total from the matching entry.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class BuyAndSell : MonoBehaviour
{

    public BuyAndSell()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public static void buy(GameObject planet, object type, int units)
    {
        Hashtable planetItems = ((PlanetControls)(planet.GetComponent(typeof(PlanetControls)))).currentTurnResourceValues;
        if ((planetItems.ContainsKey(type)))
        {
            // The stored price is unboxed as an int, so the table value must be an integer.
            int price = RuntimeServices.UnboxInt32(planetItems[type]);

            // Cost for the requested units, for example 3 units at price 7 gives 21.
            int total = ((units) * price);
        }
    }

    public static void sell(GameObject ship, string type, int units)
    {
        Hashtable resources = ((ShipControls)(ship.GetComponent(typeof(ShipControls)))).shipCargo;
        if ((resources.ContainsKey(type)))
        {
            object cargoEntry = resources[type];
            // Cargo entries that are not already script arrays are coerced into one before
            // indexing.
            if (!((cargoEntry) is UnityScript.Lang.Array))
                cargoEntry = RuntimeServices.Coerce(cargoEntry, typeof(UnityScript.Lang.Array));
            UnityScript.Lang.Array resource = ((UnityScript.Lang.Array)(cargoEntry));
            int iLevel = RuntimeServices.UnboxInt32(resource[0]);
            int cLevel = RuntimeServices.UnboxInt32(resource[1]);
            // Integer division truncates, so 10 by 3 gives 3, and zero units throws a
            // divide-by-zero exception.
            int total = ((cLevel) / (units));
        }
    }

    public virtual void Main()
    {
    }
}
