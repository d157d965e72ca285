using UnityEngine;
using System.Collections;
using System;

public class ActionLabel : MonoBehaviour
{
	public UILabelAutotranslate actionName = null;
	public UILabelAutotranslate actionPrimary = null;
	public UILabelAutotranslate actionAlternate = null;
	public UIInput primaryInput = null;
	public UIInput alternateInput = null;

	public CControllerCursorAnchor[] cursorAnchors = null;

	public Action<ActionLabel, KeyCode, bool> onUpdate = null;
	private string[] m_keys = null;

	private KeyCode lastKeyPressed;
	private System.Collections.IEnumerable currentValidation;

	public void SetText( string name, string key1, string key2 )
	{
		actionName.SetInitialText( name, true );

		primaryInput.value = key1;
		alternateInput.value = key2;
		actionPrimary.SetInitialText( key1, false );
		actionAlternate.SetInitialText( key2, false );
	}

	private void Awake()
	{
		// Get and cache list of KeyCode identifiers
		m_keys = Enum.GetNames( typeof( KeyCode ) );
	}

	private void OnEnable()
	{ 
		EventDelegate.Set( primaryInput.onSubmit, OverrideInputSubmit );
		EventDelegate.Set( alternateInput.onSubmit, OverrideInputSubmit );

		primaryInput.onValidate += OverrideInputUpdate;
		alternateInput.onValidate += OverrideInputUpdate;
	}

	private void OnDisable()
	{
		EventDelegate.Remove( primaryInput.onSubmit, OverrideInputSubmit );
		EventDelegate.Remove( alternateInput.onSubmit, OverrideInputSubmit );

		primaryInput.onValidate -= OverrideInputUpdate;
		alternateInput.onValidate -= OverrideInputUpdate;
	}

	char OverrideInputUpdate( string text, int charIndex, char charAdded )
	{
		return '\0';
	}

	private void OnValidateInput()
	{
		StartCoroutine( ValidateInputCo() );
	}

	private IEnumerator ValidateInputCo()
	{
		yield return new WaitForEndOfFrame();

		if ( primaryInput.isSelected || alternateInput.isSelected )
		{
			UIInput inputToUpdate = primaryInput.isSelected ? primaryInput : alternateInput;
			if ( onUpdate != null )
				onUpdate( this, lastKeyPressed, inputToUpdate == primaryInput );
		}
	}

	private void OverrideInputSubmit()
	{
		UIInput inputToUpdate = primaryInput.isSelected ? primaryInput : alternateInput;

		lastKeyPressed = KeyCode.KeypadEnter;

		StartCoroutine( InputFocus( inputToUpdate ) );
	}

	private IEnumerator InputFocus( UIInput currentInput )
	{
		yield return new WaitForEndOfFrame ();

		UIInput.current = currentInput;
		UICamera.selectedObject = currentInput.gameObject;

		if ( onUpdate != null )
			onUpdate( this, lastKeyPressed, currentInput == primaryInput );
	}

	private KeyCode GetKeyCode()
	{
		foreach ( string keyCode in m_keys )
		{
			if ( Input.GetKey( (KeyCode)Enum.Parse( typeof( KeyCode ), keyCode ) ) )
			{
				if ( keyCode.Contains( "Mouse" ) )
				{
					break;
				}
				return (KeyCode)Enum.Parse( typeof( KeyCode ), keyCode );
			}
		}
		return KeyCode.None;
	}

	private void Update()
	{
		if( Input.anyKeyDown )
		{
			KeyCode keyCodeStr = GetKeyCode ();

			if ( keyCodeStr != KeyCode.None )
			{
				if ( keyCodeStr == KeyCode.Backspace )
				{
					keyCodeStr = KeyCode.None;
				}

				lastKeyPressed = keyCodeStr;
				OnValidateInput();
			}
		}
	}
}
