/*
 * Shows one box of text, with an optional title, at a given place and then hides it again:
 * ShowHoverwindow stores the place, texts, timings and style and stamps Time.time, and each OnGUI
 * pass works out the alpha from the time since that stamp. The box fades in, sits at half alpha
 * for the blink time, shows fully for the duration, fades out, then switches itself off.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BlackishHoverwindow : MonoBehaviour{

public bool on = false; //visibility; false hides the window at once
public GUISkin mySkin;
Rect pos;
string title = String.Empty;
string text = String.Empty;
float fadeInTime, blinkTime, duration, fadeOutTime;
float tstamp = 0; //timestamp of ShowHoverwindow
int type = 0; //style of the box

public void ShowHoverwindow(Rect pos, string title, string text, float fadeInTime, float blinkTime, float duration, float fadeOutTime, int type){
	this.pos = pos;
	this.title = title;
	this.text = text;
	this.fadeInTime = fadeInTime;
	this.blinkTime = blinkTime;
	this.duration = duration;
	this.fadeOutTime = fadeOutTime;
	this.type = type;
	this.tstamp = Time.time;
	this.on = true;
}

public void OnGUI(){
	if(!on){return;}
	var t = Time.time - tstamp;
	float alpha = 1;
	// With fadeIn 1, blink 0.2, duration 2 and fadeOut 0.5: t=0.25 gives 0.25, t from 1 to 1.2
	// gives 0.5, t=3.45 gives 0.5, and past 3.7 nothing is drawn.
	if(t < fadeInTime){alpha = t/fadeInTime;} //fade in
	else if(t < fadeInTime+blinkTime){alpha = 0.5f;} //blink
	else if(t > fadeInTime+blinkTime+duration+fadeOutTime){on = false; return;} //done
	else if(t > fadeInTime+blinkTime+duration){alpha = 1-(t-fadeInTime-blinkTime-duration)/fadeOutTime;} //fade out
	GUI.depth = -2;
	GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
	GUI.Box(pos, text, mySkin.GetStyle("Hoverwindow"+type));
	if(title != String.Empty){GUI.Label(new Rect(pos.x, pos.y, pos.width, 20), title, mySkin.GetStyle("SmallLabel"));}
}
}
