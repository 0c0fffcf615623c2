/*
 * Launches a clutter prefab from this spawner's position at random intervals, as long as fewer
 * than three clutter objects exist. The first wait is 2 to 120 seconds, and each later wait is 60
 * to 600 seconds. Before each launch the rotation is nudged a little around its starting values,
 * so shots spread out without drifting over time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ClutterSpawn : MonoBehaviour
{

    public GameObject clutterObject;

    float curYRotation;

    float curXRotation;

    float randomTime;



    public virtual void Start()
    {
        // These are raw quaternion components, not angles in degrees, and they are edited that way
        // later.
        curYRotation = transform.rotation.y;
        curXRotation = transform.rotation.x;

        randomTime = Random.Range(2f, 120f);

        StartCoroutine(LaunchClutter());
    }

    public virtual void Update()
    {
    }

    public virtual IEnumerator LaunchClutter()
    {
        while (true)
        {
            yield return new WaitForSeconds(randomTime);

            // At the cap, randomTime is not re-rolled, so the loop waits the same interval again
            // before checking.
            if (GlobalFunctions.clutterCount() < 3)
            {
                randomTime = getRandomTime();

                // The offset is added to the stored start value, not the current one, so nudges do
                // not build up.
                float tempYRot = ((curYRotation) + (Random.Range(-0.2f, 0.2f)));
                Quaternion tempQuatY = transform.rotation;
                tempQuatY.y = tempYRot;
                transform.rotation = tempQuatY;

                float tempXRot = ((curXRotation) + (Random.Range(-0.05f, 0.05f)));
                Quaternion tempQuatX = transform.rotation;
                tempQuatX.x = tempXRot;
                transform.rotation = tempQuatX;


                Instantiate(clutterObject, transform.position, transform.rotation);
            }
        }
    }

    public virtual float getRandomTime()
    {
        return Random.Range(60f, 600f);
    }

    public virtual void Main()
    {
    }

}
