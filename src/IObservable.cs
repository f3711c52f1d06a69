using UnityEngine;
using System;


/// <summary>
/// A value of type T that can be read and watched; observers receive the value.
/// </summary>
public interface IObservable<T>
{
	T Get();
	
	void addObserver(Action<T> act);
	void removeObserver(Action<T> act);
	
}
/// <summary>
/// A saved 2D bool grid, indexed by two values. addOnChange takes a callback that receives no
/// arguments.
/// </summary>
public interface IPlayerPreferenceArray2DBool
{
	//called with the indexes and the new value
	event Action<int,int,bool> onchange;
	void addOnChange(Action a);
	bool this[int index1,int index2]{get;set;}
}
public interface IPlayerPreferenceArray2DInt
{
	//called with the indexes and the new value
	event Action<int,int,int> onchange;
	void addOnChange(Action a);
	int this[int index1,int index2]{get;set;}
}
/// <summary>
/// The 3D versions follow the same pattern, with three indexes passed to onchange ahead of the
/// value.
/// </summary>
public interface IPlayerPreferenceArray3DBool
{
	//called with the indexes and the new value
	event Action<int,int,int,bool> onchange;
	void addOnChange(Action a);
	bool this[int index1,int index2,int index3]{get;set;}
}
public interface IPlayerPreferenceArray3DInt
{
	//called with the indexes and the new value
	event Action<int,int,int,int> onchange;
	void addOnChange(Action a);
	int this[int index1,int index2,int index3]{get;set;}
}
public interface IPlayerPreferenceArrayBool
{
	//called with the index and the new value
	event Action<int,bool> onchange;
	void addOnChange(Action a);
	bool this[int index]{get;set;}
}
/// <summary>
/// A saved array of DateTime, one per index.
/// </summary>
public interface IPlayerPreferenceArrayDateTime
{
	//called with the index and the new value
	event Action<int,DateTime> onchange;
	void addOnChange(Action a);
	DateTime this[int index]{get;set;}
}
