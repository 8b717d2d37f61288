/*
 * Checks the Splitter control by rendering it to a string and by passing a form collection with
 * four scroll fields to LoadPostData. The render test compares the script constructor call and the
 * three-cell table layout. It renders again after setting width, a style folder and
 * HideBeforeLoad, and checks the stylesheet, width, hidden visibility and panel CSS classes. The
 * post data test puts the splitter inside a container and checks how the fields reach the script.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Web.UI;
using DrameTec.Splitter;
using Xunit;

public class SplitterTests
{
	private static string Render(Control c)
	{
		StringWriter sw = new StringWriter();
		c.RenderControl(new HtmlTextWriter(sw));
		return sw.ToString();
	}

	private static NameValueCollection Fields(string lx, string ly, string rx, string ry)
	{
		NameValueCollection post = new NameValueCollection();
		// Names are h_ plus the ID "s" plus lx, ly, rx or ry.
		post["h_slx"] = lx;
		post["h_sly"] = ly;
		post["h_srx"] = rx;
		post["h_sry"] = ry;
		return post;
	}

	[Fact]
	public void RenderBuildsTheScriptObjectAndThePanels()
	{
		Splitter s = new Splitter();
		s.ID = "s";
		s.WidthLeftMin = 150;
		s.WidthLeftMax = 400;
		s.WidthLeftDefault = 10;
		s.FooterHeight = -5;
		s.RightPanelUrl = "r.aspx";
		s.SynchronizedScrolling = true;
		s.CSSDivider = "D";
		s.LeftPanel.Controls.Add(new LiteralControl("left"));
		string html = Render(s);
		Assert.Contains("<script type=\"text/javascript\" src=\"/splitter/splitterscript/oboutSplitter.js\"></script>", html);
		// The test expects 200 where WidthLeftDefault was set to 10, and 0 where FooterHeight was
		// set to -5.
		Assert.Contains("var s = new obout_Splitter(\"s\",150,400,200,2,0,null,\"r.aspx\",null,0,0,0,0,true);s.ac(function() {s.aa()}, s);", html);
		Assert.Contains("<table id=\"s\" border=\"0\" style=\"width:100%;\" cellspacing=\"0\" cellpadding=\"0\"><tr><td id=\"__sL\" align=\"left\" valign=\"top\"><div id=\"__sLD\" style=\"overflow:auto;\">left</div></td>"
			+ "<td id=\"__sMid\" onmousedown=\"s.af(event)\" class=\"D\" style=\"cursor:e-resize; font-size:1px;\">&nbsp;</td>"
			+ "<td align=\"left\" valign=\"top\" id=\"__sR\"><div id=\"__sRD\" style=\"overflow:auto;\"></div></td></tr></table>"
			+ "<div id=\"__sM\" style=\"position:absolute; display:none; cursor:e-resize; z-index:9999;\"></div>", html);

		s.Width = 600;
		s.StyleFolder = "/st";
		s.HideBeforeLoad = "Both";
		html = Render(s);
		Assert.Contains("<link rel=\"stylesheet\" href=\"/st/style.css\" media=\"screen\" />", html);
		Assert.Contains(",null,\"r.aspx\",600,0,0,0,0,true);", html);
		Assert.Contains("style=\"width:100%;visibility:hidden;\"", html);
		Assert.Contains("<div id=\"__sLD\" class=\"SplitterLeftPanel\" style=\"overflow:auto;\">", html);
		Assert.Contains("<div id=\"__sM\" class=\"SplitterResizeBar\" style=", html);
	}

	[Fact]
	public void LoadPostDataReadsTheFourScrollFieldsAndKeepsEmptyOnes()
	{
		// Inside a naming container the fields still carry the ID that the script is given.
		SplitterPanel container = new SplitterPanel();
		container.ID = "outer";
		Splitter s = new Splitter();
		s.ID = "s";
		container.Controls.Add(s);
		// This returns false even with all four fields given, and the values appear in the script
		// in order.
		Assert.False(s.LoadPostData("s", Fields("1", "2", "3", "4")));
		Assert.Contains(",null,1,2,3,4,false);", Render(s));
		// Empty fields keep their earlier values, so only ly changes, to 7.
		s.LoadPostData("s", Fields("", "7", "", ""));
		Assert.Contains(",null,1,7,3,4,false);", Render(s));
		// A non-numeric value throws instead of being skipped.
		Assert.Throws<FormatException>(() => s.LoadPostData("s", Fields("x", "", "", "")));
	}
}
