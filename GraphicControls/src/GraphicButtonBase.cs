/*
 * An abstract WinForms button that swaps its shown Image among a normal, over, pressed and
 * disabled image as mouse and enabled events arrive, with subclasses supplying the handlers. The
 * constructor wires mouse, enabled and paint events to those handlers and to its own OnPaint and
 * OnMouseMove. OnMouseMove routes each move to enter, leave or down, using an optional click
 * region built by the SetClickRegion overloads. EnableEchoButtonPair links two buttons so that a
 * reported state or an Enabled change on one is copied to the other.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace GraphicControls
{
	public abstract class GraphicButtonBase : Button
	{ 
		/// <summary>
		/// pathData and graphics hold values only while clickRegionEnabled is true, and
		/// IsPointInClickRegion uses them together.
		/// </summary>
		protected GraphicsPath pathData;
		protected Graphics graphics; 
		protected bool clickRegionEnabled;  

		/// <summary>
		/// Each flag is true exactly when its matching image is non-null; EchoButtonState and
		/// Dispose test the flags rather than the images.
		/// </summary>
		protected bool overImageSet;
		protected bool disabledImageSet;
		protected bool pressedImageSet;
		/// <summary>
		/// The state whose image is currently shown; it starts as Normal.
		/// </summary>
		protected eButtonState buttonState;
		protected Image overImage;
		protected Image disabledImage;
		protected Image pressedImage;
		protected Image normalImage;

		[Description("Notifies subscribers that a state change in the button has occurred, typically another GraphicControls button")]
		[Category("Echo")]
        public event GraphicButtonStateChangedHandler GraphicButtonStateEcho;

		protected abstract void OnMouseLeave(object sender, EventArgs e);
		protected abstract void OnMouseEnter(object sender, EventArgs e);
		protected abstract void OnMouseDown(object sender, MouseEventArgs e);
		protected abstract void OnMouseUp(object sender, MouseEventArgs e);
		protected abstract void OnEnabledChanged(object sender, EventArgs e);

		public GraphicButtonBase() : base()
		{
			this.FlatStyle = FlatStyle.Flat;
            this.clickRegionEnabled = false;

			// Select which event to call when the mouse or enabled state changes
			this.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
			this.EnabledChanged += new EventHandler(this.OnEnabledChanged);
			this.Paint += new PaintEventHandler(this.OnPaint);

			buttonState = eButtonState.Normal;

			// This style is used to avoid refreshing background every time mouse move over one button
			this.SetStyle(ControlStyles.UserPaint, true); 
		}

		/// <summary>
		/// Copies a state reported by a paired button without raising any event, and does nothing
		/// while disabled or for a Disabled request. A Pressed or Over request with no matching
		/// image falls through to Normal. For example, Pressed requested, no pressed image, current
		/// state Over: newButtonState becomes Normal, the Over block is skipped and normalImage is
		/// shown. Invalidate runs only when the state really changes.
		/// </summary>
		public virtual void EchoButtonState(eButtonState newButtonState)
		{
			if (this.Enabled)
			{
				if (eButtonState.Pressed == newButtonState)
				{
					if (pressedImageSet)
					{
						if (buttonState != eButtonState.Pressed)
						{
							this.Image      = pressedImage;
							buttonState     = eButtonState.Pressed;
							this.Invalidate();
						}
					}
					else
					{
						newButtonState = eButtonState.Normal;
					}
				}
				if (eButtonState.Over == newButtonState)
				{
					if (overImageSet)
					{
						if (buttonState != eButtonState.Over)
						{
							this.Image      = overImage;
							buttonState     = eButtonState.Over;
							this.Invalidate();
						}
					}
					else
					{
						newButtonState = eButtonState.Normal;
					}
				}
				if ((eButtonState.Normal  == newButtonState) &&
					(eButtonState.Normal != buttonState))
				{
					this.Image      = normalImage;
					buttonState     = eButtonState.Normal;
					this.Invalidate();
				}
			}		
		}

		/// <summary>
		/// Raises GraphicButtonStateEcho with this button as sender, and the given sender and state
		/// inside the event args; with no subscribers it does nothing.
		/// </summary>
		protected void NotifyButtonStateEcho(object sender, eButtonState buttonStateEcho)
		{
			if (null != GraphicButtonStateEcho)
            {
                GraphicButtonStateEcho(this, new GraphicButtonStateEventArgs(sender, buttonStateEcho, EventArgs.Empty));
            }
		}
   
		/// <summary>
		/// Each call replaces the path and Graphics, disposing the previous pair first when a
		/// region already exists.
		/// </summary>
		private void CreateClickRegion()
		{
			// A region set before is released first; its path and Graphics are replaced below.
			if (clickRegionEnabled) DestroyClickRegion();
			this.pathData = new System.Drawing.Drawing2D.GraphicsPath();
			this.pathData.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
			// Reading Handle creates the window handle if needed; the Graphics gives IsVisible the
			// context for hit-testing.
			this.graphics = System.Drawing.Graphics.FromHwnd(this.Handle);
		}
	
		private void DestroyClickRegion()
		{
			this.pathData.Dispose();
			this.graphics.Dispose();
		}

		protected bool IsPointInClickRegion(Point point)
		{
			// With no region set every point counts as inside, so the whole button reacts to the
			// mouse.
			return (! clickRegionEnabled) || (pathData.IsVisible(point, graphics));
		}

		public void SetClickRegion(Point center, int radius)
		{
			this.SetClickRegion(center.X, center.Y, radius);
		}
		/// <summary>
		/// Here x and y are the rectangle's top-left corner, not a center.
		/// </summary>
		public void SetClickRegion(int x, int y, int width, int height)
		{
			this.SetClickRegion(new Rectangle(x, y, width, height));
		}
		/// <summary>
		/// The circle is added through its bounding square: center (20,20) and radius 10 give an
		/// ellipse at (10,10) sized 20x20.
		/// </summary>
		public void SetClickRegion(int x, int y, int radius)
		{
			CreateClickRegion();
			pathData.AddEllipse(x - radius, y - radius, radius * 2, radius * 2);
			pathData.CloseFigure();
			// Setting the flag after the path is built lets the next SetClickRegion call dispose
			// this region first.
			clickRegionEnabled = true;
		}
		public void SetClickRegion(Rectangle rectangle)
		{
			CreateClickRegion();
			pathData.AddRectangle(rectangle);
			pathData.CloseFigure();
			clickRegionEnabled = true;
		}
		public void SetClickRegion(Point[] points)
		{
			CreateClickRegion();
			// AddPolygon joins the last point back to the first.
			pathData.AddPolygon(points);
			pathData.CloseFigure();
			clickRegionEnabled = true;
		}

		[Browsable(false)]
		public eButtonState ButtonState
		{
			get
			{
				return(buttonState);
			}
        }

		[Category("Appearance")]
		[DefaultValue(null)]
		[Description("Image displayed when the user places the mouse over the button")]
		public Image OverImage
		{
			get
			{
				return(this.overImage);
			}
			// A null value only clears the flag; the image already on screen is left as it is.
			set
			{
				if (null != value)
				{
					this.overImage      = value;
					this.overImageSet   = true;
					if (buttonState == eButtonState.Over)
					{
						this.Image = overImage;
					}
				}
				else
				{
					this.overImage      = null;
					this.overImageSet   = false;
				}
			}
		}

		[Category("Appearance")]
		[DefaultValue(null)]
		[Description("Image displayed when the button is disabled")]
		public Image DisabledImage
		{
			get
			{
				return(this.disabledImage);
			}
			set
			{
				if (null != value)
				{
					this.disabledImage      = value;
					this.disabledImageSet   = true;
					if (buttonState == eButtonState.Disabled)
					{
						this.Image = disabledImage;
					}
				}
				else
				{
					this.disabledImage      = null;
					this.disabledImageSet   = false;
				}
			}
		}

		[Category("Appearance")]
		[DefaultValue(null)]
		[Description("Image displayed when the user presses the button")]
		public Image PressedImage
		{
			get
			{
				return(this.pressedImage);
			}
			set
			{
				if (null != value)
				{
					this.pressedImage      = value;
					this.pressedImageSet   = true;
					if (buttonState == eButtonState.Pressed)
					{
						this.Image = pressedImage;
					}
				}
				else
				{
					this.pressedImage      = null;
					this.pressedImageSet   = false;
				}
			}
		}

		/// <summary>
		/// Image and the other hidden members below pass straight to the base class, but are kept
		/// out of the designer and not serialized, since the button sets Image itself.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Image Image
		{
			set
			{
				base.Image = value;
			}
			get
			{
				return(base.Image);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new FlatStyle FlatStyle
		{
			get
			{
				return(base.FlatStyle);
			}
			set
			{
				base.FlatStyle = value;
			}
		}
                                                                          
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ImageList ImageList
		{
			get
			{
				return(base.ImageList);
			}
			set
			{
				base.ImageList = value;
			}
		}
                                                                          
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int ImageIndex
		{
			get
			{
				return(base.ImageIndex);
			}
			set
			{
				base.ImageIndex = value;
			}
		}
                                                                          
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Image BackgroundImage
		{
			get
			{
				return(base.BackgroundImage);
			}
			set
			{
				base.BackgroundImage = value;
			}
		}

		[Category("Appearance")]
		[Description("Image displayed when the button is enabled or other images are not set")]
		public Image NormalImage
		{
			get
			{
				return(normalImage);
			}
			// NormalImage is mandatory: null throws ArgumentException. A new image shows at once
			// only while the state is Normal.
			set
			{
				if (null == value)
				{
					throw new ArgumentException("Mandatory image property 'NormalImage' for GraphicButton can not be null");
				}
				else
				{		
					normalImage = value;
					if (eButtonState.Normal == buttonState)
					{
						this.Image = normalImage;
					}	
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ClickRegionEnabled
		{
			get
			{
				return(clickRegionEnabled);
			}
			// Only false may be set; true throws. False disposes any region, so later hit tests
			// accept every point.
			set
			{
				if (true == value)
				{
					throw new InvalidOperationException("ClickRegionEnabled can only be set to true by calling setClickRegion");
				}
				else
				{
					if (clickRegionEnabled)
					{
						DestroyClickRegion();
					}
					clickRegionEnabled = false;
				}
			}
		}

		/// <summary>
		/// Outside design mode, Image is stretched over the whole button; the text then goes in a
		/// rectangle inset 4 pixels on each side, so a 100x30 button gives (4,4,92,22).
		/// </summary>
		protected virtual void OnPaint(Object sender, PaintEventArgs e)
		{
			// If not design mode, draw image to get responsive background image feature
			if (!DesignMode)
			{
				e.Graphics.DrawImage(this.Image, 0, 0, this.Size.Width, this.Size.Height);
			}

			// Code to handle button text displaying according to TextAlign property value
			Rectangle allRectangle = new Rectangle(4, 4, this.Size.Width - 8, this.Size.Height - 8);
			if (null != this.Text)
			{
				StringFormat stringFormat = new StringFormat();
				stringFormat.Alignment = StringAlignment.Center;
				stringFormat.LineAlignment = StringAlignment.Center;
				// Only the three middle alignments change the horizontal placement; every other
				// value stays centered, and the text is always centered vertically.
				switch(this.TextAlign)
				{
					case ContentAlignment.MiddleLeft:
					{
						stringFormat.Alignment = StringAlignment.Near;
						break;
					}
					case ContentAlignment.MiddleRight:
					{
						stringFormat.Alignment = StringAlignment.Far;
						break;
					}
					case ContentAlignment.MiddleCenter:
					{
						stringFormat.Alignment = StringAlignment.Center;
						break;
					}			
					default:
					{
						break;
					}
				}

				// The brush is disposed when the using statement ends; the StringFormat is
				// disposed by hand just after.
				using (SolidBrush brush = new SolidBrush(ForeColor))
					e.Graphics.DrawString(this.Text, this.Font, brush, allRectangle, stringFormat); 
				stringFormat.Dispose();
			}	
		}

		/// <summary>
		/// While enabled, a move with no button held becomes enter or leave depending on the click
		/// region. A move with any button held calls OnMouseDown again, so pressed handling runs on
		/// every such move.
		/// </summary>
		protected virtual void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (Enabled)
			{

				if (MouseButtons.None == e.Button)
				{
					if (IsPointInClickRegion(new Point(e.X, e.Y)))
					{
						OnMouseEnter(sender, e);
					}
					else
					{
						OnMouseLeave(sender, e);
					}
				}
				else
				{
					OnMouseDown(sender, e);
				}
			}
		}

		protected void OnGraphicButtonStateEchoHandler(object sender, GraphicButtonStateEventArgs e)
		{
			GraphicButtonBase buttonItem = (GraphicButtonBase)e.ButtonItem;
			
			// The state reported by the paired button is applied here through EchoButtonState.
			EchoButtonState(e.ButtonState);
		}

		/// <summary>
		/// The sender is the paired button whose Enabled changed. Copying only on a difference ends
		/// the back-and-forth once both buttons match.
		/// </summary>
		protected void OnGraphicButtonEnabledChangedEchoHandler(object sender, EventArgs e)
		{
			GraphicButtonBase buttonItem = (GraphicButtonBase)sender;
			if (Enabled != buttonItem.Enabled)
			{
				Enabled = buttonItem.Enabled;
			}		
		}

		/// <summary>
		/// Every image assigned to this button is disposed with it, so an image shared with other
		/// controls becomes unusable after this runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (null != normalImage)
				{
					normalImage.Dispose();
				}

				if (pressedImageSet)
				{
					pressedImage.Dispose();
				}

				if (disabledImageSet)
				{
					disabledImage.Dispose();
				}

				if (overImageSet)
				{
					overImage.Dispose();
				}

				if (clickRegionEnabled)
				{
					DestroyClickRegion();
				}
			}
			base.Dispose( disposing );
		}
			
		/// <summary>
		/// Each button subscribes to the other's echo and EnabledChanged events; calling this twice
		/// for the same pair subscribes twice.
		/// </summary>
		public static void EnableEchoButtonPair(GraphicButtonBase buttonA, GraphicButtonBase buttonB)
		{
 			buttonA.GraphicButtonStateEcho += new GraphicButtonStateChangedHandler(buttonB.OnGraphicButtonStateEchoHandler);
			buttonB.GraphicButtonStateEcho += new GraphicButtonStateChangedHandler(buttonA.OnGraphicButtonStateEchoHandler);

			buttonA.EnabledChanged += new System.EventHandler(buttonB.OnGraphicButtonEnabledChangedEchoHandler);
			buttonB.EnabledChanged += new System.EventHandler(buttonA.OnGraphicButtonEnabledChangedEchoHandler);
		}

		/// <summary>
		/// Removal matches by target and method, so these new delegates detach the ones
		/// EnableEchoButtonPair added.
		/// </summary>
		public static void DisableEchoButtonPair(GraphicButtonBase buttonA, GraphicButtonBase buttonB)
		{
 			buttonA.GraphicButtonStateEcho -= new GraphicButtonStateChangedHandler(buttonB.OnGraphicButtonStateEchoHandler);
			buttonB.GraphicButtonStateEcho -= new GraphicButtonStateChangedHandler(buttonA.OnGraphicButtonStateEchoHandler);

			buttonA.EnabledChanged -= new System.EventHandler(buttonB.OnGraphicButtonEnabledChangedEchoHandler);
			buttonB.EnabledChanged -= new System.EventHandler(buttonA.OnGraphicButtonEnabledChangedEchoHandler);
		}
		
	}
}
