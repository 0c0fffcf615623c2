/*
 * Each spawned clutter object picks a random model from a list, parents it, then spins it and
 * drifts forward at a random speed. When it first becomes visible, a 5-second timer starts, and
 * after that, going out of view destroys it. Entering any trigger calls blowUp, which spawns an
 * explosion with game volume, or silence when muted, and then destroys the clutter.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ClutterControls : MonoBehaviour
{
    public GameObject[] clutterObjects;

    public GameObject explosion;

    GameObject newObject;

    bool enteredScreen;

    float clutterSpeed;



    public virtual void Start()
    {
        int clutter = Random.Range(0, clutterObjects.Length);

        newObject = (GameObject)Instantiate(clutterObjects[clutter], transform.position, transform.rotation);
        newObject.transform.parent = transform;

        // Float Random.Range, so speed is anywhere from 0.2 to 5 units per second.
        clutterSpeed = Random.Range(0.2f, 5f);
    }

    public virtual void Update()
    {
        newObject.transform.Rotate((((-Vector3.left) * (50)) * (Time.deltaTime)), Space.Self);

        transform.Translate((((Vector3.forward) * (clutterSpeed)) * (Time.deltaTime)));
    }

    public virtual System.Collections.IEnumerator setEnteredScreen()
    {
        yield return new WaitForSeconds(5);

        enteredScreen = true;
    }

    public virtual void OnBecameVisible()
    {
        StartCoroutine(setEnteredScreen());
    }

    public virtual void OnBecameInvisible()
    {
        // Until the timer has run, leaving the view does not destroy the object, so clutter
        // spawned off screen survives until it has been seen.
        if (enteredScreen)
            Destroy(gameObject);
    }

    public virtual void OnTriggerEnter()
    {
        blowUp();
    }

    public virtual void blowUp()
    {
        // A disabled component neither explodes nor destroys itself.
        if (enabled)
        {
            GameObject newExplosion = (GameObject)Instantiate(explosion, transform.position, transform.rotation);

            if (GlobalFunctions.getAudioMute())
                newExplosion.audio.volume = 0;
            else
                newExplosion.audio.volume = GlobalFunctions.getAudioGame();
            Destroy(gameObject);
        }
    }

    public virtual void Main()
    {
    }
}
