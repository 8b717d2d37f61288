namespace DrameTec.SlideMenu
{
	/// <summary>
	/// A menu item shown in the children box of the parent before it.
	/// </summary>
	public class Child : SlideMenuItem
	{
	}
}
