/*
 * Shows a placeholder with a hint in the designer instead of the rendered menu, and a different
 * placeholder text when rendering fails.
 */
using System;
using System.Web.UI;
using System.Web.UI.Design;

namespace DrameTec.SlideMenu.Designer
{
	public class SlideMenuDesigner : ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Use HTML view or the MenuItems editor to populate.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}
	}
}
