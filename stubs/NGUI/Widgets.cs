// Replacement for the NGUI 2.x UI kit: widgets that hold their values (colour, depth, pivot, text,
// font, sprite), panels, fonts, cameras and the UI root.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;
	public float alpha { get { return color.a; } set { color.a = value; } }
	public virtual Vector2 relativeSize { get { return new Vector2(1, 1); } }
	public virtual void MarkAsChanged() { }
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }
	public string spriteName = string.Empty;
	public virtual Type type { get { return Type.Simple; } }
}

public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public string text = string.Empty;
	public UIFont font;
	public Color effectColor = Color.black;
	public Effect effectStyle;
	public Vector2 effectDistance = new Vector2(1, 1);

	/// <summary>The text's size in characters: its longest line wide, its lines high.</summary>
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = text.Split('\n');
			int w = 0;
			foreach (string l in lines) if (l.Length > w) w = l.Length;
			return new Vector2(w, lines.Length);
		}
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1;
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}

public class UIAnchor : MonoBehaviour { }

public class UIDragPanelContents : MonoBehaviour { }

/// <summary>Sits beside a Camera; taps reach the objects whose layer is in eventReceiverMask.</summary>
public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;
	public LayerMask eventReceiverMask = -1;
}

/// <summary>Scales the UI so that manualHeight units fill the screen's height (FixedSize), or one
/// unit is one pixel (PixelPerfect).</summary>
public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }
	public static List<UIRoot> list = new List<UIRoot>();
	public int manualHeight = 720;
	public Scaling scalingStyle = Scaling.PixelPerfect;

	int activeHeight { get { return scalingStyle == Scaling.PixelPerfect ? Screen.height : manualHeight; } }
	public float pixelSizeAdjustment { get { return (float)activeHeight / Screen.height; } }

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
	void Update()
	{
		float size = 2f / activeHeight;
		transform.localScale = new Vector3(size, size, size);
	}
}
