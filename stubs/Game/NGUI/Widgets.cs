// Stand-in for NGUI 3.x's widgets and UI containers (UIWidget, UILabel, UISprite, UIAtlas,
// UISpriteData, UIFont with the project's right-to-left direction, NGUIText, UIPanel, UIDrawCall,
// UIProgressBar, UISlider, UIScrollView, UIPlayAnimation, UIRoot, UIGrid). Nothing is drawn: the
// widgets keep what callers set so that it can be read back and shown. Plain state sits in public
// fields (callers use them as NGUI's properties), so Instantiate copies it as Unity's serializer
// copies NGUI's serialized fields.
using System.Collections.Generic;
using UnityEngine;

public static class NGUIText
{
    /// <summary>The project only stores and restores a label's alignment; no member is named.</summary>
    public enum Alignment
    {
    }
}

public class UIWidget : MonoBehaviour
{
    public int width = 100;

    /// <summary>NGUI snaps the size to the texture's pixels; the stand-in has no textures, so the size stays.</summary>
    public virtual void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public UIFont bitmapFont;
    public NGUIText.Alignment alignment;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public UIAtlas atlas;
}

public class UISpriteData
{
    public string name;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        return spriteList.Find(each => each.name == name);
    }
}

/// <summary>A font; FontDirection and ReadDirection are the project's own addition to NGUI for right-to-left fonts.</summary>
public class UIFont : MonoBehaviour
{
    public enum ReadDirection
    {
        LTR,
        RTL,
    }

    public ReadDirection FontDirection;
}

/// <summary>A panel draws its widgets while enabled.</summary>
public class UIPanel : MonoBehaviour
{
}

public class UIDrawCall : MonoBehaviour
{
    /// <summary>The project keeps a clipping choice as data only; no member is named.</summary>
    public enum Clipping
    {
    }
}

public class UIProgressBar : MonoBehaviour
{
    private float current = 1f;

    /// <summary>The fill, kept between 0 and 1.</summary>
    public float value
    {
        get { return current; }
        set { current = System.Math.Max(0f, System.Math.Min(1f, value)); }
    }
}

public class UISlider : UIProgressBar
{
}

/// <summary>Dragging is the device's part; callers only switch the view on and off.</summary>
public class UIScrollView : MonoBehaviour
{
}

/// <summary>Held by the HUD as a reference only.</summary>
public class UIPlayAnimation : MonoBehaviour
{
}

/// <summary>The root of a UI; every enabled root is in list.</summary>
public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        FixedSizeOnMobiles,
    }

    public static List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    private void OnEnable()
    {
        list.RemoveAll(each => each == null);
        list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }
}

/// <summary>Lays its active children out in cells, left to right, wrapping after maxPerLine (0: one line).</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    public void Reposition()
    {
        int index = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            int column = maxPerLine > 0 ? index % maxPerLine : index;
            int row = maxPerLine > 0 ? index / maxPerLine : 0;
            child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, child.localPosition.z);
            index++;
        }
    }
}
