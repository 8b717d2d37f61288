using System;
using System.ComponentModel.Design;

namespace DrameTec.SlideMenu.Designer
{
	/// <summary>
	/// Collection editor for MenuItems; its Add button offers both kinds of item.
	/// </summary>
	public class SlideMenuItemsEditor : CollectionEditor
	{
		public SlideMenuItemsEditor(Type type) : base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(Parent), typeof(Child) };
		}
	}
}
