/*
 * Gives toggle buttons radio-style exclusion: each button listens to the Toggled events of the
 * buttons registered with it. When another of them becomes active while this one is active, this
 * one turns itself off.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using g=GraphicControls;

#endregion

namespace GraphicControls
{
	public class GraphicMultiButtonPanelButton : g.GraphicToggleButton
	{
		#region Constructors

		public GraphicMultiButtonPanelButton() : base()
		{
			this.notifyOnInactive = true;
		}

		#endregion

		#region Methods / Static

		protected void OnPanelButtonToggledHandler(object sender, System.EventArgs e)
		{
			GraphicToggleButton tb = (GraphicToggleButton) sender;

			// Deactivating raises Toggled again because notifyOnInactive is true. The other
			// buttons then see tb.Active false and do nothing, so the chain stops.
			if( !object.ReferenceEquals( this, tb) && tb.Active && this.Active)
			{
				this.Active = false;
			}
		}

		public void AddPanelButton( GraphicMultiButtonPanelButton button)
		{
			if( !object.ReferenceEquals( this, button))
			{
				// Registration is one-way, so each member of a group must add all the others.
				// Adding the same button twice subscribes twice, and a null button throws
				// NullReferenceException.
				button.Toggled += new EventHandler( this.OnPanelButtonToggledHandler);
			}
		}

		public void AddPanelButtons( GraphicMultiButtonPanelButton [] buttons)
		{
			foreach( GraphicMultiButtonPanelButton pb in buttons)
			{
				this.AddPanelButton( pb);
			}
		}

		public void RemovePanelButton( GraphicMultiButtonPanelButton button)
		{
			if( !object.ReferenceEquals( this, button))
			{
				button.Toggled -= new EventHandler( this.OnPanelButtonToggledHandler);
			}
		}

		public void RemovePanelButtons( GraphicMultiButtonPanelButton [] buttons)
		{
			foreach( GraphicMultiButtonPanelButton pb in buttons)
			{
				this.RemovePanelButton( pb);
			}
		}
		#endregion

	}
}
