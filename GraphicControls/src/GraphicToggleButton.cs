/*
 * Turns the graphic button into a two-state toggle: a release inside the click region flips
 * Active. The Active setter raises Toggled and a toggle echo, then shows the pressed image while
 * active and the normal image otherwise. Mouse handlers defer to the base button only while
 * inactive, so an active button keeps its pressed image. A pressed image is mandatory; the setter
 * and the mouse handlers throw ArgumentException when none is set. EnableEchoButtonPair links two
 * toggles so that state, enabled and toggle changes on one reach the other.
 */
#region Using Directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using g=GraphicControls;

#endregion

namespace GraphicControls
{
	public class GraphicToggleButton : g.GraphicButton
	{
		#region Attributes

		private bool active;
		/// <summary>
		/// When true, deactivation raises Toggled as well as activation; both constructors here set
		/// it to true.
		/// </summary>
		protected bool notifyOnInactive;
		#endregion

		#region Events

		[Category("Action"),
		Description("Occurs when the control is toggled to/from 'Active'")]
		public event EventHandler Toggled;

		[Category("Echo"),
		Description("Notifies subscribers that a GraphicToggleButton toggle state has been changed, typically another GraphicToggleButton")]
		public event EventHandler GraphicButtonToggleEcho;

		#endregion
		#region Instance Properties

		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Active
		{
			get
			{
				return this.active;
			}
			set
			{
				bool oActive = this.active;

				this.active = value;

				// A disabled button stores the new value without raising events or changing the
				// image. Assigning the current value raises nothing.
				if( this.Enabled && this.active != oActive)
				{
					// && binds tighter than ||, so Toggled fires on any activation, and on
					// deactivation only when notifyOnInactive is set. For false to true the order
					// is Toggled, the toggle echo, then the pressed image with a Pressed state
					// echo.
					if( !this.active && this.notifyOnInactive || this.active)
					{
						this.NotifyButtonToggled();
					}

					this.NotifyButtonToggleEcho();
				}

				if( this.Enabled && this.pressedImageSet)
				{
					if( this.active)
					{
						if( this.buttonState != eButtonState.Pressed)
						{
							this.Image = this.pressedImage;
							this.buttonState = eButtonState.Pressed;
							this.NotifyButtonStateEcho( this, eButtonState.Pressed);
							this.Invalidate();
						}
					}
						else
					{
						if( this.buttonState != eButtonState.Normal)
						{
							this.Image = this.normalImage;
							this.buttonState = eButtonState.Normal;

							this.NotifyButtonStateEcho( this, eButtonState.Normal);
							this.Invalidate();
						}
					}
				}

                // Checked last, so by the time this throws, the new value, the events and the
                // image change have already taken effect.
                if (!this.pressedImageSet)
                {
                    throw new ArgumentException("Mandatory image property for GraphicToggleButton can not be null", "PressedImage");
                }
			}
		}

		/// <summary>
		/// Same storage as PressedImage: both read and write pressedImage and set pressedImageSet.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image ActiveImage
		{
			get
			{
				return this.pressedImage;
			}
			set
			{
				if( value == null)
				{
					throw new ArgumentException( "Mandatory image property for GraphicToggleButton can not be null", "ActiveImage");
				}

				this.pressedImageSet = true;
				this.pressedImage = value;
			}
		}
		#endregion

		#region Design Properties
		[Category("Appearance")]
		[Description("Image displayed when the user presses the button or it is toggled 'Active'")]
		public Image PressedImage
		{
			get
			{
				return this.pressedImage;
			}
			set
			{
				if( value == null)
				{
					throw new ArgumentException( "Mandatory image property for GraphicToggleButton can not be null", "PressedImage");
				}

				this.pressedImageSet = true;
				this.pressedImage = value;
			}
		}

		#endregion

		#region Constructors

		public GraphicToggleButton()
		{
			this.active = false;
			this.notifyOnInactive = true;
		}

		#endregion

		#region Methods / Static Methods
        protected void NotifyButtonToggleEcho()
        {
            if( GraphicButtonToggleEcho != null)
            {
                this.GraphicButtonToggleEcho( this, EventArgs.Empty);
            }
        }

        protected void NotifyButtonToggled()
        {
			if( this.Toggled != null)
			{
				this.Toggled( this, EventArgs.Empty);
			}
        }

		#endregion
		#region Event Handling Methods

		#region Handlers - Mouse

		/// <summary>
		/// Empty, so neither the base click-region check nor the Click event runs; OnMouseUp drives
		/// the toggling instead.
		/// </summary>
		protected override void OnClick( System.EventArgs e)
		{
		}

		#endregion

		#region Handlers - Toggle
		/// <summary>
		/// Writes the field, not Active, so copying the sender's state raises no Toggled or echo
		/// events and changes no image.
		/// </summary>
		protected void OnGraphicButtonToggleEchoHandler( object sender, System.EventArgs e)
		{
				GraphicToggleButton tb = (GraphicToggleButton) sender;

				this.active = tb.active;
		}
		#endregion

		#region Handlers - Button
        protected override void OnMouseLeave(object sender, System.EventArgs e)
		{
			if( this.Enabled)
			{
				// An active button keeps its pressed image when the mouse leaves; only an inactive
				// one returns to normal.
				if( this.active)
				{
					if( this.pressedImageSet && this.buttonState != eButtonState.Pressed)
					{
						this.Image = this.pressedImage;
						this.buttonState = eButtonState.Pressed;
						this.NotifyButtonStateEcho( sender, eButtonState.Pressed);
						this.Invalidate();
					}
				}
					else
				{
					if( this.buttonState != eButtonState.Normal)
					{
						this.Image = this.normalImage;
						this.buttonState = eButtonState.Normal;
						this.Cursor = Cursors.Default;
						this.NotifyButtonStateEcho( sender, eButtonState.Normal);
						this.Invalidate();
					}
				}
			}
				else if( this.disabledImageSet)
			{
				if( this.buttonState != eButtonState.Disabled)
				{
					this.Image = this.disabledImage;
					this.buttonState = eButtonState.Disabled;
					this.Invalidate();
				}
			}
				else if( this.buttonState != eButtonState.Normal)
			{
				this.Image = this.normalImage;
				this.buttonState = eButtonState.Normal;
				this.Cursor = Cursors.Default;
				this.NotifyButtonStateEcho( sender, eButtonState.Normal);
				this.Invalidate();
			}

			if( !this.pressedImageSet)
			{
				throw new ArgumentException( "Mandatory image property for GraphicToggleButton can not be null", "PressedImage");
			}

			this.Cursor = Cursors.Default;
		}

		protected override void OnMouseEnter(object sender, System.EventArgs e)
		{
			// Hover effects run only while inactive, so the pressed image of an active button
			// stays.
			if( !this.Active)
			{
				base.OnMouseEnter( sender, e);
			}

			if( !this.pressedImageSet)
			{
				throw new ArgumentException( "Mandatory image property for GraphicToggleButton can not be null", "PressedImage");
			}
		}

		protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( !this.Active)
			{
				base.OnMouseDown( sender, e);
			}

			if( !this.pressedImageSet)
			{
				throw new ArgumentException( "Mandatory image property for GraphicToggleButton can not be null", "PressedImage");
			}
		}

		protected override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The base handler is not called; the Active setter picks the image. e.X and e.Y are
			// client coordinates.
			if( this.Enabled && IsPointInClickRegion( new Point( e.X, e.Y)))
			{
				this.Active = !this.Active;
			}
		}


		#endregion		

		#region Handlers - Enabled

		/// <summary>
		/// Unlike the base version, an enabled button that is active returns to the pressed image
		/// rather than the normal one.
		/// </summary>
		protected override void OnEnabledChanged(object sender, System.EventArgs e)
		{
			if( !this.Enabled && this.disabledImageSet)
			{
				if( this.buttonState != eButtonState.Disabled)
				{
					this.Image = this.disabledImage;
					this.buttonState = eButtonState.Disabled;
					this.Invalidate();
				}
			}
				else if( this.Active)
			{
				if( this.pressedImageSet && this.buttonState != eButtonState.Pressed)
				{
					this.Image = this.pressedImage;
					this.buttonState = eButtonState.Pressed;
					this.Invalidate();
				}
			}
				else if( this.buttonState != eButtonState.Normal)
			{
				this.Image = this.normalImage;
				this.buttonState = eButtonState.Normal;
				this.Invalidate();
			}
		}
		#endregion

		#endregion

		#region Static Methods

		/// <summary>
		/// Each button subscribes to three events of the other, so changes mirror both ways.
		/// Calling this twice subscribes everything twice.
		/// </summary>
		public static void EnableEchoButtonPair( GraphicToggleButton buttonA, GraphicToggleButton buttonB)
		{
            buttonA.GraphicButtonStateEcho += new GraphicButtonStateChangedHandler( buttonB.OnGraphicButtonStateEchoHandler);
            buttonB.GraphicButtonStateEcho += new GraphicButtonStateChangedHandler( buttonA.OnGraphicButtonStateEchoHandler);

            buttonA.EnabledChanged += new EventHandler( buttonB.OnGraphicButtonEnabledChangedEchoHandler);
			buttonB.EnabledChanged += new EventHandler( buttonA.OnGraphicButtonEnabledChangedEchoHandler);

			buttonA.GraphicButtonToggleEcho += new EventHandler( buttonB.OnGraphicButtonToggleEchoHandler);
			buttonB.GraphicButtonToggleEcho += new EventHandler( buttonA.OnGraphicButtonToggleEchoHandler);
		}

        /// <summary>
        /// Removes the six subscriptions made by EnableEchoButtonPair. New delegates with the same
        /// target and method match the ones that were added.
        /// </summary>
        public static void DisableEchoButtonPair( GraphicToggleButton buttonA, GraphicToggleButton buttonB)
        {
            buttonA.GraphicButtonStateEcho -= new GraphicButtonStateChangedHandler( buttonB.OnGraphicButtonStateEchoHandler);
			buttonB.GraphicButtonStateEcho -= new GraphicButtonStateChangedHandler( buttonA.OnGraphicButtonStateEchoHandler);

            buttonA.EnabledChanged -= new EventHandler( buttonB.OnGraphicButtonEnabledChangedEchoHandler);
			buttonB.EnabledChanged -= new EventHandler( buttonA.OnGraphicButtonEnabledChangedEchoHandler);

			buttonA.GraphicButtonToggleEcho -= new EventHandler( buttonB.OnGraphicButtonToggleEchoHandler);
			buttonB.GraphicButtonToggleEcho -= new EventHandler( buttonA.OnGraphicButtonToggleEchoHandler);
        }
		#endregion
	}
}
