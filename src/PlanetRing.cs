/*
 * Each ring gets a random texture, a random tint, a random starting orientation and a spin speed
 * of 10 to 29 degrees per second, then turns about the world up axis every frame.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PlanetRing : MonoBehaviour
{
    public Texture[] ringTextures;

    private int rotateSpeed;

    public PlanetRing()
    {
    }

    public virtual void Start()
    {
        rotateSpeed = UnityEngine.Random.Range(10, 30);
        int randIndex =
            UnityEngine.Random.Range(
                0,
                ringTextures.Length);
        Texture texture = ringTextures[randIndex];
        this.renderer.material.SetTexture("_MainTex", texture);
        this.renderer.material.color = new Color(
                UnityEngine.Random.Range(0f, 1f),
                UnityEngine.Random.Range(0f, 1f),
                UnityEngine.Random.Range(0f, 1f));
        // Random.rotation gives a uniformly random orientation, so rings sit at any tilt around
        // the planet.
        transform.localRotation = UnityEngine.Random.rotation;
    }

    public virtual void Update()
    {
        // Space.World keeps the spin about the global up axis regardless of the ring's random
        // tilt.
        transform.Rotate(
            Vector3.up * (rotateSpeed * Time.deltaTime),
            Space.World);
    }

    public virtual void Main()
    {
    }
}
