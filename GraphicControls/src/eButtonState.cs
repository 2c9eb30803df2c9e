/*
 * Visual states of a button, each matched by one of its images.
 */
namespace GraphicControls
{
	public enum eButtonState
	{
		Normal,      
		Disabled,    
		Over,       
		Pressed,     
	}
}
