using UnityEngine;
using System;


/// <summary>
/// A saved bool: val reads and writes the key in PlayerPrefs, and gives defaultValue while the key
/// was never written.
/// </summary>
[Serializable]
public class PlayerPreferenceBool {
	public string key;
	public bool defaultValue;

	public bool val {
		get { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) != 0 : defaultValue; }
		set { PlayerPrefs.SetInt(key, value ? 1 : 0); }
	}
}
