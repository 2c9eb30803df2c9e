/*
 * Carries the button, its new eButtonState and the triggering event args to state-echo
 * subscribers.
 */
using System;

namespace GraphicControls
{
	public class GraphicButtonStateEventArgs : EventArgs
	{
		private object buttonItem;
		private EventArgs triggerEventArgs;
		private eButtonState buttonState;

		public eButtonState ButtonState
		{
			get{ return buttonState;}
		}


		public object ButtonItem
		{
			get{ return buttonItem;}
		}


		/// <summary>
		/// Returned as object although it is stored as EventArgs, so subscribers must cast it.
		/// </summary>
		public object TriggerEventArgs
		{
			get{ return triggerEventArgs;}
		}


		public GraphicButtonStateEventArgs( object buttonItem, eButtonState buttonState, EventArgs args)
		{
			this.buttonItem = buttonItem;
			this.triggerEventArgs = args;
			this.buttonState = buttonState;
		}
	}
}
