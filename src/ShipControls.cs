/*
 * Controls one player ship: selecting it by mouse, flying it to a chosen planet during the
 * end-turn phase, keeping a cargo hold of unit counts and values per resource, selling cargo at
 * the docked planet, and buying extra containers. setTarget fixes the destination and draws the
 * route markers. Update then moves the ship while GlobalVariables.endTurn is set, docks it on
 * arrival and raises GlobalVariables.allUserMovesDone. OnGUI draws a panel that the displayWindow
 * string switches between ship details, a sell page and an upgrade page. Upgrade containers are
 * staged as unpaid children priced by a square rule, and are either bought or destroyed when the
 * holograph view closes.
 */
using UnityEngine;
using System.Collections;


public class ShipControls : MonoBehaviour {
	private GameObject target;
	public GameObject currentPlanet;
	public float speed;
	public Material[] shipMaterials;
	public LineRenderer path;
	private bool isSelected;
	private float distance;
	public string shipName;
	public Transform container;
	public Transform pointer;
	public Transform arrowPath;
	private Transform currentPointer;
	private GameObject selectedShip = GlobalVariables.selectedShip;
	/// <summary>
	/// Copied from GlobalVariables when the component is created; OnMouseDown refreshes it from the
	/// global before using it.
	/// </summary>
	private GameObject selectedPlanet = GlobalVariables.selectedPlanet;
	private Vector3 targetPosition;
	private bool targetReached;
	private bool hasNewTarget;
	private bool zoomedIn;
	private Quaternion origRotation;
	private bool detailsVisible;
	/// <summary>
	/// addCargo and sell write each entry as an int[] of units and accumulated value, and readers
	/// go through IList and Convert.ToInt32.
	/// </summary>
	public Hashtable shipCargo = new Hashtable();
	// hashtable key is string value array(#,$)
	private Hashtable planetCargo = new Hashtable();
	// hashtable key is string value array(#,$)
	private int totalCargoSpace = 100;
	// later this changes based on ship upgrades
	private int usedCargoSpace;
	/// <summary>
	/// Cap on attached containers; each one adds 20 cargo space in addContainer.
	/// </summary>
	public int maxNumberOfContainers;
	/// <summary>
	/// Counts attached containers, bought or still pending, while numberOfBoughtContainers counts
	/// only the paid ones.
	/// </summary>
	private int numberOfContainers;
	private int numberOfBoughtContainers;
	private int baseContainerCost = 1000;
	/// <summary>
	/// Running price total: it is reset to base times bought squared, then each added container
	/// adds base times its new count squared.
	/// </summary>
	private int containerCosts;
	public string targetName;
	public GUISkin shipGui;
	private int amountToSell;
	private string selectedResource;
	/// <summary>
	/// Chooses the page OnGUI draws: ShipDetails, Resources or ShipUpgrade.
	/// </summary>
	private string displayWindow = "ShipDetails";
	private int totalSale;
	
	// Use this for initialization
	public virtual void Awake () {
		// Material slots are 0 normal, 1 selected and 2 holograph, so the array needs at least
		// three entries.
		renderer.material = shipMaterials[0];
		isSelected = false;
		path = gameObject.GetComponent<LineRenderer>();
		hasNewTarget = false;
		zoomedIn = false;
		
		// Kept so that zooming out can undo the camera-facing turn that Update applies while
		// zoomedIn.
		origRotation = transform.rotation;
	}


	public virtual void Start () {
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if (!GlobalVariables.paused) {
			if (target) {
				targetName = target.GetComponent<PlanetControls>().planetName;
				// This is skipped while zoomed in, because the block at the end of Update turns
				// the ship toward the camera instead.
				if (!zoomedIn) transform.LookAt(targetPosition);
				
				// Arrival needs an exact match, which MoveTowards gives once the remaining gap is
				// under one step. Docking then moves from the old planet to the target, and the
				// route markers are destroyed.
				if (transform.position == targetPosition && GlobalVariables.endTurn) {
					targetReached = true;
					GlobalVariables.allUserMovesDone = true;
					currentPlanet.GetComponent<PlanetControls>().dockedShip = null;
					currentPlanet = target;
					currentPlanet.GetComponent<PlanetControls>().dockedShip = gameObject;
					removePointers();
				}
				else {
					targetReached = false;
				}
				// When the target is the current planet, either after arrival or because it was
				// never changed, the route line is hidden and no move is pending.
				if (target.GetInstanceID() == currentPlanet.GetInstanceID()) {
					hasNewTarget = false;
					turnPathOn(false);
				}
				else {
					// The route line is shown through three points: the ship, the hover point above
					// the target at height 2, and the target planet's centre.
					path.SetPosition(0, transform.position);
					path.SetPosition(1, targetPosition);
					path.SetPosition(2, target.transform.position);
					turnPathOn(true);
					
					hasNewTarget = true;
				}
	
			}
			
			// Speed was set to 0.6 times the distance, so a trip takes roughly 1.7 seconds of
			// end-turn frames at any length; for example, 10 units are covered at 6 per second.
			if (GlobalVariables.endTurn && target && !targetReached) {
				transform.position = Vector3.MoveTowards (transform.position, targetPosition, Time.deltaTime*speed);
				// Zeroes the x and z components of the local rotation quaternion, one assignment
				// each, after the LookAt above.
				Quaternion localRot = transform.localRotation;
				localRot.x = 0;
				transform.localRotation = localRot;
				localRot = transform.localRotation;
				localRot.z = 0;
				transform.localRotation = localRot;
			}
			else if (GlobalVariables.endTurn) {
				if (!target || target.GetInstanceID() == currentPlanet.GetInstanceID()) {
					targetReached = true;
					GlobalVariables.allUserMovesDone = true;
				}
			}
		
			// While zoomed on the ship for the upgrade view, it keeps facing the camera, turned a
			// further 90 degrees about y.
			if (zoomedIn) {
				var mainCameraPos = Camera.main.transform.position;
				
				transform.LookAt(mainCameraPos);
				transform.Rotate(0, 90, 0);
			}
		}
	}
	
	/// <summary>
	/// A click on an unselected ship deselects all ships and selects this one. A click on the
	/// already selected ship zooms to its docked planet, selects that planet, hides the panel of
	/// any other selected planet and opens this ship's details. Clicks are ignored while paused or
	/// zoomed.
	/// </summary>
	public virtual void OnMouseDown () {
		
		bool notZoomed = !GlobalFunctions.isZoomed();
		bool notZooming = !GlobalFunctions.isZooming();
		
		if (!GlobalVariables.paused) {
			if (notZoomed) {
				if (GlobalVariables.selectedPlanet) selectedPlanet = GlobalVariables.selectedPlanet;
				if (isSelected) {
					if (notZoomed) zoomToPlanet();
					if (currentPlanet) {
						GlobalFunctions.deselectPlanets();
						currentPlanet.GetComponent<PlanetControls>().select();
						
					}
					if (selectedPlanet && selectedPlanet.GetInstanceID() != currentPlanet.GetInstanceID()) {
						selectedPlanet.GetComponent<PlanetControls>().displayDetails("hide");
					}
					displayDetails("show");
				}
				// This check follows the selected branch, so one click either selects the ship or
				// zooms, never both.
				if (!isSelected && !GlobalFunctions.isZoomed()) {
					GlobalFunctions.deselectShips();
					select();
				}
			}
		}
	}
	
	/// <summary>
	/// Distance is measured to the planet's centre, while the ship flies to the hover point above
	/// it.
	/// </summary>
	public virtual void setDistance (){
		distance = Vector3.Distance(transform.position, target.transform.position);
		speed = 0.6f * distance;
	}
	
	/// <summary>
	/// Distance must be set before setTargetPosition, because createPointer uses it to count the
	/// arrows.
	/// </summary>
	public virtual void setTarget (GameObject targetObject){
		target = targetObject;
		setDistance();
		setTargetPosition();
	}
	
	
	public virtual void setTargetPosition (){
		// The hover point keeps the target's x and z at height 2, and the pointer marker goes at
		// height 1.
		targetPosition = new Vector3(target.transform.position.x, 2, target.transform.position.z);
		createPointer();
	}
		
	public virtual void deselect (){
		displayDetails("hide");
		isSelected = false; 
		renderer.material = shipMaterials[0];
	}
	
	public virtual void select (){
		renderer.material = shipMaterials[1];
		GlobalVariables.selectedShip = gameObject;
		isSelected = true;
	}

	
	public virtual void createPointer () {
		
		var pointerPos = new Vector3(target.transform.position.x, 1, target.transform.position.z);
		
		// Destroys every object tagged PlanetPointer and nulls currentPointer, so the check below
		// always creates a fresh pointer.
		removePointers();
		
		if(!currentPointer) currentPointer = (Transform)Instantiate(pointer, 
			pointerPos,
			transform.rotation);
		
		// Draws one arrow fewer than the whole units of distance. For example, distance 4.7 gives
		// arrowCount 4 and arrows numbered 3, 2 and 1 for n = 1, 2 and 3.
		var arrowCount = Mathf.FloorToInt(distance);
		
		for (int n = 1; n < arrowCount; n++) {
			var arrowPosInPath = distance*(n/arrowCount) + n;
			var position = pointInPath(targetPosition, transform.position, arrowPosInPath);
			var arrow = (Transform)Instantiate(arrowPath, position, transform.rotation);
			arrow.GetComponent<PathArrowControls>().setNumber(-(n-arrowCount));
			arrow.LookAt(targetPosition);
		}
	}
	
	public virtual void removePointers () {
		
		// The tag search covers the whole scene, so any object with this tag is destroyed, not
		// only this ship's markers.
		foreach (GameObject p in GameObject.FindGameObjectsWithTag("PlanetPointer")) {
			Destroy(p);
		}
		
		currentPointer = null;
	}
	
	/// <summary>
	/// Steps distance units from startPos toward endPos; the parameter hides the field of the same
	/// name. Equal points normalize to a zero vector, so startPos is returned.
	/// </summary>
	public virtual Vector3 pointInPath (Vector3 startPos,Vector3 endPos,float distance){
		var dir = endPos - startPos;
		return startPos + Vector3.Normalize(dir) * distance;
	}
	
	public virtual void turnPathOn (bool on){
		if(on) {
			path.enabled = true; 
		}
		else {
			path.enabled = false; 
		}
	}
	
	/// <summary>
	/// Sums units and value per resource key; for example, an entry of [5, 50] plus addCargo(key,
	/// 3, 36) becomes [8, 86]. Nothing is stored once usedCargoSpace has reached totalCargoSpace.
	/// </summary>
	public virtual void addCargo (object type,int newUnits,int amount){
		
		
		if (usedCargoSpace < totalCargoSpace) {
			if (shipCargo.Contains(type)) {
				var itemAmount = shipCargo[type] as IList;
				var itemAmountResource = System.Convert.ToInt32(itemAmount[0]);
				var itemAmountValue = System.Convert.ToInt32(itemAmount[1]);
				shipCargo[type] = new int[] {itemAmountResource + newUnits,itemAmountValue + amount};
			}
			else {
				shipCargo[type] = new int[] {newUnits,amount};
			}
			usedCargoSpace += newUnits;
		}
	}
	
	/// <summary>
	/// The panel is drawn only while the camera is zoomed and not moving, and detailsVisible must
	/// also be set.
	/// </summary>
	public virtual void OnGUI () {
		
		if (!GlobalVariables.paused && GlobalFunctions.isZoomed () && !GlobalFunctions.isZooming ()) {
		
			GUI.skin = shipGui;
			var smallButtonStyle = GUI.skin.GetStyle("smallButton");
			var closeButtonStyle = GUI.skin.GetStyle("closeButton");
			var resourceAddStyle = GUI.skin.GetStyle("resourceAdd");
			var resourceMinusStyle = GUI.skin.GetStyle("resourceMinus");
			var buttonStyle = GUI.skin.GetStyle("normalButton");
			var labelStyle = GUI.skin.GetStyle("middleLabel");
			var disabledButtonStyle = GUI.skin.GetStyle("disabledButton");
			
			
			if (detailsVisible) {
				var xPos = Screen.width / 2;
				var yPos = Screen.height / 2;
				var rowTop = 100;
				
				var rectLevel = new Rect(0,0,256,256);
				var rectClose = new Rect(10,256,100,30);
				var rectUpgrade = new Rect(146,256,100,30);
			
				// The 256 by 286 panel sits 20 pixels from the right edge and is centred
				// vertically; the 30 pixels below the 256 box hold the bottom button row.
				GUI.BeginGroup (new Rect (Screen.width-276, yPos-128, 256, 286));
				if (displayWindow == "ShipDetails") {
				
					GUI.Box (rectLevel, "Ship : " + shipName);
				
					GUI.Label(new Rect(16,40,110,20), "Used Space : " + usedCargoSpace);
					GUI.Label(new Rect(130,40,110,20), "Total Space : " + totalCargoSpace);
				
					GUI.Label(new Rect(16,68,224,30), "Cargo");
					
					if(GUI.Button (rectClose, "Close", buttonStyle)) {
						closeTrade();
					}	
					// Entering the upgrade page re-bases containerCosts on the bought count and
					// shows the ship as a zoomed-in holograph.
					if(GUI.Button (rectUpgrade, "Upgrade", buttonStyle)) {
						resetContainerCosts();
						toggleHolograph(true);
						displayWindow = "ShipUpgrade";
						zoomToShip("in");
						currentPlanet.GetComponent<PlanetControls>().displayDetails("hide");
					}	
					
					// This stays an empty table when the ship is not docked, so no sell buttons
					// appear.
					var planetResources = new Hashtable();
					if (currentPlanet) planetResources = currentPlanet.GetComponent<PlanetControls>().currentTurnResourceValues;
					
					foreach (DictionaryEntry entry in shipCargo) {
						var cargoRect = new Rect(16,rowTop,180,20);
						var sellRect = new Rect(196,rowTop-3,44,26);
						IList array = entry.Value as IList;
						
						var amount = System.Convert.ToInt32(array[0]);
						var totalValue  = System.Convert.ToInt32(array[1]);
						
						var type = GlobalFunctions.getResourceType(entry.Key).ToString();
						
						// Rows with zero units are skipped without leaving a gap, because rowTop
						// advances only for drawn rows. The bracketed letter is the first
						// character of the resource type's name.
						if (amount > 0) {
							GUI.Label(cargoRect, "" + entry.Key + " (" + type.Substring(0,1) + ") (" + amount + "): $" + averageCost((string)entry.Key) + "ea");
							if (planetResources.Contains(entry.Key)) {
								if(GUI.Button(sellRect, "$", buttonStyle)) {
									// Re-read on click, so the switch to the sell page depends on
									// the planet's values at that moment.
									planetResources = currentPlanet.GetComponent<PlanetControls>().currentTurnResourceValues;
									if (planetResources.Contains(entry.Key)) {
										displayWindow = "Resources";
										selectedResource = (string)entry.Key;
									}
								}
							}
							
							
							rowTop += 22;
						}
					}
				}
				else if (displayWindow == "Resources") {
					GUI.Box (rectLevel, "Ship : " + shipName);
					
					// This is the slider's upper bound, and the Max and plus buttons use the same
					// count.
					var maxSelling = maxSellable(selectedResource);
					
					if(GUI.Button (rectClose, "Close", buttonStyle)) closeTrade();	
					
					GUI.Label(new Rect(16,40,224,20), selectedResource);
					
					GUI.Label(new Rect(16,68,224,20), "Cargo : " + maxSellable(selectedResource));
					
					GUI.Label(new Rect(16,96,224,20), "Average Cost : $" + averageCost(selectedResource) + "ea");
					
					if (GUI.Button(new Rect(16,148,20,20), "", resourceMinusStyle)) {
						// The slider below runs every frame and keeps amountToSell within 0 to
						// maxSelling, so these buttons only step it by one inside that range.
						if (amountToSell > 0 && amountToSell <= maxSellable(selectedResource)) amountToSell -= 1;
					}
					amountToSell = (int)GUI.HorizontalSlider(new Rect(36,148,184,20), amountToSell, 0, maxSelling); 
					GUI.Label(new Rect(16,128,224,20), ""+amountToSell);
					
					if (GUI.Button(new Rect(220,148,20,20), "", resourceAddStyle)) {
						if (amountToSell >= 0 && amountToSell < maxSellable(selectedResource)) amountToSell += 1;
					}				
					
					if (GUI.Button(new Rect(16,170,100,30), "None", buttonStyle)) {
						amountToSell = 0;
					}	
					if(GUI.Button (new Rect(140,170,100,30), "Max", buttonStyle)) {
						amountToSell = maxSellable(selectedResource);
					}
					
					// Sell can be clicked only for a positive amount; at zero a label in the
					// disabled style is drawn in its place.
					if (amountToSell > 0) {
						if(GUI.Button (new Rect(140,216,100,30), "Sell", buttonStyle)) sell();
					} else GUI.Label (new Rect(140,216,100,30), "Sell", disabledButtonStyle);
						
					if(GUI.Button (new Rect(16,216,100,30), "Cancel", buttonStyle)) displayWindow = "ShipDetails";	
				}
				else if (displayWindow == "ShipUpgrade") {
					GUI.Box (rectLevel, "Ship : " + shipName);
				
					GUI.Label(new Rect(16,68,224,30), "Total Space : " + totalCargoSpace);
					
					if(GUI.Button (rectClose, "Close", buttonStyle)) {
						closeTrade();	
					}	
					
					// Offered only when funds cover the pending total after one more container and
					// the cap is not reached. For example, with three containers, one of them
					// pending at 9000, the check is against 9000 + 16000 = 25000.
					if (getNextContainersCost() <= GlobalVariables.currentFunds && numberOfContainers < maxNumberOfContainers) {
						if(GUI.Button (new Rect(16,100,120,36), "Add Container", buttonStyle)) {
							addContainer();
						}
					} else {
						GUI.Label (new Rect(16,100,120,36), "Add Container", disabledButtonStyle);
					}
					if (getContainersCost() > 0) {
						var totalCost = "Cost: $" + getContainersCost();
						if (numberOfBoughtContainers >= maxNumberOfContainers) totalCost = "Space Maxed";
						GUI.Label(new Rect(136,100,100,36), totalCost, labelStyle);
					}
					
					if(GlobalVariables.currentFunds >= getContainersCost() && getContainersCost() > 0) {
						if(GUI.Button (new Rect(140,216,100,30), "Buy", buttonStyle)) {
							// After paying, the view returns to the planet; zoomToPlanet turns the
							// holograph off, which removes any container still marked new.
							buyContainers();
							displayWindow = "ShipDetails";
							zoomToPlanet();
							currentPlanet.GetComponent<PlanetControls>().displayDetails("show");
						}
					} else GUI.Label (new Rect(140,216,100,30), "Buy", disabledButtonStyle);
					
					// Cancelling takes the same route back, so the unpaid containers are destroyed
					// and their cargo space is taken back.
					if(GUI.Button (new Rect(16,216,100,30), "Cancel", buttonStyle)) {
						displayWindow = "ShipDetails";
						zoomToPlanet();
						currentPlanet.GetComponent<PlanetControls>().displayDetails("show");
					}	
				}
				
				
				GUI.EndGroup();	
			}
		}
	}

	
	/// <summary>
	/// Both actions reset the page to ShipDetails, so the panel reopens on its main page; any other
	/// string does nothing.
	/// </summary>
	public virtual void displayDetails (string action){
		if (action == "hide"){
			displayWindow = "ShipDetails";
			detailsVisible =false;
		}
		else if (action == "show"){
			displayWindow = "ShipDetails";
			detailsVisible =true;
		}
		
	}
	
	public virtual int totalSaleAmount (string type,int amount){
		var unitPrice = unitSalePrice(type);
		var totalPrice = unitPrice * amount;
		return totalPrice;
	}
	
	
	/// <summary>
	/// Integer division truncates, so 10 units valued at 95 give 9 each. The unit count must be
	/// above zero, and the panel only reaches this for resources it lists with units.
	/// </summary>
	public virtual int averageCost (string type) {
	
		var currentAmount = maxSellable(type);
		var currentTotal = currentTotalValue(type);
		
		var avg = currentTotal/currentAmount;
		return avg;
	}
	
	/// <summary>
	/// Returns zero when the docked planet lists no current-turn value for this resource.
	/// </summary>
	public virtual int unitSalePrice (string type){
		var planetResources = currentPlanet.GetComponent<PlanetControls>().currentTurnResourceValues;
		if (planetResources.Contains(type)) {
			var val = System.Convert.ToInt32(planetResources[type]);
			return val;
		}
		else return 0;
	}
	
	/// <summary>
	/// The key must be present in shipCargo.
	/// </summary>
	public virtual int maxSellable (string type){
	
		var array = shipCargo[type] as IList;
		return System.Convert.ToInt32(array[0]);
	}
	
	public virtual int currentTotalValue (string type){
		
		
		var array = shipCargo[type] as IList;
		return System.Convert.ToInt32(array[1]);
	}
	
	/// <summary>
	/// Pays the planet's unit price times amountToSell, then removes that many units and their
	/// share of value at the truncated average. For example, 10 units worth 95 with 4 sold leave
	/// [6, 59]. averageCost is read before the entry is replaced, so the order matters.
	/// </summary>
	public virtual void sell () {
		GlobalFunctions.sellResources(totalSaleAmount(selectedResource,amountToSell));
		usedCargoSpace -= amountToSell;
		var newAmount = maxSellable(selectedResource) - amountToSell;
		var newTotal = currentTotalValue(selectedResource)-averageCost(selectedResource) * amountToSell;
		shipCargo[selectedResource] = new int[] {newAmount,newTotal};
		
		displayWindow = "ShipDetails";
		resetSellingData();
		
		GameObject.FindGameObjectWithTag("MainObject").GetComponent<InGameGui>().playSound("buySell");
	}
	
	public virtual void resetSellingData () {
		amountToSell = 0;
		selectedResource = null;
	}
	
	
	public virtual int availableSpace () {
		return totalCargoSpace-usedCargoSpace;
	}
	
	public virtual bool getHasNewTarget () {
		return hasNewTarget;
	}
	
	public virtual int getUsedCargoSpace () {
		return usedCargoSpace;
	}
	
	public virtual GameObject getTarget () {
		return target;
	}
	
	/// <summary>
	/// dir is compared with the strings "in" and "out", and any other value does nothing.
	/// </summary>
	public virtual void zoomToShip (object dir){
		if(object.Equals(dir, "in")) {
			GlobalFunctions.zoomToObject(gameObject, true);
			zoomedIn = true;
		}
		else if(object.Equals(dir, "out")) {
			
			transform.rotation = origRotation;
			zoomedIn = false;
			toggleHolograph(false);
			GlobalFunctions.zoomOut();
		}
	}
	
	/// <summary>
	/// Also switches the holograph off, which restores origRotation and removes the unpaid
	/// containers.
	/// </summary>
	public virtual void zoomToPlanet (){
		currentPlanet.GetComponent<PlanetControls>().select();
		currentPlanet.GetComponent<PlanetControls>().zoomToPlanet("in");
		currentPlanet.GetComponent<PlanetControls>().displayDetails("show");
		zoomedIn = false;
		toggleHolograph(false);
		
	}
	
	public virtual void toggleHolograph (bool setOn){
		if (setOn) {
			// Captures the rotation before Update starts turning the ship toward the camera.
			origRotation = transform.rotation;
			
			renderer.material = shipMaterials[2];
			
			foreach (Transform childTransform in transform){
				if (childTransform.tag == "ShipContainer") {
					childTransform.gameObject.GetComponent<ShipContainerControls>().setHologram(true);
				}
			}
		}
		else if (!setOn) {
			
			// Unpaid containers are removed first, then the rotation and the selected or normal
			// material are restored.
			removeContainers();
			transform.rotation = origRotation;
			
			if (isSelected) renderer.material = shipMaterials[1];
			else renderer.material = shipMaterials[0];
			foreach (Transform childTransform in transform){
				if (childTransform.tag == "ShipContainer") {
					childTransform.gameObject.GetComponent<ShipContainerControls>().setHologram(false);
				}
			}	
		}
	}
	
	/// <summary>
	/// Places each new container 0.14 further along the ship's local z axis: z 0.28, then 0.14,
	/// then 0. Each one adds 20 cargo space and adds base times the new count squared to
	/// containerCosts, so the third container adds 9000.
	/// </summary>
	public virtual void addContainer (){
	
		if (numberOfContainers < maxNumberOfContainers) {
	
			var zDist = -0.28f;
			
			var newZPos = zDist + numberOfContainers*0.14f;
			
			var newContainer = (Transform)Instantiate(container,new Vector3(transform.position.x,transform.position.y,transform.position.z),transform.rotation);
			newContainer.parent = transform;
			Vector3 containerPos = newContainer.localPosition;
			containerPos.z = -newZPos;
			newContainer.localPosition = containerPos;
			
			numberOfContainers += 1;
			
			totalCargoSpace += 20;
			
			containerCosts += baseContainerCost*(numberOfContainers*numberOfContainers);
		}
		
	}
	
	/// <summary>
	/// Destroys each child container still marked new, taking back its 20 units of space and
	/// lowering the count.
	/// </summary>
	public virtual void removeContainers (){
		
		foreach (Transform childTransform in transform){
			if (childTransform.tag == "ShipContainer") {
				var child = childTransform.gameObject.GetComponent<ShipContainerControls>();
				if (child.isNew) {
					Destroy(childTransform.gameObject);
					totalCargoSpace -= 20;
					containerCosts -= baseContainerCost*numberOfContainers;
					
					numberOfContainers -= 1;
				}
			}
		}
		
	}
	
	/// <summary>
	/// Charges the pending price, then marks each container still flagged new as bought and counts
	/// it.
	/// </summary>
	public virtual void buyContainers () {
		GlobalFunctions.updateFunds(-getContainersCost());
	
		foreach (Transform childTransform in transform){
			if (childTransform.tag == "ShipContainer") {
				var child = childTransform.gameObject.GetComponent<ShipContainerControls>();
				if (child.isNew) {
					child.setBought();
					numberOfBoughtContainers ++;
				}
			}
		}
		
		GameObject.FindGameObjectWithTag("MainObject").GetComponent<InGameGui>().playSound("buySell");
	}
	
	/// <summary>
	/// For example, with 2 bought the baseline is 4000; adding a third container raises
	/// containerCosts to 13000, so 9000 is pending.
	/// </summary>
	public virtual int getContainersCost () {
		
		var currentBoughtCost = baseContainerCost*(numberOfBoughtContainers*numberOfBoughtContainers);
		
		return (containerCosts - currentBoughtCost);
		
	}
	
	public virtual int getNextContainersCost () {
		// This previews the pending price if one more container is added. With 2 bought and none
		// pending, it gives 0 + 9000 = 9000.
		return getContainersCost() + baseContainerCost*((numberOfContainers + 1)*(numberOfContainers + 1));
	}
	
	/// <summary>
	/// Sets the baseline, so getContainersCost starts at zero for a new upgrade session.
	/// </summary>
	public virtual void resetContainerCosts () {
		containerCosts = baseContainerCost*(numberOfBoughtContainers*numberOfBoughtContainers);
	}
	
	/// <summary>
	/// Hides the ship and planet panels, then zooms out, which also restores the ship's rotation
	/// and material.
	/// </summary>
	public virtual void closeTrade () {
			
			displayDetails("hide");
			if (currentPlanet) currentPlanet.GetComponent<PlanetControls>().displayDetails("hide");
			zoomToShip ("out");
		}
}
