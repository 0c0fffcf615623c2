/*
 * Drives a camera between its starting view and a close view of a chosen object, one frame at a
 * time. A caller sets the target with setZoomToObject, then calls zoom("in") or zoom("out"), which
 * sets a speed from the distance to travel and puts the zooming state into "in" or "out". Update
 * then calls zoomIn or resetCamera each frame until that method sets the state back to "none".
 * While the camera moves, the orthographic size and the first child's scale and height change
 * together. Ship paths are hidden once zoomed in and shown again once reset.
 */
using UnityEngine;

[System.Serializable]
public class CameraControls : MonoBehaviour
{
	/// <summary>
	/// Object being zoomed to, or null when there is no target; resetCamera clears it when the
	/// camera is back.
	/// </summary>
	GameObject zoomToObject;

	bool zoomed;

    /// <summary>
    /// Selection marker of a targeted planet, hidden during the zoom and shown again when the reset
    /// finishes.
    /// </summary>
    Transform zoomSelectedObject;

    Vector3 startPosition;

    float startCameraSize;

    Quaternion startRotation;

    Vector3 newPosition;

    /// <summary>
    /// Units per second for the orthographic size; the position moves ten times as fast.
    /// </summary>
    float cameraSpeed;

    public float cameraSpeedMultiplier;

    /// <summary>
    /// One of "none", "in" or "out"; Update picks the per-frame step from it.
    /// </summary>
    string zooming;

	public Material[] backgroundBGMaterials;



    public virtual void Awake()
    {
        startPosition = transform.position;

        startCameraSize = Camera.main.orthographicSize;

        startRotation = transform.localRotation;

		// The integer Random.Range excludes its upper bound, so the index is always inside the
		// array; an empty array throws here.
		int mat = Random.Range(0, backgroundBGMaterials.Length);
		transform.GetChild(0).renderer.material = backgroundBGMaterials[mat];

        zooming = "none";

        zoomed = false;

        // A multiplier left at zero in the inspector is treated as 1 so the camera still moves.
        if (cameraSpeedMultiplier == 0)
            cameraSpeedMultiplier = 1;
    }

    public virtual void Update()
    {
        if (zoomToObject != null)
        {
            // The marker is looked up and hidden on every frame while a planet is the target, not
            // only once.
            if (zoomToObject.tag == "Planet")
            {
                zoomSelectedObject = ((PlanetControls)(zoomToObject.GetComponent(typeof(PlanetControls)))).getChildByTag("PlanetSelect");

                ((Renderer)(zoomSelectedObject.GetComponent(typeof(Renderer)))).enabled = false;
            }

            if (zoomToObject && ((zooming) == "in"))
                zoomIn();
        }

        if (((zooming) == "out"))
            resetCamera();
    }

    public virtual void resetCamera()
    {

        transform.position = Vector3.MoveTowards(transform.position, startPosition, ((Time.deltaTime) * ((cameraSpeed) * (10))));
        transform.localRotation = startRotation;

        // Still smaller than the starting size, so keep growing the view and the first child.
        if (!(((Camera.main.orthographicSize) >= (startCameraSize))))
        {
            Camera.main.orthographicSize = ((Camera.main.orthographicSize) + ((Time.deltaTime) * (cameraSpeed)));

            float tempZ = ((transform.GetChild(0).localScale.z) + (((Time.deltaTime) * (cameraSpeed)) / (2)));

            Vector3 tempScaleZ = transform.GetChild(0).localScale;
            tempScaleZ.z = tempZ;
            transform.GetChild(0).localScale = tempScaleZ;



            // Each scale axis grows at half the size rate, so at speed 6 it gains 3 per second.
            float tempX = ((transform.GetChild(0).localScale.x) + (((Time.deltaTime) * (cameraSpeed)) / (2)));

            Vector3 tempScaleX = transform.GetChild(0).localScale;
            tempScaleX.x = tempX;
            transform.GetChild(0).localScale = tempScaleX;

            // The child rises 1 unit per second, whatever the camera speed.
            float tempY = ((transform.GetChild(0).localPosition.y) + ((Time.deltaTime) * (1)));

            Vector3 tempPositionY = transform.GetChild(0).localPosition;
            tempPositionY.y = tempY;
            transform.GetChild(0).localPosition = tempPositionY;

        }
        else
            if (!(((Camera.main.orthographicSize) < (startCameraSize))))
            {
                Vector3 tempPositionY = transform.GetChild(0).localPosition;
                tempPositionY.y = 0;
                transform.GetChild(0).localPosition = tempPositionY;

                // Snapping to the exact start size drops whatever the last frame overshot.
                Camera.main.orthographicSize = startCameraSize;

                if (zoomSelectedObject)
                    ((Renderer)(zoomSelectedObject.GetComponent(typeof(Renderer)))).enabled = true;

                zooming = "none";
                zoomed = false;

				GlobalFunctions.toggleShipPath(true);

                // Clearing the target stops Update from hiding a planet marker again.
                setZoomToObject(null);


                // Scale on x and z is set to 5 rather than restored from a saved value.
                Vector3 tempScaleZ = transform.GetChild(0).localScale;
                tempScaleZ.z = 5;
                transform.GetChild(0).localScale = tempScaleZ;


                Vector3 tempScaleX = transform.GetChild(0).localScale;
                tempScaleX.x = 5;
                transform.GetChild(0).localScale = tempScaleX;

            }
    }

	public virtual void zoomIn()
	{
        // The zoom point sits 4 units in front of the target on negative z, level with it on x and
        // y.
        newPosition = new Vector3(zoomToObject.transform.position.x, zoomToObject.transform.position.y, ((zoomToObject.transform.position.z) - (4)));
		transform.LookAt(zoomToObject.transform.position);
        transform.position = Vector3.MoveTowards(transform.position, newPosition, ((Time.deltaTime) * ((cameraSpeed) * (10))));

        // Zooming in stops once the orthographic size reaches 2.
        if (!(((Camera.main.orthographicSize) <= (2))))
        {
            Camera.main.orthographicSize = ((Camera.main.orthographicSize) - ((Time.deltaTime) * (cameraSpeed)));

            float tempZ = ((transform.GetChild(0).localScale.z) - (((Time.deltaTime) * (cameraSpeed)) / (2)));

            Vector3 tempScaleZ = transform.GetChild(0).localScale;
            tempScaleZ.z = tempZ;
            transform.GetChild(0).localScale = tempScaleZ;



            float tempX = ((transform.GetChild(0).localScale.x) - (((Time.deltaTime) * (cameraSpeed)) / (2)));

            Vector3 tempScaleX = transform.GetChild(0).localScale;
            tempScaleX.x = tempX;
            transform.GetChild(0).localScale = tempScaleX;

            float tempY = ((transform.GetChild(0).localPosition.y) - ((Time.deltaTime) * (1)));

            Vector3 tempPositionY = transform.GetChild(0).localPosition;
            tempPositionY.y = tempY;
            transform.GetChild(0).localPosition = tempPositionY;
        }
        else
        {
            zooming = "none";
            // The zoomed flag is only set here, once the shrinking has finished, not when zooming
            // starts.
            zoomed = true;
			GlobalFunctions.toggleShipPath(false);
        }
	}

	public virtual void setCameraSpeed(object pos)
	{
		float curDistance = Vector3.Distance(transform.position, ((Vector3)(pos)));
		// Speed scales with distance, so a 10-unit move at multiplier 1 gives speed 6: size
		// changes 6 per second and position moves 60 per second.
		cameraSpeed = ((((0.6f) * (curDistance)) * (cameraSpeedMultiplier)));
	}

	public virtual void setZoomToObject(GameObject newObject)
	{
		zoomToObject = newObject;
	}

	public virtual GameObject getZoomToObject()
	{
		return zoomToObject;
	}

	/// <summary>
	/// For "in" the target must already be set, or reading its position fails; any other string
	/// leaves the state unchanged.
	/// </summary>
	public virtual void zoom(string dir)
	{
		if (((dir) == "in"))
        {
            // The speed comes from the distance to the new target's zoom point, 4 units in front
            // of it on negative z, where zoomIn moves the camera.
            setCameraSpeed(zoomToObject.transform.position - new Vector3(0, 0, 4));
			zooming = "in";
        }
		else
			if (((dir) == "out"))
			{
                setCameraSpeed(startPosition);
			    zooming = "out";
			}
	}

	public virtual bool isZooming()
	{
		return zooming != "none";
	}

	public virtual bool isZoomed()
	{
		return zoomed;
	}

	public virtual void Main()
	{
	}
}
