/*
 * Exercises SlideMenu by rendering it to a string and checking the HTML and script it emits. Each
 * test builds a menu with ID "m" inside a fresh Page and adds items through the Add methods. It
 * then compares either the sequence of div ids pulled out by a regex or exact fragments of markup.
 * The tests cover item order, link building, postback wiring, post data loading, script arguments,
 * script path errors and the script-free all-expanded layout.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.UI;
using DrameTec.SlideMenu;
using Xunit;

public class SlideMenuTests
{
	private static SlideMenu Menu()
	{
		SlideMenu m = new SlideMenu();
		m.ID = "m";
		new Page().Controls.Add(m);
		return m;
	}

	private static string Render(Control c)
	{
		StringWriter sw = new StringWriter();
		c.RenderControl(new HtmlTextWriter(sw));
		return sw.ToString();
	}

	private static string Ids(string html)
	{
		string ids = String.Empty;
		// Takes the id of each div whose first attribute is id, so an img such as __ic is not
		// counted.
		foreach (Match match in Regex.Matches(html, "<div id=\"(\\w+)\""))
			ids += match.Groups[1].Value + " ";
		return ids.Trim();
	}

	[Fact]
	public void ItemsAddedFromCodeRenderInOrderAndClearEmptiesTheMenu()
	{
		SlideMenu m = Menu();
		m.AddParent("p1", "P1");
		m.AddChild("c1", "C1", "c1.aspx");
		m.AddChild("c2", "C2", "", "go(2)");
		m.AddChild("c3", "C3", "c3.aspx", null, "T3");
		m.AddParent("p2", "P2", "p2.aspx", null, "T2", "_top");
		m.AddChild("c4", "C4", "", null, null, "_self");
		m.AddParent("p3", "P3", "p3.aspx");
		m.AddParent("p4", "P4", "", "go(4)");
		m.AddParent("p5", "P5", "", null, "T5");
		m.AddParentAt("p0", "p1", "P0", null, null, null);
		m.AddChildAt("c0", "p1", "C0", "c0.aspx", null, null, "f");
		m.AddChildAt("c5", "nowhere", "C5", null, null, null);
		m.AddParentAt("p6", "nowhere", "P6", null, null, null, null);

		string html = Render(m);
		// AddParentAt puts p0 in place of p1, and c0 is then inserted before p1, landing after p0.
		// Unknown IDs append c5 and p6 at the end. Each parent followed by children gets a __ box
		// div, so p3, p4 and p6 have none.
		Assert.Equal("m p0 __p0 c0 p1 __p1 c1 c2 c3 p2 __p2 c4 p3 p4 p5 __p5 c5 p6", Ids(html));
		// The URL gains ?sm= plus the item's ID, and the item's own target is written.
		Assert.Contains("<div id=\"c0\"><a href=\"c0.aspx?sm=c0\" target=\"f\">C0</a></div>", html);
		// With an empty URL there is no link, and the client script goes on the div itself.
		Assert.Contains("<div id=\"c2\" onclick=\"go(2)\">C2</div>", html);
		Assert.Contains("<div id=\"c3\"><a href=\"c3.aspx?sm=c3\" title=\"T3\">C3</a></div>", html);
		Assert.Contains("<div id=\"p2\"><a href=\"p2.aspx?sm=p2\" target=\"_top\" title=\"T2\">P2</a></div>", html);
		Assert.Contains("<div id=\"p4\" onclick=\"go(4)\">P4</div>", html);

		m.Clear();
		Assert.Contains("<div id=\"m\" style=\"visibility:hidden;\"></div>", Render(m));
		// xUnit's Assert.Throws demands exactly Exception, not a subclass, for an empty or null
		// ID.
		Assert.Throws<Exception>(() => m.AddParent("", "no ID"));
		Assert.Throws<Exception>(() => m.AddChildAt(null, "p1", "no ID", null, null, null));
	}

	[Fact]
	public void ItemLinksFollowAutoQueryStringAndTheTargets()
	{
		SlideMenu m = Menu();
		m.UrlTarget = "main";
		m.ImageChild = "c.gif";
		m.ImageLongDescription = "menu.txt";
		m.AddParent("p", "P", "a.aspx?x=1#top#more", null, null, "own");
		m.AddChild("c", "C", "b.aspx#end");
		string html = Render(m);
		// Because the URL already has ?, sm joins with &. It goes before the first #, and the text
		// after a second # is dropped. The item's own target wins over the menu's.
		Assert.Contains("<a href=\"a.aspx?x=1&sm=p#top\" target=\"own\">", html);
		// A child without its own target takes the menu's UrlTarget.
		Assert.Contains("<div id=\"c\"><a href=\"b.aspx?sm=c#end\" target=\"main\"><img id=\"__ic\" longdesc=\"menu.txt\" />C</a></div>", html);

		m.AutoQueryString = false;
		// With AutoQueryString off, the URL is written unchanged, fragment included.
		Assert.Contains("<a href=\"b.aspx#end\" target=\"main\">", Render(m));
	}

	[Fact]
	public void ClickHandlersAndAutoPostBackWriteThePostBackCall()
	{
		SlideMenu m = Menu();
		m.AddParent("p", "P", "", "go()");
		m.AddChild("c", "C");
		Assert.Contains("<div id=\"p\" onclick=\"go()\">", Render(m));
		Assert.Contains("<div id=\"c\">", Render(m));

		bool clicked = false;
		// Records whether the sender is the first item, p.
		EventHandler handler = delegate(object sender, EventArgs e) { clicked = sender == m.MenuItems[0]; };
		m.MenuItems[0].Click += handler;
		m.AutoPostBack = true;
		string html = Render(m);
		// The postback call, with the item ID as both arguments, is appended straight after the
		// client script with no separator.
		Assert.Contains("<div id=\"p\" onclick=\"go()__doPostBack('p','p')\">", html);
		Assert.Contains("<div id=\"c\" onclick=\"__doPostBack('c','c')\">", html);
		((IPostBackEventHandler)m.MenuItems[0]).RaisePostBackEvent("p");
		Assert.True(clicked);

		m.MenuItems[0].Click -= handler;
		// With the handler removed, p's onclick is expected to hold only its own script again,
		// though AutoPostBack is still set.
		Assert.Contains("<div id=\"p\" onclick=\"go()\">", Render(m));
	}

	[Fact]
	public void LoadPostDataReadsTheSelectionAndTheScrollOffset()
	{
		SlideMenu m = Menu();
		NameValueCollection post = new NameValueCollection();
		post["h_m"] = "c1";
		post["h_mscroll"] = "12.5";
		// Fields are named h_ plus the ID, and the same with scroll. A non-empty selection returns
		// true.
		Assert.True(m.LoadPostData("m", post));
		Assert.Equal("c1", m.SelectedId);
		Assert.Contains("new SlideMenu(\"m\", \"c1\", 10, false,", Render(m));

		post["h_m"] = "";
		post["h_mscroll"] = "";
		// Empty fields return false and keep SelectedId. The earlier 12.5 scroll still reaches the
		// script.
		Assert.False(m.LoadPostData("m", post));
		Assert.Equal("c1", m.SelectedId);
		Assert.Contains(", 100, 0, 12.5);", Render(m));

		// -1 clears the selection, which the script then receives as null. The comma form "12,5"
		// is expected to give a null last argument.
		post["h_m"] = "-1";
		post["h_mscroll"] = "12,5";
		Assert.True(m.LoadPostData("m", post));
		Assert.Equal(String.Empty, m.SelectedId);
		Assert.Contains("new SlideMenu(\"m\", null, 10, false,", Render(m));
		Assert.Contains(", 100, 0, null);", Render(m));
	}

	[Fact]
	public void StyleFolderHeightAndSpeedReachTheScript()
	{
		SlideMenu m = Menu();
		m.StyleFolder = "/st";
		m.Height = 0;
		m.MinimumChildrenHeight = 40;
		m.Speed = -3;
		m.KeepExpanded = true;
		m.SelectedId = "a\"b";
		string html = Render(m);
		Assert.Contains("<link rel=\"stylesheet\" href=\"/st/style.css\" media=\"all\" />", html);
		// The expected third argument stays 10 despite Speed -3, while Height 0 and
		// MinimumChildrenHeight 40 appear as set. The class names are defaults, and the images sit
		// under StyleFolder.
		Assert.Contains("new SlideMenu(\"m\", \"a\\u0022b\", 10, true, \"SMParent\", \"SMParentOver\", \"SMParentSelected\", \"SMChild\", \"SMChildOver\", \"SMChildSelected\", \"SMMenu\", \"SMChildrenBox\", \"/st/parent.gif\", \"/st/parentover.gif\", \"/st/parentselected.gif\", \"/st/child.gif\", \"/st/childover.gif\", \"/st/childselected.gif\", \"SMImageParent\", \"SMImageChild\", 0, 40, null);", html);
		Assert.Contains("oboutSMm.dv(function() {oboutSMm.ab()}, oboutSMm);", html);
	}

	[Fact]
	public void ScriptPathNamesTheScriptAndItsErrorText()
	{
		SlideMenu m = Menu();
		Assert.Contains("<script type=\"text/javascript\" src=\"/slidemenu/smscript/SlideMenu.js\"></script>", Render(m));
		m.ScriptPath = "/js";
		Assert.Contains("<script type=\"text/javascript\" src=\"/js/SlideMenu.js\"></script>", Render(m));
		// The missing-script message names the configured file.
		Assert.Contains("if (confirm(\"File \\\"/js/SlideMenu.js\\\" cannot be found.", Render(m));
		m.ScriptPathErrorText = "alert('no menu');";
		// ScriptPathErrorText replaces the catch body.
		Assert.Contains("} catch(e) {alert('no menu');}", Render(m));
	}

	[Fact]
	public void AllExpandedRendersEveryBoxOpenWithoutScript()
	{
		SlideMenu m = Menu();
		m.AllExpanded = true;
		m.CSSParent = "P";
		m.CSSChild = "C";
		m.CSSChildOver = "CO";
		m.CSSChildSelected = "CS";
		m.CSSChildrenBox = "B";
		m.ImageChild = "c.gif";
		m.CSSImageChild = "I";
		m.SelectedId = "c2";
		m.AddParent("p", "Fruit", "f.aspx#x");
		m.AddChild("c1", "Apple");
		m.AddChild("c2", "Pear");
		string html = Render(m);
		Assert.DoesNotContain("<script", html);
		Assert.Contains("<div id=\"p\" class=\"P\"><a href=\"f.aspx?sm=p#x\">Fruit</a></div>", html);
		// The selected child gets its selected class and no hover handlers. Other children swap
		// classes on mouse over and out.
		Assert.Contains("<div id=\"__p\" class=\"B\"><div id=\"c1\" class=\"C\" onmouseover=\"this.className='CO';\" onmouseout=\"this.className='C'\"><img id=\"__ic1\" src=\"c.gif\" class=\"I\" />Apple</div>"
			+ "<div id=\"c2\" class=\"CS\"><img id=\"__ic2\" src=\"c.gif\" class=\"I\" />Pear</div></div></div>", html);
	}
}
