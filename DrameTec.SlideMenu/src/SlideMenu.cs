/*
 * Renders an ASP.NET server control as a two-level menu: parent rows, each followed by one box
 * holding the child rows that come after it. Items come from declared markup, the Add methods, or
 * an XML file that is read again on every render. Items set up before view state is saved are
 * written into view state as XML by SaveViewState and rebuilt by LoadViewState on postback. Style
 * and image settings live in view state and are passed, in a fixed order, as arguments to a
 * client-side script object. OnPreRender registers two hidden fields that LoadPostData reads on
 * the next postback to restore the selected id and scroll position. Render emits either that
 * scripted menu or, when AllExpanded is set, a static fully expanded list whose CSS classes are
 * written inline.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace DrameTec.SlideMenu
{
	/// <summary>
	/// ParseChildren(true) with PersistChildren(false) makes inner markup map to properties such as
	/// MenuItems rather than to child controls, and INamingContainer gives item ClientIDs a prefix
	/// scoped to this control.
	/// </summary>
	[
	Designer(typeof(DrameTec.SlideMenu.Designer.SlideMenuDesigner)),
	ParseChildren(true),
	PersistChildren(false)
	]
	public class SlideMenu: System.Web.UI.Control, INamingContainer, IPostBackDataHandler
	{
		/// <summary>
		/// Written into the HTML comments around the menu and compared at runtime with the version
		/// property of the loaded script object, which shows an alert when the two differ.
		/// </summary>
		private string version = "3.2.0.0";
		/// <summary>
		/// Created lazily by MenuItems; while it is still null, OnInit and LoadViewState treat the
		/// control as having no items yet.
		/// </summary>
		private SlideMenuItems _menuItems = null;
		/// <summary>
		/// Filled once by GetID and then reused, so hidden-field names and element ids stay fixed
		/// for the rest of the request.
		/// </summary>
		private string _postID = null;


		/// <summary>
		/// The declared ID is used when set, otherwise the generated ClientID. Hidden field names,
		/// element ids and the script variable all depend on this staying the same between render
		/// and postback, so the id first given out is kept, and an id that ParseXml reads at render,
		/// after the hidden fields were registered, does not rename the control.
		/// </summary>
		private string GetID()
		{
			if (_postID == null)
				_postID = (ID == null || ID == string.Empty) ? ClientID : ID;
			return _postID;
		}

		private static string JsEncode(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (char c in s)
			{
				// '<', '>' and '&' are escaped as well, so a value containing </script> cannot end
				// the script block; U+2028 and U+2029 are escaped because JavaScript can treat
				// them as line terminators.
				if (c == '\\' || c == '"' || c == '\'' || c == '<' || c == '>' || c == '&' || c < 0x20 || c == '\u2028' || c == '\u2029')
					sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Returns a JavaScript literal for the last posted scroll value: "null" when nothing is
		/// stored or the text is not a number, otherwise the number in invariant round-trip form,
		/// so "12.5" gives 12.5 and "abc" gives null.
		/// </summary>
		private string GetScrollPosition()
		{
			string s = (string)ViewState["scrollPosition"];
			double d;

			if (s == null || !double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return "null";

			return d.ToString("R", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Raises nothing; a changed selection is only visible through SelectedId.
		/// </summary>
		public void RaisePostDataChangedEvent() { }

		/// <summary>
		/// Called on postback because OnPreRender registered the control with
		/// RegisterRequiresPostBack. It reads the hidden fields h_&lt;id&gt; and
		/// h_&lt;id&gt;scroll, which GetID must name the same way they were named when the previous
		/// page was rendered.
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string postedId, postedScroll;

			postedId = postCollection["h_" + GetID()];
			postedScroll = postCollection["h_" + GetID() + "scroll"];

			// An empty scroll field keeps the previously stored position.
			if (postedScroll.Equals(String.Empty) == false)
			{
				ViewState["scrollPosition"] = postedScroll;
			}

			// An empty id field means nothing was posted, so SelectedId is left unchanged and
			// false is returned.
			if (postedId.Equals(String.Empty) == true)
			{
				return false;
			}

			// "-1" clears the selection, so the next render passes null as the selected id.
			if (postedId.Equals("-1") == true)
			{
				SelectedId = String.Empty;
				return true;
			}

			SelectedId = postedId;
			return true;
		}

		/// <summary>
		/// Edited in the designer through SlideMenuItemsEditor and filled from inner markup because
		/// of ParseChildren(true).
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true), Editor(typeof(DrameTec.SlideMenu.Designer.SlideMenuItemsEditor), typeof(UITypeEditor)), DescriptionAttribute("SlideMenu Parents and Children collection."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), CategoryAttribute("Behavior")]
		public SlideMenuItems MenuItems
		{
			get
			{

				if (this._menuItems == null)
					this._menuItems = new SlideMenuItems();

				return this._menuItems;
			}
		}
	
		/// <summary>
		/// The string style properties all return String.Empty when unset. Render reads ViewState
		/// directly instead, so that it can tell an unset value, written as JavaScript null, from a
		/// value that was set.
		/// </summary>
		[Bindable(true),
		CategoryAttribute("Styles - Parent"), DefaultValue(""), DescriptionAttribute("CSS class name for parent.")]
		public string CSSParent
		{
			get
			{
				string s = (string)ViewState["CSSParent"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["CSSParent"] = value;
			}
		}
	
		[Bindable(true),
		CategoryAttribute("Styles - Parent"), DefaultValue(""), DescriptionAttribute("CSS class name for parent with mouse over.")]
		public string CSSParentOver
		{
			get
			{
				string s = (string)ViewState["CSSParentOver"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["CSSParentOver"] = value;
			}
		}

		[Bindable(true),
		CategoryAttribute("Styles - Parent"), DefaultValue(""), DescriptionAttribute("CSS class name for selected parent.")]
		public string CSSParentSelected
		{
			get
			{
				string s = (string)ViewState["CSSParentSelected"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["CSSParentSelected"] = value;
			}
		}



		[Bindable(true),
		CategoryAttribute("Styles - Child"), DefaultValue(""), DescriptionAttribute("CSS class name for child")]
		public string CSSChild
		{
			get
			{
				string s = (string)ViewState["CSSChild"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["CSSChild"] = value;
			}
		}
	
		[Bindable(true),
		CategoryAttribute("Styles - Child"), DefaultValue(""), DescriptionAttribute("CSS class name for child with mouse over.")]
		public string CSSChildOver
		{
			get
			{
				string s = (string)ViewState["CSSChildOver"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["CSSChildOver"] = value;
			}
		}


		[Bindable(true),
		CategoryAttribute("Styles - Child"), DefaultValue(""), DescriptionAttribute("CSS class name for selected child")]
		public string CSSChildSelected
		{
			get
			{
				string s = (string)ViewState["CSSChildSelected"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["CSSChildSelected"] = value;
			}
		}
	

		[Bindable(true),
		CategoryAttribute("Styles - Other"), DefaultValue(""), DescriptionAttribute("CSS class name for menu.")]
		public string CSSMenu
		{
			get
			{
				string s = (string)ViewState["CSSMenu"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["CSSMenu"] = value;
			}
		}

		[Bindable(true),
		CategoryAttribute("Styles - Other"), DefaultValue(""), DescriptionAttribute("CSS class name for children box.")]
		public string CSSChildrenBox
		{
			get
			{
				string s = (string)ViewState["CSSChildrenBox"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["CSSChildrenBox"] = value;
			}
		}
	

		[Bindable(true),
		CategoryAttribute("Image - Parent"), DefaultValue(""), DescriptionAttribute("Path to an image file for parent.")]
		public string ImageParent
		{
			get
			{
				string s = (string)ViewState["ImageParent"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["ImageParent"] = value;
			}
		}
	

		[Bindable(true),
		CategoryAttribute("Image - Parent"), DefaultValue(""), DescriptionAttribute("Path to an image file for parent with mouse over.")]
		public string ImageParentOver
		{
			get
			{
				string s = (string)ViewState["ImageParentOver"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["ImageParentOver"] = value;
			}
		}
	

		[Bindable(true),
		CategoryAttribute("Image - Parent"), DefaultValue(""), DescriptionAttribute("Path to an image file for selected parent.")]
		public string ImageParentSelected
		{
			get
			{
				string s = (string)ViewState["ImageParentSelected"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["ImageParentSelected"] = value;
			}
		}

		[Bindable(true),
		CategoryAttribute("Image - Child"), DefaultValue(""), DescriptionAttribute("Path to an image file for child.")]
		public string ImageChild
		{
			get
			{
				string s = (string)ViewState["ImageChild"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["ImageChild"] = value;
			}
		}
	

		[Bindable(true),
		CategoryAttribute("Image - Child"), DefaultValue(""), DescriptionAttribute("Path to an image file for child with mouse over.")]
		public string ImageChildOver
		{
			get
			{
				string s = (string)ViewState["ImageChildOver"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["ImageChildOver"] = value;
			}
		}

	
		[Bindable(true),
		CategoryAttribute("Image - Child"), DefaultValue(""), DescriptionAttribute("Path to an image file for selected child.")]
		public string ImageChildSelected
		{
			get
			{
				string s = (string)ViewState["ImageChildSelected"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["ImageChildSelected"] = value;
			}
		}


		[Bindable(true),
		CategoryAttribute("Styles - Other"), DefaultValue(""), DescriptionAttribute("CSS class name for parent image.")]
		public string CSSImageParent
		{
			get
			{
				string s = (string)ViewState["CSSImageParent"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["CSSImageParent"] = value;
			}
		}


		[Bindable(true),
		CategoryAttribute("Styles - Other"), DefaultValue(""), DescriptionAttribute("CSS class name for child image.")]
		public string CSSImageChild
		{
			get
			{
				string s = (string)ViewState["CSSImageChild"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["CSSImageChild"] = value;
			}
		}


		[Bindable(true),
		CategoryAttribute("Styles - Other"), DefaultValue(""), DescriptionAttribute("Path to CSS file with menu classes.")]
		public string CSSPath
		{
			get
			{
				string s = (string)ViewState["CSSPath"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["CSSPath"] = value;
			}
		}

		[Bindable(true),
		CategoryAttribute("Styles - Other"), DefaultValue(""), DescriptionAttribute("Path to folder with menu style.")]
		public string StyleFolder
		{
			get
			{
				string s = (string)ViewState["StyleFolder"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["StyleFolder"] = value;
			}
		}

		/// <summary>
		/// Sent as the speed argument of the script constructor; the default is 10, and a negative
		/// value is stored as 10, so setting -5 gives 10.
		/// </summary>
		[Bindable(true),
		CategoryAttribute("Behavior"), DefaultValue(""), DescriptionAttribute("Expand/collapse speed.")]
		public int Speed
		{
			get
			{
				object o = ViewState["Speed"];

				if ( o != null )
					return (int)o;

				return 10;
			}
			set
			{
				if ( value < 0 )
					ViewState["Speed"] = 10;
				else
					ViewState["Speed"] = value;
			}
		}


		/// <summary>
		/// Changed by LoadPostData on postback, and by the XML file only while it is still empty.
		/// Render JS-encodes it for the script. RenderWithAllExpanded compares it with each child's
		/// ClientID and with the item that MenuItems.GetItemById returns for it.
		/// </summary>
		[Bindable(true),
		CategoryAttribute("Menu settings"), DefaultValue(""), DescriptionAttribute("Parent or child ID, which to select on load.")]
		public string SelectedId
		{
			get
			{
				string s = (string)ViewState["SelectedId"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["SelectedId"] = value;
			}
		}


		[Bindable(true),
		CategoryAttribute("Behavior"), DefaultValue(""), DescriptionAttribute("Specify to leave opened parent expanded when another parent is selected.")]
		public bool KeepExpanded
		{
			get
			{
				if (ViewState["KeepExpanded"] == null)
					return false;
				else
					return (bool)ViewState["KeepExpanded"];
			}
			set
			{
				ViewState["KeepExpanded"] = value;
			}
		}

		[Bindable(true),
		CategoryAttribute("Menu settings"), DefaultValue(""), DescriptionAttribute("Path to SlideMenu javascript file.")]
		public string ScriptPath
		{
			// The first read stores the default in view state, so from then on the value is
			// persisted as if it had been set.
			get
			{
				string s = (string)ViewState["ScriptPath"];
		
				if (s == null)
				{
					ViewState["ScriptPath"] = "/slidemenu/smscript";
					return "/slidemenu/smscript";
				}

				return s;
			}
			set
			{
				ViewState["ScriptPath"] = value;
			}
		}

		[Bindable(true),
		CategoryAttribute("Menu settings"), DefaultValue(""), DescriptionAttribute("Path to XML file.")]
		public string XmlPath
		{
			get
			{
				string s = (string)ViewState["XmlPath"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["XmlPath"] = value;
			}
		}

		/// <summary>
		/// Passed to the script constructor as the minHeight argument; 0 when unset.
		/// </summary>
		[Bindable(true),
		CategoryAttribute("Menu settings"), DefaultValue(""), DescriptionAttribute("Minimum height for every children box.")]
		public int MinimumChildrenHeight
		{
			get
			{
				if (ViewState["MinimumChildrenHeight"] != null)
					return (int)ViewState["MinimumChildrenHeight"];

				return 0;
			}
			set
			{
				ViewState["MinimumChildrenHeight"] = value;
			}
		}

		/// <summary>
		/// Defaults to 100; when Render sees a value of 0 or less it emits an extra dv call after
		/// aa.
		/// </summary>
		[Bindable(true),
		CategoryAttribute("Menu settings"), DefaultValue(""), DescriptionAttribute("Height for every children box.")]
		public int Height
		{
			get
			{
				if (ViewState["Height"] != null)
					return (int)ViewState["Height"];

				return 100;
			}
			set
			{
				ViewState["Height"] = value;
			}
		}


		[Bindable(true),
		CategoryAttribute("Menu settings"), DefaultValue(""), DescriptionAttribute("Name of target frame for URLs.")]
		public string UrlTarget
		{
			get
			{
				string s = (string)ViewState["UrlTarget"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["UrlTarget"] = value;
			}
		}


		[Bindable(true),
		CategoryAttribute("Menu settings"), DefaultValue(""), DescriptionAttribute("Long description for all menu images.")]
		public string ImageLongDescription
		{
			get
			{
				string s = (string)ViewState["ImageLongDescription"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["ImageLongDescription"] = value;
			}
		}


		[Bindable(true),
		CategoryAttribute("Menu settings"), DefaultValue(""), DescriptionAttribute("Customize text for ScriptPath error.")]
		public string ScriptPathErrorText
		{
			get
			{
				string s = (string)ViewState["ScriptPathErrorText"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["ScriptPathErrorText"] = value;
			}
		}


		[Bindable(true),
		CategoryAttribute("Menu settings"), DescriptionAttribute("When true, menu renders with all items expanded and can not be closed.")]
		public bool AllExpanded
		{
			get
			{
				if (ViewState["AllExpanded"] == null)
					return false;
				else
					return (bool)ViewState["AllExpanded"];
			}
			set
			{
				ViewState["AllExpanded"] = value;
			}
		}


		[Bindable(true),
		CategoryAttribute("Menu settings"), DescriptionAttribute("Automatically assign query string with ID to every URL.")]
		public bool AutoQueryString
		{
			// Unlike the other flags, this one defaults to true, so unless it is turned off every
			// item URL gets an sm=<item id> query parameter.
			get
			{
				if (ViewState["AutoQueryString"] == null)
					return true;
				else
					return (bool)ViewState["AutoQueryString"];
			}
			set
			{
				ViewState["AutoQueryString"] = value;
			}
		}


		[Bindable(true),
		CategoryAttribute("Menu settings"), DescriptionAttribute("Automatically post back when child is selected.")]
		public bool AutoPostBack
		{
			// Applies only to child rows: when true, every child gets a postback call in its
			// onclick even if no server click handler is attached. Parent rows are not affected.
			get
			{
				if (ViewState["AutoPostBack"] == null)
					return false;
				else
					return (bool)ViewState["AutoPostBack"];
			}
			set
			{
				ViewState["AutoPostBack"] = value;
			}
		}


		/// <summary>
		/// Places a new parent according to SlideMenuItems.InsertItemAt(atId). A null onClientClick
		/// is stored as empty so that Render's comparisons with string.Empty skip the onclick
		/// attribute.
		/// </summary>
		public void AddParentAt(string id, string atId, string innerHtml, string url, string onClientClick, string urlTitle, string urlTarget)
		{
			if (id == null || id == string.Empty)
				throw new Exception("obout Slide Menu AddParentAt: ID is not set.");

			Parent p = new Parent();

			p.ID = id;
			p.InnerHtml = innerHtml;
			p.Url = url;
			p.OnClientClick = (onClientClick == null) ? string.Empty : onClientClick;
			p.UrlTitle = urlTitle;
			p.UrlTarget = urlTarget;

			this.MenuItems.InsertItemAt(atId, p);
		}

		public void AddParentAt(string id, string atId, string innerHtml, string url, string onClientClick, string urlTitle)
		{
			this.AddParentAt(id, atId, innerHtml, url, onClientClick, urlTitle, null);
		}

		/// <summary>
		/// Appends the parent at the end. Render groups items by order, so children added after it
		/// land in this parent's box.
		/// </summary>
		public void AddParent(string id, string innerHtml, string url, string onClientClick, string urlTitle, string urlTarget)
		{
			if (id == null || id == string.Empty)
				throw new Exception("obout SlideMenu AddParent: ID is not set.");

			Parent p = new Parent();

			p.ID = id;
			p.InnerHtml = innerHtml;
			p.Url = url;
			p.OnClientClick = (onClientClick == null) ? string.Empty : onClientClick;
			p.UrlTitle = urlTitle;
			p.UrlTarget = urlTarget;

			this.MenuItems.Add(p);
		}

		public void AddParent(string id, string innerHtml, string url, string onClientClick, string urlTitle)
		{
			this.AddParent(id, innerHtml, url, onClientClick, urlTitle, null);
		}

		public void AddParent(string id, string innerHtml, string url, string onClientClick)
		{
			this.AddParent(id, innerHtml, url, onClientClick, null, null);
		}

		public void AddParent(string id, string innerHtml, string url)
		{
			this.AddParent(id, innerHtml, url, null, null, null);
		}

		public void AddParent(string id, string innerHtml)
		{
			this.AddParent(id, innerHtml, null, null, null, null);
		}

		/// <summary>
		/// Same rules as AddParentAt, but builds a Child; its box at render is decided by the
		/// nearest parent before it in the final order.
		/// </summary>
		public void AddChildAt(string id, string atId, string innerHtml, string url, string onClientClick, string urlTitle, string urlTarget)
		{
			if (id == null || id == string.Empty)
				throw new Exception("obout SlideMenu AddChild: ID is not set.");

			Child c = new Child();

			c.ID = id;
			c.InnerHtml = innerHtml;
			c.Url = url;
			c.OnClientClick = (onClientClick == null) ? string.Empty : onClientClick;
			c.UrlTitle = urlTitle;
			c.UrlTarget = urlTarget;

			this.MenuItems.InsertItemAt(atId, c);
		}

		public void AddChildAt(string id, string atId, string innerHtml, string url, string onClientClick, string urlTitle)
		{
			this.AddChildAt(id, atId, innerHtml, url, onClientClick, urlTitle, null);
		}

		public void AddChild(string id, string innerHtml, string url, string onClientClick, string urlTitle, string urlTarget)
		{
			if (id == null || id == string.Empty)
				throw new Exception("obout SlideMenu AddChild: ID is not set.");

			Child c = new Child();

			c.ID = id;
			c.InnerHtml = innerHtml;
			c.Url = url;
			c.OnClientClick = (onClientClick == null) ? string.Empty : onClientClick;
			c.UrlTitle = urlTitle;
			c.UrlTarget = urlTarget;

			this.MenuItems.Add(c);
		}

		public void AddChild(string id, string innerHtml, string url, string onClientClick, string urlTitle)
		{
			this.AddChild(id, innerHtml, url, onClientClick, urlTitle, null);
		}

		public void AddChild(string id, string innerHtml, string url, string onClientClick)
		{
			AddChild(id, innerHtml, url, onClientClick, null, null);
		}

		public void AddChild(string id, string innerHtml, string url)
		{
			this.AddChild(id, innerHtml, url, null, null, null);
		}

		public void AddChild(string id, string innerHtml)
		{
			this.AddChild(id, innerHtml, null, null, null, null);
		}

		/// <summary>
		/// Removes the serialized copy as well as the live items; SaveViewState then writes an
		/// empty slidemenu element for the next postback.
		/// </summary>
		public void Clear()
		{
			this.ViewState["MenuItems"] = null;
			this.MenuItems.Clear();
		}

		/// <summary>
		/// Reads XmlPath, mapped through Page.MapPath, as a forward-only stream. It finds the first
		/// element named slidemenu in any letter case, applies that element's attributes to this
		/// control's properties, then adds the following parent and child elements to MenuItems in
		/// document order. Render calls this on every render, after view state has been saved, so
		/// items and values read here are not persisted and are read again next time.
		/// </summary>
		private void ParseXml()
		{
			bool innerHtmlSet = false;
			XmlTextReader xr = null;

			try
			{
				xr = new XmlTextReader(this.Page.MapPath(XmlPath));
				// With no resolver, DTDs and external entities are not fetched while reading.
				xr.XmlResolver = null;
				// Skipping whitespace means the loops below land only on elements, text and end
				// tags.
				xr.WhitespaceHandling = WhitespaceHandling.None;

				while (xr.Read())
				{
					if (xr.NodeType == XmlNodeType.Element && xr.Name.ToLower() == "slidemenu")
						break;
				}

				// Reaching EOF means no slidemenu element exists, which is an error rather than an
				// empty menu.
				if (xr.EOF)
				{
					xr.Close();
					throw new Exception("obout SlideMenu XML error: Could not find <SlideMenu> node");
				}

				// Visits each attribute of the slidemenu element; names are compared in lower case
				// and unknown names are ignored.
				while (xr.MoveToNextAttribute())
				{
					switch (xr.Name.ToLower())
					{
						case "id":
							// Renaming the control at render would also rename its items' postbacks.
							if (_postID == null)
								this.ID = xr.Value;
							break;
						case "selectedid":
							// The file gives the first selection; one posted back stays.
							if (this.SelectedId == String.Empty)
								this.SelectedId = xr.Value;
							break;
						case "speed":
							// XmlConvert.ToInt32 throws FormatException on non-numeric text, which
							// stops the render.
							this.Speed = XmlConvert.ToInt32(xr.Value);
							break;
						case "keepexpanded":
							// XmlConvert.ToBoolean accepts only "true", "false", "1" and "0", and
							// throws on anything else.
							this.KeepExpanded = XmlConvert.ToBoolean(xr.Value);
							break;
						case "scriptpath":
							this.ScriptPath = xr.Value;
							break;
						case "cssparent":
							this.CSSParent = xr.Value;
							break;
						case "cssparentover":
							this.CSSParentOver = xr.Value;
							break;
						case "cssparentselected":
							this.CSSParentSelected = xr.Value;
							break;
						case "csschild":
							this.CSSChild = xr.Value;
							break;
						case "csschildover":
							this.CSSChildOver = xr.Value;
							break;
						case "csschildselected":
							this.CSSChildSelected = xr.Value;
							break;
						case "cssmenu":
							this.CSSMenu = xr.Value;
							break;
						case "csschildrenbox":
							this.CSSChildrenBox = xr.Value;
							break;
						case "imageparent":
							this.ImageParent = xr.Value;
							break;
						case "imageparentover":
							this.ImageParentOver = xr.Value;
							break;
						case "imageparentselected":
							this.ImageParentSelected = xr.Value;
							break;
						case "imagechild":
							this.ImageChild = xr.Value;
							break;
						case "imagechildover":
							this.ImageChildOver = xr.Value;
							break;
						case "imagechildselected":
							this.ImageChildSelected = xr.Value;
							break;
						case "cssimageparent":
							this.CSSImageParent = xr.Value;
							break;
						case "cssimagechild":
							this.CSSImageChild = xr.Value;
							break;
						case "minimumchildrenheight":
							// int.Parse uses the current culture, unlike the XmlConvert calls used
							// for speed.
							this.MinimumChildrenHeight = int.Parse(xr.Value);
							break;
						case "height":
							this.Height = int.Parse(xr.Value);
							break;
						case "urltarget":
							this.UrlTarget = xr.Value;
							break;
						case "csspath":
							this.CSSPath = xr.Value;
							break;
						case "autoquerystring":
							this.AutoQueryString = XmlConvert.ToBoolean(xr.Value);
							break;
						case "stylefolder":
							this.StyleFolder = xr.Value;
							break;
						case "imagelongdescription":
							this.ImageLongDescription = xr.Value;
							break;
					}
				}

				// Moves to the first element after the slidemenu start tag; if there is none, the
				// menu gets no items from the file.
				while (xr.Read())
				{
					if (xr.NodeType == XmlNodeType.Element)
						break;
				}

				if (xr.EOF)
				{
					xr.Close();
					return;
				}

				string node = xr.Name.ToLower();

				// Reading stops at the first element whose name is neither parent nor child;
				// anything after it is ignored.
				while (node == "parent" || node == "child")
				{
					SlideMenuItem item;

					if (node == "parent")
						item = new Parent();
					else
						item = new Child();

					// Unknown item attributes are ignored, and each item's attributes are read
					// before its content.
					while (xr.MoveToNextAttribute())
					{
						switch (xr.Name.ToLower())
						{
							case "url":
								item.Url = xr.Value;
								break;
							case "id":
								item.ID = xr.Value;
								break;
							case "innerhtml":
								item.InnerHtml = xr.Value;
								innerHtmlSet = true;
								break;
							case "onclientclick":
								item.OnClientClick = xr.Value;
								break;
							case "urltarget":
								item.UrlTarget = xr.Value;
								break;
							case "urltitle":
								item.UrlTitle = xr.Value;
								break;
						}
					}

					// Returns from the last attribute to the element node, so the reads below act
					// on the element itself.
					xr.MoveToElement();

					// An innerhtml attribute takes priority: Read only steps past the start tag
					// and the element's content is skipped by the search below. Otherwise
					// ReadInnerXml keeps the markup between the tags, so <child
					// id="a"><b>Home</b></child> gives InnerHtml "<b>Home</b>" and leaves the
					// reader after the end tag.
					if (innerHtmlSet)
						xr.Read();
					else
						item.InnerHtml = xr.ReadInnerXml();

					// Reset for each item so that one item's innerhtml attribute does not affect
					// the next.
					innerHtmlSet = false;

					MenuItems.Add(item);

					// ReadInnerXml can leave the reader already on the next element; the search
					// runs only when it did not.
					if (xr.NodeType != XmlNodeType.Element)
					{
						while (xr.Read())
						{
							if (xr.NodeType == XmlNodeType.Element)
								break;
						}
					}

					// At EOF the name is empty, which ends the loop.
					node = xr.Name.ToLower();
				}
			}
			finally
			{
				if (xr != null)
					xr.Close();
			}
		}

		/// <summary>
		/// Adding the items as child controls gives those without an ID a ClientID, and lets
		/// Page.GetPostBackClientEvent target each item.
		/// </summary>
		protected override void CreateChildControls()
		{
			foreach (SlideMenuItem item in MenuItems)
				Controls.Add(item);

			base.CreateChildControls();
		}

		protected override void OnInit(EventArgs e)
		{
			//if there is anything in the collection then we need to create child controls
			if (this._menuItems != null)
				this.EnsureChildControls();

			base.OnInit(e);
		}

		/// <summary>
		/// Rebuilds the items from the XML that SaveViewState stored, but only if some was saved
		/// and no collection exists yet, for example from declared markup. Every element needs all
		/// five attributes, which SaveViewState always writes.
		/// </summary>
		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);

			if (ViewState["MenuItems"] == null)
			{
				return;
			}

			// A collection that already exists keeps its items and the saved copy is ignored.
			if (this._menuItems != null)
				return;

			XmlDocument xd = new XmlDocument();
			xd.XmlResolver = null;
			xd.LoadXml((string)ViewState["MenuItems"]);
			XmlNodeList nodes;

			if (xd.DocumentElement.HasChildNodes)
			{
				nodes = xd.DocumentElement.ChildNodes;

				for (int i = 0; i < nodes.Count; i++)
				{
					SlideMenuItem item;
					// Any element not named "parent" becomes a Child, matching the two names
					// SaveViewState writes.
					if (nodes[i].Name == "parent")
						item = new Parent();
					else
						item = new Child();

					item.ID = nodes[i].Attributes.GetNamedItem("id").Value;
					item.Url = nodes[i].Attributes.GetNamedItem("url").Value;
					item.UrlTarget = nodes[i].Attributes.GetNamedItem("urltarget").Value;
					item.OnClientClick = nodes[i].Attributes.GetNamedItem("onclientclick").Value;
					item.UrlTitle = nodes[i].Attributes.GetNamedItem("urltitle").Value;

					// InnerHtml was stored with InnerText, so reading InnerText returns the same
					// markup; "<b>Home</b>" is saved escaped and comes back unchanged.
					item.InnerHtml = nodes[i].InnerText;

					MenuItems.Add(item);
				}
			}
		}

		/// <summary>
		/// Writes one parent or child element per item, in collection order, under a slidemenu
		/// root, and stores the XML string in ViewState before the base call so it becomes part of
		/// the saved state.
		/// </summary>
		protected override object SaveViewState()
		{
			XmlDocument xd = new XmlDocument();
			XmlNode node;
			XmlElement item;
			
			node = xd.CreateNode(XmlNodeType.Element, "slidemenu", "");
			foreach (SlideMenuItem obj in MenuItems)
			{
				if (obj is Parent)
					item = xd.CreateElement("parent");
				else
					item = xd.CreateElement("child");

				item.SetAttribute("id", obj.ID);
				item.SetAttribute("url", obj.Url);
				item.SetAttribute("urltarget", obj.UrlTarget);
				item.SetAttribute("onclientclick", obj.OnClientClick);
				item.SetAttribute("urltitle", obj.UrlTitle);
				item.InnerText = obj.InnerHtml;

				node.AppendChild(item);
			}

			xd.AppendChild(node);

			base.ViewState["MenuItems"] = xd.OuterXml;

			return base.SaveViewState();
		}

		/// <summary>
		/// Registers two empty hidden fields whose names LoadPostData reads on the next postback;
		/// registering the control as requiring postback makes sure LoadPostData is called even
		/// though no form field is named after the control.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			this.Page.RegisterHiddenField("h_" + GetID(), "");
			this.Page.RegisterHiddenField("h_" + GetID() + "scroll", "");

			this.Page.RegisterRequiresPostBack(this);
		}

		/// <summary>
		/// Emits a hidden wrapper div holding item rows, the script include, a constructor call
		/// with the settings, and an inline function that wires up mouse and click handlers. Each
		/// parent div is followed by a single box div with id "__"+parentId that holds the children
		/// after it; the box is closed at the next parent or at the end. For P1, C1, C2, P2 this
		/// gives &lt;div P1&gt;&lt;/div&gt;&lt;div __P1&gt;&lt;div C1&gt;&lt;/div&gt;&lt;div
		/// C2&gt;&lt;/div&gt;&lt;/div&gt;&lt;div P2&gt;&lt;/div&gt;.
		/// </summary>
		protected override void Render(HtmlTextWriter output)
		{
			if ( this.AllExpanded == true )
			{
				RenderWithAllExpanded(output);
				return;
			}

			string lastParentId = null;
			bool childrenOpen = false;
			string s;

			// The XML is parsed before the settings are read, so values from the file take part in
			// this render.
			if (XmlPath != string.Empty)
				ParseXml();

			string id, selectedId, keepExpanded, cssParent, cssParentOver, cssParentSelected, cssChild, cssChildOver, cssChildSelected, cssMenu, cssChildrenBox;
			string imageParent, imageParentOver, imageParentSelected, imageChild, imageChildOver, imageChildSelected, cssImageParent, cssImageChild, js;
			int height, minHeight;

			s = SelectedId;
			selectedId = s == string.Empty ? "null" : "\"" + JsEncode(s) + "\"";

			// An unset value becomes the literal null, and a set value, even an empty one, becomes
			// a quoted string.
			s = (string)ViewState["CSSParent"];
			cssParent = s == null ? "null" : "\"" + s + "\"";
			s = (string)ViewState["CSSParentOver"];
			cssParentOver = s == null ? "null" : "\"" + s + "\"";
			s = (string)ViewState["CSSParentSelected"];
			cssParentSelected = s == null ? "null" : "\"" + s + "\"";
			s = (string)ViewState["CSSChild"];
			cssChild = s == null ? "null" : "\"" + s + "\"";
			s = (string)ViewState["CSSChildOver"];
			cssChildOver = s == null ? "null" : "\"" + s + "\"";
			s = (string)ViewState["CSSChildSelected"];
			cssChildSelected = s == null ? "null" : "\"" + s + "\"";
			s = (string)ViewState["CSSMenu"];
			cssMenu = s == null ? "null" : "\"" + s + "\"";
			s = (string)ViewState["CSSChildrenBox"];
			cssChildrenBox = s == null ? "null" : "\"" + s + "\"";

			s = (string)ViewState["ImageParent"];
			imageParent = s == null ? "null" : "\"" + s + "\"";
			s = (string)ViewState["ImageParentOver"];
			imageParentOver = s == null ? "null" : "\"" + s + "\"";
			s = (string)ViewState["ImageParentSelected"];
			imageParentSelected = s == null ? "null" : "\"" + s + "\"";
			s = (string)ViewState["ImageChild"];
			imageChild = s == null ? "null" : "\"" + s + "\"";
			s = (string)ViewState["ImageChildOver"];
			imageChildOver = s == null ? "null" : "\"" + s + "\"";
			s = (string)ViewState["ImageChildSelected"];
			imageChildSelected = s == null ? "null" : "\"" + s + "\"";

			s = (string)ViewState["CSSImageParent"];
			cssImageParent = s == null ? "null" : "\"" + s + "\"";
			s = (string)ViewState["CSSImageChild"];
			cssImageChild = s == null ? "null" : "\"" + s + "\"";

			s = ScriptPath;
			// An empty ScriptPath loads SlideMenu.js relative to the page; otherwise the file name
			// is added after a slash.
			js = s == "" ? "SlideMenu.js" : s + "/SlideMenu.js";
			height = Height;
			minHeight = MinimumChildrenHeight;

			if (KeepExpanded)
				keepExpanded = "true";
			else
				keepExpanded = "false";

			// A style folder overrides every class and image setting with fixed class names and
			// fixed image file names under the folder, and points CSSPath at its style.css.
			if (StyleFolder != string.Empty)
			{
				cssParent = "\"SMParent\"";
				cssParentOver = "\"SMParentOver\"";
				cssParentSelected = "\"SMParentSelected\"";
				cssChild = "\"SMChild\"";
				cssChildOver = "\"SMChildOver\"";
				cssChildSelected = "\"SMChildSelected\"";
				cssMenu = "\"SMMenu\"";
				cssChildrenBox = "\"SMChildrenBox\"";
				imageParent = "\"" + StyleFolder + "/parent.gif\"";
				imageParentOver = "\"" + StyleFolder + "/parentover.gif\"";
				imageParentSelected = "\"" + StyleFolder + "/parentselected.gif\"";
				imageChild = "\"" + StyleFolder + "/child.gif\"";
				imageChildOver = "\"" + StyleFolder + "/childover.gif\"";
				imageChildSelected = "\"" + StyleFolder + "/childselected.gif\"";
				cssImageParent = "\"SMImageParent\"";
				cssImageChild = "\"SMImageChild\"";

				CSSPath = StyleFolder + "/style.css";
			}

			// Uses the same cached id as the hidden fields and LoadPostData, so posted values
			// match this render.
			id = this.GetID();

			output.Write("\n\n<!--   drametec SlideMenu version " + version + "  http://www.vendor.example   -->\n\n");

			if (CSSPath != string.Empty)
				output.Write("<link rel=\"stylesheet\" href=\"" + CSSPath + "\" media=\"all\" />");

			output.Write("<div id=\"" + id + "\" style=\"visibility:hidden;\">");

			foreach (SlideMenuItem item in MenuItems)
			{
				string itemId = item.ID;

				// Items without an ID fall back to their ClientID, which depends on
				// CreateChildControls having added them to Controls.
				if (itemId == null || item.ID == string.Empty)
					itemId = item.ClientID;

				if (item is Parent)
				{
					if (childrenOpen)
						output.Write("</div>");

					output.Write("<div id=\"" + itemId + "\"");

					// The onclick attribute is written only when there is client script or at
					// least one server click handler; the client code comes first and the postback
					// call follows in the same attribute.
					if (item.OnClientClick != string.Empty || item._clickHandlerCount > 0)
					{
						output.Write(" onclick=\"");
						if (item.OnClientClick != string.Empty)
							output.Write(item.OnClientClick);
						if (item._clickHandlerCount > 0)
							output.Write(Page.GetPostBackClientEvent(item, itemId));
						output.Write("\"");
					}

					output.Write(">");

					// With AutoQueryString, sm=<item id> is added before the first '#' fragment:
					// "page.aspx?a=1#top" for item p1 becomes "page.aspx?a=1&sm=p1#top", and
					// "page.aspx" becomes "page.aspx?sm=p1".
					if (item.Url != string.Empty)
					{
						string[] urlParts = item.Url.Split('#');
						string hash = urlParts.Length > 1 ? "#" + urlParts[1] : "";

						if (AutoQueryString)
						{
							if (item.Url.IndexOf('?') > -1)
								output.Write("<a href=\"" + urlParts[0] + "&sm=" + itemId + hash + "\"");
							else
								output.Write("<a href=\"" + urlParts[0] + "?sm=" + itemId + hash + "\"");
						}
						else
							output.Write("<a href=\"" + item.Url + "\"");

						// The item's own target wins; the control-wide UrlTarget applies only when
						// the item has none.
						if (item.UrlTarget != string.Empty)
							output.Write(" target=\"" + item.UrlTarget + "\"");
						else if (UrlTarget != string.Empty)
							output.Write(" target=\"" + UrlTarget + "\"");

						if (item.UrlTitle != string.Empty)
							output.Write(" title=\"" + item.UrlTitle + "\"");

						output.Write(">");
					}

					// The image tag is written without src, only when a parent image is
					// configured; its id __i<item id> is how it is addressed.
					if (imageParent != "null")
						output.Write("<img id=\"__i" + itemId + "\" " + ((ImageLongDescription == string.Empty) ? "" : "longdesc=\"" + ImageLongDescription + "\" ") + "/>");

					item.RenderControl(output);

					if (item.Url != string.Empty)
						output.Write("</a>");

					output.Write("</div>");

					// Remembered so that the first child after this parent opens its box.
					lastParentId = itemId;
					childrenOpen = false;
				}
				else
				{
					// Only the first child after a parent opens the box; lastParentId is cleared
					// below, so later children join the same box.
					if (lastParentId != null)
						output.Write("<div id=\"__" + lastParentId + "\">");

					output.Write("<div id=\"" + itemId + "\"");

					if (AutoPostBack || item.OnClientClick != string.Empty || item._clickHandlerCount > 0)
					{
						output.Write(" onclick=\"");
						if (item.OnClientClick != string.Empty)
							output.Write(item.OnClientClick);
						if (AutoPostBack || item._clickHandlerCount > 0)
							output.Write(Page.GetPostBackClientEvent(item, itemId));
						output.Write("\"");
					}

					output.Write(">");

					if (item.Url != string.Empty)
					{
						string[] urlParts = item.Url.Split('#');
						string hash = urlParts.Length > 1 ? "#" + urlParts[1] : "";

						if (AutoQueryString)
						{
							if (item.Url.IndexOf('?') > -1)
								output.Write("<a href=\"" + urlParts[0] + "&sm=" + itemId + hash + "\"");
							else
								output.Write("<a href=\"" + urlParts[0] + "?sm=" + itemId + hash + "\"");
						}
						else
							output.Write("<a href=\"" + item.Url + "\"");

						if (item.UrlTarget != string.Empty)
							output.Write(" target=\"" + item.UrlTarget + "\"");
						else if (UrlTarget != string.Empty)
							output.Write(" target=\"" + UrlTarget + "\"");

						if (item.UrlTitle != string.Empty)
							output.Write(" title=\"" + item.UrlTitle + "\"");

						output.Write(">");
					}

					if (imageChild != "null")
						output.Write("<img id=\"__i" + itemId + "\" " + ((ImageLongDescription == string.Empty) ? "" : "longdesc=\"" + ImageLongDescription + "\" ") + "/>");

					item.RenderControl(output);

					if (item.Url != string.Empty)
						output.Write("</a>");

					output.Write("</div>");

					lastParentId = null;
					childrenOpen = true;
				}
			}

			// Closes the box of the last parent's children when the menu ends with a child.
			if (childrenOpen)
				output.Write("</div>");

			output.Write("</div>");

			output.Write("<script type=\"text/javascript\" src=\"" + js + "\"></script>");
			output.Write("<script type=\"text/javascript\">");
			// The constructor takes 23 arguments in a fixed order that must match SlideMenu.js.
			// The instance is stored in a page-global variable named from a fixed prefix plus the
			// control id, so several menus on one page each get their own variable.
			output.Write("try {var oboutSM" + id + " = new SlideMenu(\"" + id + "\", " + selectedId + ", " + Speed + ", " + keepExpanded + ", " + cssParent + ", " + cssParentOver + ", " + cssParentSelected + ", " + cssChild + ", " + cssChildOver + ", " + cssChildSelected + ", " + cssMenu + ", " + cssChildrenBox + ", " + imageParent + ", " + imageParentOver + ", " + imageParentSelected + ", " + imageChild + ", " + imageChildOver + ", " + imageChildSelected + ", " + cssImageParent + ", " + cssImageChild + ", " + height + ", " + minHeight + ", " + GetScrollPosition() + ");");
			// If the constructor throws, for example because the script file did not load, either
			// the built-in confirm prompt runs or ScriptPathErrorText is inserted verbatim as
			// script, followed by the brace that closes the catch block.
			output.Write("} catch(e) {");
			if (ScriptPathErrorText.Equals(string.Empty) == true)
			{
				output.Write("if (confirm(\"File \\\"" + ScriptPath + "/SlideMenu.js\\\" cannot be found.\\n\\nSelect OK to go to\\nhttp://www.vendor.example/sm3/scriptpath.aspx\\nfor more details.\\n\\n\\nOr contact support at support@vendor.example\")) {");
				output.Write("window.location = \"http://www.vendor.example/sm3/scriptpath.aspx\";}}");
			}
			else
				output.Write(ScriptPathErrorText + "}");

			// f_<id> is called before its declaration, which works because JavaScript hoists
			// function declarations. It walks the menu div's direct children: an id not starting
			// with "__" marks a parent row, and any other id marks a box whose children are child
			// rows.
			output.Write("f_" + id + "();function f_" + id + "() {");
			output.Write("var i, j, o, oc, ob;");
			output.Write("o = document.getElementById(\"" + id + "\");");
			output.Write("for(i = 0; i < o.childNodes.length; i++) {");
			output.Write("oc = o.childNodes[i];");
			output.Write("if(oc.id.substring(0, 2) != \"__\") {");
			output.Write("oc.onmouseover = function() {oboutSM" + id + ".ae(this.id, 1, true);};");
			output.Write("oc.onmouseout = function() {oboutSM" + id + ".ae(this.id, 0, true);};");
			// An existing onclick is handed to hi with the row id, then replaced by a handler that
			// calls af and afterwards runs the function hj returns for that id.
			output.Write("if(oc.onclick) {");
			output.Write("oboutSM" + id + ".hi(oc.onclick, oc.id);");
			output.Write("oc.onclick = function() {oboutSM" + id + ".af(this.id); oboutSM" + id + ".hj(this.id)();};");
			output.Write("}");
			output.Write("else oc.onclick = function() {oboutSM" + id + ".af(this.id);};");
			output.Write("} else ");
			output.Write("for(j = 0; j < oc.childNodes.length; j++) {");
			output.Write("ob = oc.childNodes[j];");
			output.Write("ob.onmouseover = function() {oboutSM" + id + ".ae(this.id, 4, true);};");
			output.Write("ob.onmouseout = function() {oboutSM" + id + ".ae(this.id, 3, true);};");
			// Child rows follow the same pattern with hr in place of af, and use hover codes 4 and
			// 3 instead of 1 and 0.
			output.Write("if(ob.onclick) {");
			output.Write("oboutSM" + id + ".hi(ob.onclick, ob.id);");
			output.Write("ob.onclick = function() {oboutSM" + id + ".hr(this.id); oboutSM" + id + ".hj(this.id)();};");
			output.Write("}");
			output.Write("else ");
			output.Write("ob.onclick = function() {oboutSM" + id + ".hr(this.id);};");
			output.Write("}");
			output.Write("}");
			output.Write("}");
			// Runs after every handler is attached.
			output.Write("oboutSM" + id + ".aa();");

			if (height <= 0)
				output.Write("oboutSM" + id + ".dv(function() {oboutSM" + id + ".ab()}, oboutSM" + id + ");");

			output.Write("if(oboutSM" + id + ".version != \"" + version + "\") {alert(\"DLL and SlideMenu.js versions do not match.\\n\\nDLL version " + version + "\\nSlideMenu.js version \" + oboutSM" + id + ".version);}");

			output.Write("</script>");

			output.Write("\n\n<!--   drametec SlideMenu version " + version + "  http://www.vendor.example   -->\n\n");
		}


		/// <summary>
		/// Writes a static, fully expanded list with no script. Classes and images are written
		/// inline; a child matching SelectedId gets the selected class, and other children get
		/// inline hover handlers. The id is ID when set, otherwise ClientID, without using the
		/// value cached by GetID.
		/// </summary>
		private void RenderWithAllExpanded(HtmlTextWriter o)
		{
			string _lastParentID = null;
			bool _appended = false;

			if(this.XmlPath != String.Empty)
				this.ParseXml();

			// These come straight from ViewState and can be null; concatenating a null string
			// writes nothing, so class="" appears.
			string cssParent = (string)ViewState["CSSParent"],
				cssChild = (string)ViewState["CSSChild"],
				cssChildOver = (string)ViewState["CSSChildOver"],
				cssChildSelected = (string)ViewState["CSSChildSelected"],
				cssMenu = (string)ViewState["CSSMenu"],
				cssChildrenBox = (string)ViewState["CSSChildrenBox"];
			string imageParent = (string)ViewState["ImageParent"];
			string imageChild = (string)ViewState["ImageChild"];
			string cssImageParent = (string)ViewState["CSSImageParent"];
			string cssImageChild = (string)ViewState["CSSImageChild"];
			// Parents always use the selected-parent class and image here, since every parent is
			// shown open.
			if(this.StyleFolder != String.Empty)
			{
				cssParent = "SMParentSelected";
				cssChild = "SMChild";
				cssChildOver = "SMChildOver";
				cssChildSelected = "SMChildSelected";
				cssMenu = "SMMenu";
				cssChildrenBox = "SMChildrenBox";
				imageParent = StyleFolder + "/parentselected.gif";
				imageChild = StyleFolder + "/child.gif";
				cssImageParent = "SMImageParent";
				cssImageChild = "SMImageChild";
				this.CSSPath = this.StyleFolder + "/style.css";
			}

			// Same rule as GetID but read directly: the declared ID, otherwise ClientID.
			string id = (this.ID != null && this.ID != String.Empty) ? this.ID : this.ClientID;

			o.Write("\n\n<!--   drametec SlideMenu version " + version + "  http://www.vendor.example   -->\n\n");

			if(this.CSSPath != String.Empty)
				o.Write("<link rel=\"stylesheet\" href=\"" + this.CSSPath + "\" media=\"screen\" />");

			o.Write("<div id=\"" + id + "\" class=\"" + cssMenu + "\">");

			foreach(SlideMenuItem _item in this.MenuItems)
			{
				string _itemID = _item.ID;

				if(_itemID == null || _item.ID == String.Empty)
					_itemID = _item.ClientID;

				if(_item is Parent)
				{
					if(_appended)
						o.Write("</div>");

					o.Write("<div id=\"" + _itemID + "\" class=\"" + cssParent + "\"");

					if(_item.OnClientClick != string.Empty || _item._clickHandlerCount > 0)
					{
						o.Write(" onclick=\"");
						if(_item.OnClientClick != string.Empty)
							o.Write(_item.OnClientClick);
						if(_item._clickHandlerCount > 0)
							o.Write(Page.GetPostBackClientEvent(_item, _itemID));
						o.Write("\"");
					}

					o.Write(">");

					// As in the collapsible rendering, sm=<id> is added before the first '#' fragment.
					if(_item.Url != String.Empty)
					{ 
						string[] urlParts = _item.Url.Split('#');
						string hash = urlParts.Length > 1 ? "#" + urlParts[1] : "";

						if(this.AutoQueryString)
						{
							if(_item.Url.IndexOf('?') > -1)
								o.Write("<a href=\"" + urlParts[0] + "&sm=" + _itemID + hash + "\"");
							else
								o.Write("<a href=\"" + urlParts[0] + "?sm=" + _itemID + hash + "\"");
						}
						else
							o.Write("<a href=\"" + _item.Url + "\"");

						if(_item.UrlTarget != string.Empty)
							o.Write(" target=\"" + _item.UrlTarget + "\"");
						else if(UrlTarget != string.Empty)
							o.Write(" target=\"" + UrlTarget + "\"");

						o.Write(">");
					}

					// The parent image is written with its src only when the image path is not
					// null or empty.
					if(imageParent != null && imageParent != String.Empty)
						o.Write("<img id=\"__i" + _itemID + "\" src=\"" + imageParent + "\"" + (cssImageParent != string.Empty ? " class=\"" + cssImageParent + "\"" : "") + " />");

					_item.RenderControl(o);

					if(_item.Url != String.Empty)
						o.Write("</a>");

					o.Write("</div>");

					_lastParentID = _itemID;
					_appended = false;
				}
				else
				{
					// As in Render, only the first child after a parent opens the box div.
					if(_lastParentID != null)
						o.Write("<div id=\"__" + _lastParentID + "\" class=\"" + cssChildrenBox + "\">");

					// A child is selected when SelectedId equals its ClientID or names it through
					// GetItemById; selected children get no hover handlers, so they keep the
					// selected class.
					if(this.SelectedId != String.Empty && (this.SelectedId == _item.ClientID || _item.Equals(this.MenuItems.GetItemById(this.SelectedId))))
					{
						o.Write("<div id=\"" + _itemID + "\" class=\"" + cssChildSelected + "\"");
					}
					else
					{
						o.Write("<div id=\"" + _itemID + "\" class=\"" + cssChild + "\"");

						// Hover swaps className between the over class and the plain child class
						// in the browser.
						if(cssChildOver != string.Empty)
							o.Write(" onmouseover=\"this.className='" + cssChildOver + "';\" onmouseout=\"this.className='" + cssChild + "'\"");
					}

					// Click handling follows the same rules as Render, with AutoPostBack adding a
					// postback call to every child.
					if(this.AutoPostBack || _item.OnClientClick != string.Empty || _item._clickHandlerCount > 0)
					{
						o.Write(" onclick=\"");
						if(_item.OnClientClick != string.Empty)
							o.Write(_item.OnClientClick);
						if(this.AutoPostBack || _item._clickHandlerCount > 0)
							o.Write(Page.GetPostBackClientEvent(_item, _itemID));
						o.Write("\"");
					}

					o.Write(">");

					if(_item.Url != String.Empty)
					{ 
						string[] urlParts = _item.Url.Split('#');
						string hash = urlParts.Length > 1 ? "#" + urlParts[1] : "";

						if(this.AutoQueryString)
						{
							if(_item.Url.IndexOf('?') > -1)
								o.Write("<a href=\"" + urlParts[0] + "&sm=" + _itemID + hash + "\"");
							else
								o.Write("<a href=\"" + urlParts[0] + "?sm=" + _itemID + hash + "\"");
						}
						else
							o.Write("<a href=\"" + _item.Url + "\"");

						if(_item.UrlTarget != string.Empty)
							o.Write(" target=\"" + _item.UrlTarget + "\"");
						else if(UrlTarget != string.Empty)
							o.Write(" target=\"" + UrlTarget + "\"");

						o.Write(">");
					}

					if(imageChild != null)
						o.Write("<img id=\"__i" + _itemID + "\" src=\"" + imageChild + "\"" + (cssImageChild != string.Empty ? " class=\"" + cssImageChild + "\"" : "") + " />");

					_item.RenderControl(o);

					if(_item.Url != String.Empty)
						o.Write("</a>");

					o.Write("</div>");

					_lastParentID = null;
					_appended = true;
				}
			}

			// Closes the last box when the list ends with a child.
			if(_appended)
				o.Write("</div>");

			o.Write("</div>");

			o.Write("\n\n<!--   drametec SlideMenu version " + version + "  http://www.vendor.example   -->\n\n");
		}
	}
}
