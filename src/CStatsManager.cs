using System;
using System.Globalization;
using UnityEngine;


public static class CStatsManager {

    //Call to setup references
    public static void Initialise() {
    }

    //Set a colour from a string in the format r,g,b
    public static Color GetColorFromText(string colorText) {
        // Needs at least three comma-separated parts, or indexing throws; extra parts are ignored.
        string[] valuesText = colorText.Split(',');
        // Invariant culture keeps "." as the decimal point whatever the device locale.
        float r = float.Parse(valuesText[0], CultureInfo.InvariantCulture);
        float g = float.Parse(valuesText[1], CultureInfo.InvariantCulture);
        float b = float.Parse(valuesText[2], CultureInfo.InvariantCulture);

        // Components are taken as 0 to 1 floats, so "1,0.5,0" is orange; alpha is always opaque.
        return new Color(r, g, b, 1f);
    }

}
