/*
 * Keeps music playing by starting a random clip whenever the source stops, and on every frame sets
 * the volume to the stored music volume, or to 0 when mute is stored.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class MusicPlayer : MonoBehaviour
{	
	public AudioSource musicSource;
	public AudioClip[] music;
	virtual public void Start () {
		playRandomMusic();
	}
	
	virtual public void Update () {
		if( !musicSource.isPlaying )
			playRandomMusic();
		setMusicVolume();
	}
	
	virtual public void playRandomMusic(){
		// The integer upper bound is exclusive, so the pick runs from 0 to Length - 1; the array
		// must not be empty.
		int selectedSong = UnityEngine.Random.Range(0,music.Length);
		var musicToPlay = music[selectedSong];
		musicSource.clip = musicToPlay;
		musicSource.Play();
	}
	
	virtual public void setMusicVolume(){
		//use for the audio player
		if(GlobalFunctions.getAudioMute())
			musicSource.volume=0;
		else musicSource.volume = GlobalFunctions.getAudioMusic();
	}
}
