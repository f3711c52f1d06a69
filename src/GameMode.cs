/*
 * Lists the game modes; the final Length member equals their count, four.
 */
using UnityEngine;

public enum GameMode {
	Square9,
	XSudoku,
	SquareSquare,
	SudokuPercent,
	Length
}
