using UnityEngine;

[System.Serializable]
public class BillBoard : MonoBehaviour
{

    public BillBoard()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // Each frame turns this object's forward axis to the main camera's forward, keeping the
        // camera's up, so it faces the camera.
        transform.LookAt(transform.position + (Camera.main.transform.rotation * Vector3.forward), (Camera.main.transform.rotation * Vector3.up));
    }

    public virtual void Main()
    {
    }
}
