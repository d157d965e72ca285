/*
 * On press-down, asks the sub-screen's game screen to jump to that sub-screen.
 */
using UnityEngine;

public class JumpToSubScreenButton : MonoBehaviour
{
	public IGameSetupSubScreen subScreen;

	public void OnPress(bool pressed)
	{
		if (pressed)
		{
			subScreen.gameScreen.SendMessage("JumpToSubScreen", subScreen);
		}
	}
}
