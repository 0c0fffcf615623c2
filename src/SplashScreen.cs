/*
 * Shows a full-screen splash texture, logs the running time each frame, and after a three-second
 * coroutine wait loads the MainMenu scene.
 */
using UnityEngine;
using System.Collections;
public class SplashScreen : MonoBehaviour {
	public Texture2D splashImage;
	
	public virtual void Start () {
		Debug.Log("start");
		StartCoroutine(WaitToLoad());
	}
	
	public virtual void Update () {
		print(Time.time);
	}
	
	public virtual void OnGUI () {
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), splashImage);
	}
	
	public virtual IEnumerator WaitToLoad () {
		yield return new WaitForSeconds(3.0f);
		Application.LoadLevel("MainMenu");
	}
}
