namespace DrameTec.SlideMenu
{
	/// <summary>
	/// A menu item whose click slides open the box of the children that follow it.
	/// </summary>
	public class Parent : SlideMenuItem
	{
	}
}
