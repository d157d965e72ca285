/*
 * Describes a symptom shown in the petri dish and derives its graphic and number names from the
 * stored fields.
 */
using System;
using System.Linq;

[Serializable]
public class PetriDishSymptom
{
    public enum EHexType
    {
        None,
        tile_red,
        tile_vamp_white,
    }

    public string id;
    public string name;
    public string description;

    public string baseGraphic;
    public string graphicOverlay;
    public EHexType techHexType;

    /// <summary>
    /// Strips everything from the first '@', then a trailing "_0", and writes the result back into
    /// baseGraphic. For example, "hex_0@x" becomes "hex".
    /// </summary>
    public string GetGraphic()
    {
        if (baseGraphic.Contains("@"))
        {
            baseGraphic = baseGraphic.Substring(0, baseGraphic.IndexOf('@'));
        }

        if (baseGraphic.EndsWith("_0"))
        {
            baseGraphic = baseGraphic.Substring(0, baseGraphic.Length - 2);
        }

        return baseGraphic;
    }

    public string GetNumber()
    {
        if (!String.IsNullOrEmpty(graphicOverlay) && graphicOverlay.Contains("tech_"))
        {
            return graphicOverlay;
        }

        // Otherwise an id ending in "_1" to "_5" yields "tech_1" to "tech_5", and any other id
        // gives null.
        for (int i = 1; i <= 5; i++)
        {
            string ii = i.ToString();
            if (id.EndsWith("_" + ii))
            {
                return "tech_" + ii;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns graphicOverlay only when it is not a "tech_" marker, since GetNumber handles that
    /// case.
    /// </summary>
    public string GetOverlay()
    {
        if (string.IsNullOrEmpty(graphicOverlay) || graphicOverlay.Contains("tech_"))
        {
            return null;
        }
        return graphicOverlay;
    }
}
