/*
 * Blinks this object's renderer on and off every timer seconds, with the first showing delayed by
 * instanceNumber tenths of a second so a row of arrows flashes in sequence. Clearing isVisible
 * keeps it hidden.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class PathArrowControls : MonoBehaviour
{
	public float timer = 1f;
	public float instanceNumber;
	public bool isVisible;
	virtual public IEnumerator Start()
	{
		isVisible = true;
		renderer.enabled=false;
		// For example, instance 3 waits 0.3 seconds before it first appears.
		yield return new WaitForSeconds(instanceNumber * 0.1f);
		renderer.enabled=true;
		while(true){
			yield return new WaitForSeconds(timer);
			if(!isVisible)
				renderer.enabled=false;
			else renderer.enabled=!(renderer.enabled);
		}
	}
	
	virtual public void Update()
	{
	}
	virtual public void setNumber(float num)
	{
		instanceNumber = num;
	}
	
	virtual public void setIsVisible(bool state)
	{
		isVisible = state;
	}
}
