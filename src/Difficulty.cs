/*
 * Lists the difficulty levels; the final Length member equals their count, three.
 */
using UnityEngine;

public enum Difficulty {
	Easy,
	Medium,
	Hard,
	Length
}
