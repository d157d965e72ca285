using BravoVel.Tutorial;

/// <summary>
/// Something the tutorial system tells when a module begins, completes, is skipped, is left,
/// or is suspended and resumed.
/// </summary>
public interface ITutorial
{
	void OnTutorialBegin(Module withModule);

	void OnTutorialComplete(Module completedModule);

	void OnTutorialSkip(Module skippedModule);

	void OnTutorialModeExit(Module currentModule);

	void OnTutorialSuspend(Module currentModule);

	void OnTutorialResume(Module currentModule);
}
