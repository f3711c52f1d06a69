using UnityEngine;
using System;


/// <summary>
/// A saved array of ints; onchange receives the index and the new value.
/// </summary>
public interface IPlayerPreferenceArrayInt {
	//called with the index and the new value
	event Action<int,int> onchange;
	void addOnChange(Action a);
	int this [int index]{get;set;}
}
