/*
 * Handler signature for a button's state-change echo with its details.
 */
namespace GraphicControls
{
	public delegate void GraphicButtonStateChangedHandler( object sender, GraphicButtonStateEventArgs e);

}
