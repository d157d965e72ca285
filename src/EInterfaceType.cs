/// <summary>
/// Interface style chosen on the options screen. Objects registered with
/// COptionsManager.RegisterInterface are shown with the Standard interface and hidden with Lite.
/// </summary>
public enum EInterfaceType
{
	Standard = 0,
	Lite = 1
}
