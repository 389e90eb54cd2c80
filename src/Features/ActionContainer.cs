/*
 * Keeps parameterless callbacks in registration order, duplicates allowed, and Remove drops only
 * the first match. Invoke runs a copy, so a callback may add or remove others while a round is
 * running.
 */
using System.Collections.Generic;

namespace Features
{
	/// <summary>
	/// The callbacks registered on one key and event kind.
	/// </summary>
	public class ActionContainer
	{
		#region Variables
		private List<System.Action> callbacks = new List<System.Action>();
		#endregion

		#region Properties
		public int nbCallbacks
		{
			get { return callbacks.Count; }
		}
		#endregion

		#region Public Methods
		public void Add( System.Action callback )
		{
			callbacks.Add( callback );
		}

		public void Remove( System.Action callback )
		{
			callbacks.Remove( callback );
		}

		public void Invoke()
		{
			foreach( System.Action callback in callbacks.ToArray() )
			{
				callback();
			}
		}
		#endregion
	}
}
