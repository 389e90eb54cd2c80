/*
 * Dispatches input callbacks each frame from one singleton component. Key callbacks sit in a
 * two-level map from event kind to key to a container. Mouse and axis callbacks are multicast
 * delegates whose registrations are counted. Update checks the disable flags, polls Unity's Input
 * and invokes whatever matches. The removal methods prune empty entries and call
 * CheckForDestruction, which destroys the game object once the map and both counters are empty;
 * registering never destroys. The Get wrappers apply the same disable flags to code that polls
 * input directly.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Features
{
	/// <summary>
	/// Dispatches registered keyboard, mouse and axis callbacks every frame and destroys itself
	/// once no key, mouse or axis callbacks remain.
	/// </summary>
	public class InputManager : MonoSingleton<InputManager>
	{
		#region Variables
		/// <summary>
		/// RemoveCallback deletes emptied inner maps and outer entries, so a Count of 0 means no
		/// key callback is left anywhere.
		/// </summary>
		private Dictionary<InputEvent, Dictionary<KeyCode, ActionContainer>> keyEvents = new Dictionary<InputEvent, Dictionary<KeyCode, ActionContainer>>();

		private event System.Action<Vector3, InputEvent, int> mouseEvent;

		private event System.Action<float> axisHorizontalEvent;

		private event System.Action<float> axisVerticalEvent;

		private event System.Action<Vector2> axesEvent;

		private Vector3 lastMousePos;

		/// <summary>
		/// These count registrations, not distinct handlers. nbAxesEvents is shared by the
		/// horizontal, vertical and combined axis events, so the manager stays alive while any of
		/// the three still holds a registration.
		/// </summary>
		private int nbMouseEvents = 0;
		private int nbAxesEvents = 0;
		#endregion

		#region Properties
		#region Input Discard

		/// <summary>
		/// Overrides the three narrower flags: while it is true, Update returns at once and every
		/// wrapper returns false or 0.
		/// </summary>
		public bool disablePlayerInput
		{
			get;
			set;
		}

		public bool disableKeyboardInput
		{
			get;
			set;
		}

		public bool disableMouseInput
		{
			get;
			set;
		}

		/// <summary>
		/// Also gates the GetButton wrappers, which read named virtual buttons rather than keys.
		/// </summary>
		public bool disableAxisInput
		{
			get;
			set;
		}
		#endregion
		#endregion

		#region Public Methods
		#region Callback Registration and Removal
		/// <summary>
		/// Entries are created on demand, so the same callback can be added for several keys and
		/// event kinds.
		/// </summary>
		public void RegisterCallback( KeyCode key, InputEvent keyEvent, System.Action callback )
		{
			if ( !keyEvents.ContainsKey( keyEvent ) )
			{
				keyEvents.Add( keyEvent, new Dictionary<KeyCode, ActionContainer>() );
			}

			if ( !keyEvents[keyEvent].ContainsKey( key ) )
			{
				keyEvents[keyEvent].Add( key, new ActionContainer() );
			}

			keyEvents[keyEvent][key].Add( callback );
		}

		public void RemoveCallback( KeyCode key, InputEvent keyEvent, System.Action callback )
		{
			// Removing from an unknown key or event kind leaves the map unchanged, but destruction
			// is still checked below.
			if ( keyEvents.ContainsKey( keyEvent ) && keyEvents[keyEvent].ContainsKey( key ) )
			{
				keyEvents[keyEvent][key].Remove( callback );

                if (keyEvents[keyEvent][key].nbCallbacks == 0)
                {
                    keyEvents[keyEvent].Remove(key);
                }
			}

            if (keyEvents.ContainsKey(keyEvent) && keyEvents[keyEvent].Count == 0)
            {
                keyEvents.Remove(keyEvent);
            }

            CheckForDestruction();
		}

		public void RegisterMouseEvent( System.Action<Vector3,InputEvent, int> callback )
		{
			mouseEvent += callback;

			nbMouseEvents++;
		}

		/// <summary>
		/// Each removal must pair with an earlier registration, because the counter drops here
		/// either way and CheckForDestruction compares it with 0.
		/// </summary>
		public void RemoveMouseEvent( System.Action<Vector3, InputEvent, int> callback )
		{
			mouseEvent -= callback;

			nbMouseEvents--;

			CheckForDestruction();
		}

		public void RegisterHorizontalAxisEvent( System.Action<float> callback )
		{
			axisHorizontalEvent += callback;

			nbAxesEvents++;
		}

		public void RemoveHorizontalAxisEvent( System.Action<float> callback )
		{
			axisHorizontalEvent -= callback;

			nbAxesEvents--;

			CheckForDestruction();
		}

		public void RegisterVerticalAxisEvent( System.Action<float> callback )
		{
			axisVerticalEvent += callback;

			nbAxesEvents++;
		}

		public void RemoveVerticalAxisEvent( System.Action<float> callback )
		{
			axisVerticalEvent -= callback;

			nbAxesEvents--;

			CheckForDestruction();
		}

		public void RegisterAxisEvent( System.Action<Vector2> callback )
		{
			axesEvent += callback;

			nbAxesEvents++;
		}

		public void RemoveAxisEvent( System.Action<Vector2> callback )
		{
			axesEvent -= callback;

			nbAxesEvents--;

			CheckForDestruction();
		}
		#endregion

		#region Wrappers
		/// <summary>
		/// Each wrapper returns false or 0 while its own flag or disablePlayerInput is set, so
		/// polled input is muted the same way as the callbacks.
		/// </summary>
		public bool GetKey(KeyCode keyCode)
		{
			if ( disablePlayerInput || disableKeyboardInput )
				return false;

			return Input.GetKey( keyCode );
		}

		public bool GetKeyDown(KeyCode keyCode)
		{
			if ( disablePlayerInput || disableKeyboardInput )
				return false;

			return Input.GetKeyDown( keyCode );
		}

		public bool GetKeyUp(KeyCode keyCode)
		{
			if ( disablePlayerInput || disableKeyboardInput )
				return false;

			return Input.GetKeyUp( keyCode );
		}

		public float GetAxis(string axis)
		{
			if ( disablePlayerInput || disableAxisInput )
				return 0;

			return Input.GetAxis( axis );
		}

		public float GetAxisRaw(string axis)
		{
			if ( disablePlayerInput || disableAxisInput )
				return 0;

			return Input.GetAxisRaw( axis );
		}

		public bool GetMouseButton(int button)
		{
			if ( disablePlayerInput || disableMouseInput )
				return false;

			return Input.GetMouseButton( button );
		}

		public bool GetMouseButtonDown(int button)
		{
			if ( disablePlayerInput || disableMouseInput )
				return false;

			return Input.GetMouseButtonDown( button );
		}

		public bool GetMouseButtonUp(int button)
		{
			if ( disablePlayerInput || disableMouseInput )
				return false;

			return Input.GetMouseButtonUp( button );
		}

		public bool GetButton(string button)
		{
			if ( disablePlayerInput || disableAxisInput )
				return false;

			return Input.GetButton( button );
		}

		public bool GetButtonDown(string button)
		{
			if ( disablePlayerInput || disableAxisInput )
				return false;

			return Input.GetButtonDown( button );
		}

		public bool GetButtonUp(string button)
		{
			if ( disablePlayerInput || disableAxisInput )
				return false;

			return Input.GetButtonUp( button );
		}
		#endregion
		#endregion

		#region Private Methods
		void CheckForDestruction()
		{
			// The manager goes only once no key, mouse or axis callback is left.
			if( keyEvents.Count == 0 && nbMouseEvents == 0 && nbAxesEvents == 0 )
			{
				Destroy( gameObject );
			}
		}
		#endregion
		
		#region MonoBehaviour Methods
		// Update is called once per frame
		void Update ()
		{
            if (disablePlayerInput)
				return;

			if ( !disableKeyboardInput )
			{
				// Both levels are walked over copies, so a callback may register or remove
				// callbacks; a key emptied earlier in this loop is skipped.
				foreach( InputEvent keyEvent in new List<InputEvent>( keyEvents.Keys ) )
				{                    
					if( !keyEvents.ContainsKey( keyEvent ) )
						continue;

					foreach( KeyCode keyCode in new List<KeyCode>( keyEvents[keyEvent].Keys ) )
					{
						if( !keyEvents.ContainsKey( keyEvent ) || !keyEvents[keyEvent].ContainsKey( keyCode ) )
							continue;

						// KeyPressed fires on every frame the key is held; KeyDown and KeyUp fire
						// only on the frame the state changes.
						if( keyEvent == InputEvent.KeyPressed )
						{
							if( Input.GetKey( keyCode ) )
							{
								keyEvents[keyEvent][keyCode].Invoke();
							}
						}
						else if( keyEvent == InputEvent.KeyDown )
						{							
							if( Input.GetKeyDown( keyCode ) )
							{
								keyEvents[keyEvent][keyCode].Invoke();
							}
						}
						else if( keyEvent == InputEvent.KeyUp )
						{
							if( Input.GetKeyUp( keyCode ) )
							{
								keyEvents[keyEvent][keyCode].Invoke();
							}
						}
					}
				}
			}

			if ( !disableMouseInput )
			{
				// Buttons 0 to 6 are polled. On the frame a button goes down, GetMouseButton is
				// also true, so that button reports both KeyPressed and KeyDown.
				for ( int i = 0; i < 7; i++ )
				{
					if ( Input.GetMouseButton( i ) && mouseEvent != null )
					{
						mouseEvent( Input.mousePosition, InputEvent.KeyPressed, i );
					}

					if ( Input.GetMouseButtonDown( i ) && mouseEvent != null )
					{						
						mouseEvent( Input.mousePosition, InputEvent.KeyDown, i );
					}

					if ( Input.GetMouseButtonUp( i ) && mouseEvent != null )
					{
						mouseEvent( Input.mousePosition, InputEvent.KeyUp, i );
					}
				}

				// lastMousePos starts at the origin, so the first frame with the pointer elsewhere
				// reports PositionChanged, with a button argument of 0. While mouse input is
				// disabled the stored position is not refreshed, so the first frame after
				// re-enabling reports any movement made in the meantime.
				if ( Input.mousePosition != lastMousePos && mouseEvent != null )
				{
					mouseEvent( Input.mousePosition, InputEvent.PositionChanged, 0 );
				}

				lastMousePos = Input.mousePosition;
			}

			if ( !disableAxisInput )
			{
				float xAxis = Input.GetAxis( "Horizontal" );
				float yAxis = Input.GetAxis( "Vertical" );


				// Zero readings are not reported. With x at 0.5 and y at 0, the horizontal event
				// gets 0.5, the vertical event is skipped and the combined event gets (0.5, 0).
				if ( xAxis != 0 && axisHorizontalEvent != null )
				{
					axisHorizontalEvent( xAxis );
				}

				if ( yAxis != 0 && axisVerticalEvent != null )
				{
					axisVerticalEvent( yAxis );
				}

				if ( xAxis != 0 || yAxis != 0 )
				{
					if ( axesEvent != null )
					{
						axesEvent( new Vector2( xAxis, yAxis ) );
					}
				}
			}
		}
		#endregion
	}
}
