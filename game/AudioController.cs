using UnityEngine;
using System;

[System.Serializable]
public class AudioController : MonoBehaviour{

public static AudioController instance; //set when it wakes
public AudioClip[] sounds; //0 = click

public void Awake(){
	instance = this;
}

/// <summary>
/// An index outside sounds throws; index 0 is the click.
/// </summary>
public void PlaySound(int index){ //plays that clip of the list through the object's AudioSource
	gameObject.GetComponent<AudioSource>().PlayOneShot(sounds[index]);
}
}
