/*
 * Swaps a button's image, cursor and recorded state as the mouse and the enabled flag change,
 * using the base class's images, their "set" flags and its click region. Each handler checks
 * buttonState first, so the image changes and the control repaints only on a real change.
 * NotifyButtonStateEcho passes states on to subscribers.
 */
#region Using Directives

using System.Drawing;
using System.Windows.Forms;
using g=GraphicControls;

#endregion

namespace GraphicControls
{
	public class GraphicButton : g.GraphicButtonBase
	{


		#region Constructors

		public GraphicButton()
		{
		}

		#endregion

		#region Methods and Event Handling		
		protected override void OnClick( System.EventArgs e)
		{
			// The cursor is read in screen coordinates and mapped to client ones before the region
			// test: with the control at screen (100,50) and the cursor at (130,60), the point
			// tested is (30,10). A click outside an enabled region never reaches base.OnClick.
			if( ClickRegionEnabled && !IsPointInClickRegion( this.PointToClient( Cursor.Position)))
			{
				return;
			}

			base.OnClick( e);
		}

		protected override void OnMouseLeave(object sender, System.EventArgs e)
		{
			if( this.Enabled)
			{
				if( this.buttonState != eButtonState.Normal)
				{
					this.Image = this.normalImage;
					this.buttonState = eButtonState.Normal;
					this.Cursor = Cursors.Default;
					this.Invalidate();
				}

				// Sent even when the state was already Normal, so listeners hear every time the
				// mouse leaves an enabled button.
				NotifyButtonStateEcho( sender, eButtonState.Normal);

				return;
			}

			// this.Enabled = false

			if( this.disabledImageSet)
			{
				// A disabled button with a disabled image takes that image and sends no echo.
				// Without a disabled image, it falls back to Normal below.
				if( this.buttonState != eButtonState.Disabled)
				{
					this.Image = this.disabledImage;
					this.buttonState = eButtonState.Disabled;
					this.Invalidate();

					return;
				}
			}
				else
			{
				if( this.buttonState != eButtonState.Normal)
				{
					this.Image = this.normalImage;
					this.buttonState = eButtonState.Normal;
					this.Cursor = Cursors.Default;
					this.Invalidate();
	       
					NotifyButtonStateEcho( sender, eButtonState.Normal);
				}
			}		
		}

		protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( this.Enabled && this.pressedImageSet)
			{
				// e.X and e.Y are already client coordinates. A press outside the region leaves
				// the state as it is and only resets the cursor.
				if( IsPointInClickRegion( new Point( e.X, e.Y)))
				{
					if( this.buttonState != eButtonState.Pressed)
					{
						this.Image = this.pressedImage;
						this.buttonState = eButtonState.Pressed;
						this.Invalidate();
					}

					NotifyButtonStateEcho( sender, eButtonState.Pressed);
				}
				else
				{
					this.Cursor = Cursors.Default;
				}
			}

			if( !this.Enabled)
			{
				this.Cursor = Cursors.Default;
			}
		}

		protected override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( this.Enabled && this.buttonState != eButtonState.Normal)
			{
				this.Image = this.normalImage;
				this.buttonState = eButtonState.Normal;
				this.Invalidate();
			}

			// Sent on every release, even when the button is disabled or its state did not change.
			NotifyButtonStateEcho( sender, eButtonState.Normal);
		}

		protected override void OnMouseEnter(object sender, System.EventArgs e)
		{
			if( this.Enabled && this.overImageSet)
			{
				if( IsPointInClickRegion( this.PointToClient( Cursor.Position)))
				{
					if( this.buttonState != eButtonState.Over)
					{
						this.Image = this.overImage;
						this.buttonState = eButtonState.Over;
						this.Invalidate();
					}

					this.Cursor = Cursors.Hand;

					NotifyButtonStateEcho( sender, eButtonState.Over);

				}
				else
				{
					this.Cursor = Cursors.Default;
				}
			}

			if( !this.Enabled)
			{
				this.Cursor = Cursors.Default;
			}
		}

		protected override void OnEnabledChanged(object sender, System.EventArgs e)
		{
			// Re-enabling, or disabling without a disabled image, takes the else branch and
			// restores the normal image.
			if( !this.Enabled && this.disabledImageSet)
			{
				if( this.buttonState != eButtonState.Disabled)
				{
					this.Image = this.disabledImage;
					this.buttonState = eButtonState.Disabled;
					this.Invalidate();

					return;
				}
			}
				else
			{
				if( this.buttonState != eButtonState.Normal)
				{
					this.Image = this.normalImage;
					this.buttonState = eButtonState.Normal;
					this.Invalidate();
				}
			}
		}

		#endregion
	}
}
