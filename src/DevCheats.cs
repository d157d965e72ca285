/*
 * Holds public display flags plus one static internal flag shared across instances.
 */
using UnityEngine;
using Smooth;
using DW;
using Extensions;



public class DevCheats : MonoBehaviour
{
    public bool showInfoWindow;

    public bool showDiseaseSliders;

    static internal bool cheatsEnabled;

    public bool showDiseaseX;
}
