using UnityEngine;

/// <summary>
/// Tiled sprites are simple, and contain no filling or slicing functionality.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Always reports Tiled, whatever type the sliced base would hold.
	/// </summary>
	override public UISprite.Type type { get { return Type.Tiled; } }
}
