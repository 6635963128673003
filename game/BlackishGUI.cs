using UnityEngine;
using System;

public class BlackishGUI{

public static string TextFieldWithX(Rect pos, string text, int maxLength, string controlName){ //text field with a small X button that empties it
	return FieldWithX(pos, text, maxLength, controlName, false);
}

public static string PasswordFieldWithX(Rect pos, string text, int maxLength, string controlName){ //password field with a small X button that empties it
	return FieldWithX(pos, text, maxLength, controlName, true);
}

static string FieldWithX(Rect pos, string text, int maxLength, string controlName, bool password){
	// The X button takes the square at the right end, pos.height wide, and the field gets the
	// rest. 260x42 gives a 218-wide field.
	if(GUI.Button(new Rect(pos.x+pos.width-pos.height, pos.y, pos.height, pos.height), "X")){text = String.Empty;}
	var fieldPos = new Rect(pos.x, pos.y, pos.width-pos.height, pos.height);
	// The name is set after the X button, so it goes to the field.
	GUI.SetNextControlName(controlName);
	if(password){return GUI.PasswordField(fieldPos, text, '*', maxLength);}
	return GUI.TextField(fieldPos, text, maxLength);
}
}
