using UnityEngine;

/// <summary>
/// One cargo container on a ship: new from the moment it is added until it is bought, and shown
/// with its hologram material while the ship is in the upgrade view.
/// </summary>
[System.Serializable]
public class ShipContainerControls : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the normal material and index 1 the hologram, as the ship keeps its own.
    /// </summary>
    public Material[] containerMaterials;

    public bool isNew = true;

    public virtual void setBought()
    {
        isNew = false;
    }

    public virtual void setHologram(bool setOn)
    {
        if (setOn)
            renderer.material = containerMaterials[1];
        else
            renderer.material = containerMaterials[0];
    }

    public virtual void Main()
    {
    }
}
