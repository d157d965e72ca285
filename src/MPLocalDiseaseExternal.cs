using System.Runtime.InteropServices;

/// <summary>
/// Binding of the versus native library "PlagueExternalMP" for the per-country step of a disease.
/// The native side reads and writes the records in place. They are blittable classes: each call
/// pins them for its length and passes their addresses, which for a record registered through
/// MPDiseaseExternal.SetDiseases / SetCountries / SetLocalDiseases (pinned for the game) are its
/// registered pointers. The native side must not keep the address of any other record.
/// </summary>
public class MPLocalDiseaseExternal
{
    /// <summary>
    /// Debug self-test (MPLocalDisease.TestLibrary): the native side applies its known changes to
    /// the record.
    /// </summary>
    [DllImport("PlagueExternalMP")]
    public static extern void LocalDiseaseTest(MPLocalDiseaseData ld);

    /// <summary>
    /// First native pass of one disease in one country: the population transitions and the local
    /// priority and cure values, read from and written to the three records.
    /// </summary>
    [DllImport("PlagueExternalMP")]
    public static extern void LocalDiseaseUpdate(MPLocalDiseaseData ld, MPCountryData c, MPDiseaseData d);

    /// <summary>
    /// Second native pass, run after the land transfers and the cure plane of the tick.
    /// </summary>
    [DllImport("PlagueExternalMP")]
    public static extern void LocalDiseaseUpdateSecond(MPLocalDiseaseData ld, MPCountryData c, MPDiseaseData d);

    [DllImport("PlagueExternalMP", EntryPoint = "LandTransfer")]
    private static extern int LibraryLandTransfer(MPDiseaseData d, MPLocalDiseaseData ld, MPCountryData c, MPLocalDiseaseData sourceLd, MPCountryData sourceC, double landRoutesMult);

    /// <summary>
    /// The chance roll that the disease crosses a land border into a country it has not infected
    /// yet: ld and c are the target, sourceLd and sourceC the infected neighbour. Any positive
    /// native result counts as a crossing; the caller then moves the first infected.
    /// </summary>
    public static bool LandTransfer(MPDiseaseData d, MPLocalDiseaseData ld, MPCountryData c, MPLocalDiseaseData sourceLd, MPCountryData sourceC, double landRoutesMult)
    {
        return LibraryLandTransfer(d, ld, c, sourceLd, sourceC, landRoutesMult) > 0;
    }
}
