/*
 * Exercises InputManager. Awake registers three Space callbacks, a Return callback and a mouse
 * callback, and pressing Return removes all of them. If no other script holds callbacks, the last
 * removal leaves the manager's map and counters empty, and it destroys itself.
 */
using Features;
using UnityEngine;
using System.Collections;

public class InputManagerTest : MonoBehaviour
{
	#region MonoBehaviour Methods
	void Awake()
	{
		InputManager.Instance.RegisterCallback( KeyCode.Space, InputEvent.KeyDown, SpaceDown );
		InputManager.Instance.RegisterCallback( KeyCode.Space, InputEvent.KeyUp, SpaceUp );
		InputManager.Instance.RegisterCallback( KeyCode.Space, InputEvent.KeyPressed, SpacePressed );

		InputManager.Instance.RegisterCallback( KeyCode.Return, InputEvent.KeyDown, RemoveAllCallbacks );

		InputManager.Instance.RegisterMouseEvent( MouseEvent );
	}
	#endregion

	public void RemoveAllCallbacks()
	{
		// Runs from inside the manager's key dispatch, so the removals are handed to a coroutine
		// on this component.
		StartCoroutine( RemoveAllCallbacksEnum() );
	}

	IEnumerator RemoveAllCallbacksEnum()
	{
		// Waits until the end of the frame, after Update has dispatched this frame's input.
		yield return new WaitForEndOfFrame();

		InputManager.Instance.RemoveCallback( KeyCode.Space, InputEvent.KeyDown, SpaceDown );
		InputManager.Instance.RemoveCallback( KeyCode.Space, InputEvent.KeyUp, SpaceUp );
		InputManager.Instance.RemoveCallback( KeyCode.Space, InputEvent.KeyPressed, SpacePressed );

		InputManager.Instance.RemoveCallback( KeyCode.Return, InputEvent.KeyDown, RemoveAllCallbacks );

		// Pairs with the single RegisterMouseEvent in Awake, which brings the manager's mouse
		// counter back to zero.
		InputManager.Instance.RemoveMouseEvent( MouseEvent );
	}

	public void SpacePressed()
	{
		Debug.Log( "Spacebar Pressed" );
	}

	public void SpaceDown()
	{
		Debug.Log( "Spacebar Down" );
	}

	public void SpaceUp()
	{
		Debug.Log( "Spacebar Up" );
	}

	public void MouseEvent(Vector3 mousePos, InputEvent eventType, int buttonNb)
	{
		Debug.Log( "MouseEvent" );
		Debug.Log( mousePos );
		Debug.Log( eventType.ToString() );
		Debug.Log( "Button nb " + buttonNb );
	}
}
