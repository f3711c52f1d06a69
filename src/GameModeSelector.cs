/*
 * Button that, after the base click handling, asks si to open a sudoku in mode.
 */
using UnityEngine;

public class GameModeSelector : Btn
{
	public SudokuInterface si;
	public GameMode mode;

	public override void OnClick()
	{
		base.OnClick();
		si.onSudoku(mode);
	}
}
