// Stand-in for 2D Toolkit: a text mesh holding its text, colour and scale.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    // A fixed-size font: each character is GlyphWidth wide and a line LineHeight high (local
    // units, times scale); wordWrapWidth counts 100 per local unit (0 = no wrapping).
    const float GlyphWidth = 0.5f, LineHeight = 1f, WrapUnitsPerLocalUnit = 100f;

    public string text = "";
    public Color color = Color.white;
    /// <summary>The text's own scale, separate from the transform's localScale.</summary>
    public Vector3 scale = Vector3.one;
    public int wordWrapWidth;

    /// <summary>Applies pending changes; here text, colour and scale take effect when set.</summary>
    public void Commit() { }

    /// <summary>Width and height the string would take (scaled, wrapped at wordWrapWidth).</summary>
    public Vector2 GetMeshDimensionsForString(string str)
    {
        int maxColumns = 0, lines = 0;
        foreach (string line in Wrap(str ?? ""))
        {
            lines++;
            if (line.Length > maxColumns) maxColumns = line.Length;
        }
        return new Vector2(maxColumns * GlyphWidth * scale.x, lines * LineHeight * scale.y);
    }

    /// <summary>Local bounds of the string's mesh, anchored at its upper left corner.</summary>
    public Bounds GetEstimatedMeshBoundsForString(string str)
    {
        Vector2 d = GetMeshDimensionsForString(str);
        return new Bounds(new Vector3(d.x / 2, -d.y / 2, 0), new Vector3(d.x, d.y, 0));
    }

    System.Collections.Generic.List<string> Wrap(string str)
    {
        var lines = new System.Collections.Generic.List<string>();
        int columns = wordWrapWidth > 0
            ? System.Math.Max(1, (int)(wordWrapWidth / WrapUnitsPerLocalUnit / GlyphWidth))
            : int.MaxValue;
        foreach (string para in str.Split('\n'))
        {
            string line = "";
            foreach (string word in para.Split(' '))
            {
                string next = line.Length == 0 ? word : line + " " + word;
                if (next.Length <= columns || line.Length == 0) line = next;
                else { lines.Add(line); line = word; }
            }
            lines.Add(line);
        }
        return lines;
    }
}
