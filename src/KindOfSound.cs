using UnityEngine;

//index of the button sound in UIManager.audio
public enum KindOfSound {
	NormalBtn,
	HelpBtn,
	UndoBtn,
	TransitionBtn,
	DigicodeBtn,
	SelectedCase,
	/// <summary>
	/// Used as an index into UIManager.audio, so the order must match that array.
	/// </summary>
	Silent
}
