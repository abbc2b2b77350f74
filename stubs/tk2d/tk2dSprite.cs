// Stand-in for 2D Toolkit: a sprite (a named sprite of a collection, a tint colour and a scale).
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
    /// <summary>The sprite's own scale, separate from the transform's localScale.</summary>
    public Vector3 scale = Vector3.one;

    /// <summary>Name of the sprite shown, as last given to SetSprite (null until then).</summary>
    public string CurrentSpriteName { get; private set; }

    /// <summary>Shows the sprite of that name from the collection (any name is accepted).</summary>
    public void SetSprite(string spriteName)
    {
        CurrentSpriteName = spriteName;
    }
}
