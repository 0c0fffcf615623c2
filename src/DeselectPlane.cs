/*
 * Clicking this object clears planet and ship selection, but only while the camera is neither
 * zoomed in nor moving.
 */
using UnityEngine;

[System.Serializable]
public class DeselectPlane : MonoBehaviour
{

    public DeselectPlane()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseDown()
    {
        if (!GlobalFunctions.isZoomed() && !GlobalFunctions.isZooming())
        {
            GlobalFunctions.deselectPlanets();
            GlobalFunctions.deselectShips();
        }
    }

    public virtual void Main()
    {
    }
}
