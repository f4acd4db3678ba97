// Stand-in for NGUI's widgets (UIRect, UIWidget, UISprite, UITexture, UILabel, UIAtlas, UISlider): they keep what is set and describe it for the player's `show`.
using System.Globalization;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	// Nothing is seen of a widget that is transparent or inside a transparent or switched-off panel.
	internal bool hidden
	{
		get { return color.a < 0.01f || UIPanel.Hides(transform); }
	}

	internal override bool Unseen(bool own)
	{
		return own && hidden;
	}
}

public class UIBasicSprite : UIWidget
{
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;

	internal override string Describe()
	{
		return string.IsNullOrEmpty(spriteName) || hidden ? null : "sprite " + spriteName;
	}
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	[SerializeField] Material mMaterial;

	public Material material
	{
		get
		{
			if (mMaterial == null)
				mMaterial = new Material { name = name };
			return mMaterial;
		}
	}

	internal override string Describe()
	{
		Texture tex = mainTexture != null ? mainTexture : mMaterial != null ? mMaterial.mainTexture : null;
		return tex == null || hidden ? null : "texture " + tex.name;
	}
}

public class UILabel : UIWidget
{
	public string text;

	internal override string Describe()
	{
		return string.IsNullOrEmpty(text) || hidden ? null : "label \"" + text.Replace("\n", "\\n") + "\"";
	}
}

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIProgressBar : UIWidgetContainer
{
	public float value;
}

public class UISlider : UIProgressBar
{
	internal override string Describe()
	{
		return UIPanel.Hides(transform) ? null : "slider " + value.ToString("0.00", CultureInfo.InvariantCulture);
	}
}
