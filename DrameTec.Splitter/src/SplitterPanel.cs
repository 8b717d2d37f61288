/*
 * Holds the markup written inside a LeftPanel or RightPanel tag; ParseChildren(false) makes that
 * content child controls, which Render outputs unchanged.
 */
using System.Web.UI;
using System.ComponentModel;

namespace DrameTec.Splitter
{
    [
	ToolboxItem(false),
    PersistChildren(true),
    ParseChildren(false)
    ]
	public class SplitterPanel : Control, INamingContainer
	{
		// Overrides:
		protected override void Render( HtmlTextWriter writer )
		{
			base.Render(writer);
        }
	}
}
