using UnityEngine;

/// <summary>
/// This script can be used to press and click the object this script is attached to when the specified key is pressed and released.
/// </summary>

[AddComponentMenu("Game/UI/Button Key Binding")]
public class UIButtonKeyBinding : MonoBehaviour
{
	public KeyCode keyCode;

	void Update ()
	{
		// Skipped while text input has focus, so typing does not press buttons.
		if (!UICamera.inputHasFocus)
		{
			if (keyCode == KeyCode.None) return;
			
			if (Input.GetKeyDown(keyCode))
				SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			
			// Release sends the unpress first and then the click, in the same order as a mouse.
			if (Input.GetKeyUp(keyCode))
			{
				SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
