/*
 * Shows a fixed placeholder message on the design surface instead of rendering the control, and a
 * different placeholder when rendering fails.
 */
using System;
using System.Web.UI;
using System.Web.UI.Design;

namespace DrameTec.Splitter.Design
{
	public class SplitterDesigner : ControlDesigner
	{
		public override string GetDesignTimeHtml() 
		{
			return CreatePlaceHolderDesignTimeHtml("Use HTML view to populate."); 
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control."); 
		}
	}
}
