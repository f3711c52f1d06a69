using System;
using UnityEngine;

//this scripts permet to translate the text "format" at instanciation and replace %1$s,%2$s,%3$s with the translated param1,param2,param3
//OR
//this scripts permet to decribe the timer
public class txtFormat : MonoBehaviour {
	public string format;
	public string param1;
	public string param2;
	public string param3;
	public UILabel lbl;

	/*
	methode permettant de transforme une valeur en secondes en <Minute>:<secondes> au format "05:31"
	*/
	public static string timerMinutes(float s){
		// Rounds to the nearest second first; for example, 330.6 becomes 331, which gives "05:31".
		return timerMinutes((int)Mathf.Round(s));
	}
	public static string timerMinutes(int secondes){
		//si il reste des minutes on les convertis
		int minutes= secondes/60;
		//on garde les secondes restantes
		secondes%=60;
			// Only values under 10 get zero padding; 3725 seconds gives "62:05", so minutes are
			// not capped.
			return (minutes<10?"0":"")+minutes+":"+(secondes<10?"0":"")+secondes;
	}
	
	public void Start () {
		// Each parameter is itself translated before it replaces its %n$s marker; a key missing
		// from the table throws.
		string s = TextManager.translate[this.format];
		if(!string.IsNullOrEmpty(param1)){s = s.Replace("%1$s", TextManager.translate[param1]);}
		if(!string.IsNullOrEmpty(param2)){s = s.Replace("%2$s", TextManager.translate[param2]);}
		if(!string.IsNullOrEmpty(param3)){s = s.Replace("%3$s", TextManager.translate[param3]);}
		lbl.text= s;
	}
}
