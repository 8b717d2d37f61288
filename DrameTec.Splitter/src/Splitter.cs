/*
 * Renders a two-panel layout as a table with a left cell, a divider cell and a right cell,
 * preceded by a script block that builds a client-side splitter object from the control's
 * settings. Settings live in ViewState behind the properties, and the two panels are created
 * lazily and added as child controls in OnInit. Panel positions make a round trip: OnPreRender
 * writes the four position fields into hidden inputs named after the control id, the client script
 * can update them, and on postback LoadPostData reads them back before Render passes them to the
 * script constructor.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel;
using System.ComponentModel.Design;


namespace DrameTec.Splitter
{
    /// <summary>
    /// ParseChildren(true) makes the parser map the inner LeftPanel and RightPanel tags onto the
    /// properties of those names rather than treating them as child controls, and the toolbox
    /// markup inserts both tags empty.
    /// </summary>
    [
    ToolboxData("<{0}:Splitter runat=server>\n<LeftPanel>\n\n</LeftPanel>\n<RightPanel>\n\n</RightPanel></{0}:Splitter>"),
    ParseChildren(true),
    PersistChildren(false),
	Designer("DrameTec.Splitter.Design.SplitterDesigner")
    ]
	public class Splitter : Control, INamingContainer, IPostBackDataHandler
    {
        /// <summary>
        /// The four position values exchanged with the client script. They are not kept in
        /// ViewState, so they survive a postback only through the hidden fields read in
        /// LoadPostData; on a first request they stay 0.
        /// </summary>
        private int _RX = 0;
        private int _RY = 0;
        private int _LX = 0;
        private int _LY = 0;

        /// <summary>
        /// Created on first access by the LeftPanel and RightPanel getters, so both the page parser
        /// and OnInit work on the same instance.
        /// </summary>
        private SplitterPanel _LeftPanel = null;
        private SplitterPanel _RightPanel = null;

        /// <summary>
        /// Written into the HTML comment markers and compared in the browser with the script's own
        /// version property, which shows an alert on mismatch.
        /// </summary>
        private string _version = "1.1.2.0";

        public Splitter() {}

        /// <summary>
        /// The id that Render gives the script: ID when set, else ClientID. The hidden fields are
        /// named after it, so the script can write them.
        /// </summary>
        private string GetID()
        {
            if (this.ID != null && !this.ID.Equals(string.Empty)) return this.ID;
            return this.ClientID;
        }

        /// <summary>
        /// Never triggered, because LoadPostData always returns false and the page raises change
        /// events only for handlers that return true.
        /// </summary>
        public void RaisePostDataChangedEvent() { }
        /// <summary>
        /// Reads the four hidden fields by the same names OnPreRender registers, ignoring
        /// postDataKey. An empty field leaves its position at its current value; a non-empty one
        /// goes through int.Parse, e.g. a posted h_Splitter1lx of "180" sets _LX to 180.
        /// </summary>
        public bool LoadPostData( string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            string _hLX = postCollection["h_" + GetID() + "lx"];
            string _hLY = postCollection["h_" + GetID() + "ly"];
            string _hRX = postCollection["h_" + GetID() + "rx"];
            string _hRY = postCollection["h_" + GetID() + "ry"];

            if (!_hLX.Equals(String.Empty)) _LX = int.Parse(_hLX);
            if (!_hLY.Equals(String.Empty))  _LY = int.Parse(_hLY);
            if (!_hRX.Equals(String.Empty))  _RX = int.Parse(_hRX);
            if (!_hRY.Equals(String.Empty)) _RY = int.Parse(_hRY);
            return false;
        }

        /// Properties:
        [
        Browsable(false),
        PersistenceMode(PersistenceMode.InnerProperty)
        ]
        public SplitterPanel LeftPanel
        {
            // Read-only: with InnerProperty persistence the parser fills this existing instance
            // instead of assigning a new one.
            get
            {
                if (_LeftPanel == null) 
                {
                    _LeftPanel = new SplitterPanel();
                }
                return _LeftPanel;
            }
        }
        
        [
        Browsable(false),
        PersistenceMode(PersistenceMode.InnerProperty)
        ]
        public SplitterPanel RightPanel
        {
            // Same lazy creation as LeftPanel, so repeated reads return one instance.
            get
            {
                if (_RightPanel == null) 
                {
                    _RightPanel = new SplitterPanel();
                }
                return _RightPanel;
            }
        }
		
	    [
	    DefaultValue(-1),
        Category("Splitter settings"),
        Description("Width of the whole splitter."),
	    Bindable(true)
	    ]
        public int Width
        {
            // Returns -1 when unset; Render sends null to the script for any negative width and
            // the number itself otherwise.
            get
            {
                object o = ViewState["Width"]; 
                 if(o != null) return((int)o); 
                 return -1;
            }
            set { ViewState["Width"] = value; }
        }
		
	    [
	    DefaultValue(-1),
        Category("Splitter settings"),
        Description("Minimum width of the left panel.  Right panel takes up remaining width."),
	    Bindable(true)
	    ]
        public int WidthLeftMin
        {
            // Unvalidated; -1 when unset, and passed to the script constructor as is.
            get
            {
                object o = ViewState["WidthLeftMin"]; 
                 if(o != null) return((int)o); 
                 return -1;
            }
            set { ViewState["WidthLeftMin"] = value; }
        }
		
	    [
	    DefaultValue(-1),
        Category("Splitter settings"),
        Description("Maximum width of the left panel.  Right panel takes up remaining width."),
	    Bindable(true)
	    ]
        public int WidthLeftMax
        {
            // Unvalidated; -1 when unset, and passed to the script constructor as is.
            get
            {
                object o = ViewState["WidthLeftMax"]; 
                 if(o != null) return((int)o); 
                 return -1;
            }
            set { ViewState["WidthLeftMax"] = value; }
        }

	    [
	    DefaultValue(200),
        Category("Splitter settings"),
        Description("Default width of the left panel."),
	    Bindable(true)
	    ]
        public int WidthLeftDefault
        {
            // Stored values below 15 are ignored in favour of 200: setting 10 reads back as 200,
            // while 15 reads back as 15. The setter stores the raw value, so the check happens on
            // every read.
            get 
            {  
                object o = ViewState["WidthLeftDefault"];
                if(o != null && (int)o >= 15) return((int)o);
                return 200;
            }
            set
            { 
                ViewState["WidthLeftDefault"] = value; 
            }
        }

	    [
	    DefaultValue(0),
        Category("Splitter settings"),
        Description("Height of the footer below splitter."),
	    Bindable(true)
	    ]
        public int FooterHeight
        {
            // Negative stored values read back as 0, so the script never receives a negative
            // footer height.
            get 
            {  
                object o = ViewState["FooterHeight"];
                if(o != null && (int)o >= 0) return((int)o);
                return 0;
            }
            set
            { 
                ViewState["FooterHeight"] = value; 
            }
        }

	    [
	    DefaultValue(2),
        Category("Splitter settings"),
        Description("Number of days to keep splitter position in cookie."),
	    Bindable(true)
	    ]
        public int CookieDays
        {
            // Not range-checked; whatever is stored is written into the script call.
            get 
            {  
                object o = ViewState["CookieDays"];
                 if(o != null) return((int)o); 
                 return 2;
            }
            set
            { 
                ViewState["CookieDays"] = value; 
            }
        }

	    [
	    DefaultValue("/splitter/splitterscript"),
        Category("Splitter settings"),
        Description("Path to Splitter javascript file."),
	    Bindable(true)
	    ]
       
        public string ScriptPath
        {
            // The first read of an unset value also stores the default in ViewState. Render
            // appends a slash and the script file name, so a value ending in a slash yields a
            // double slash in the URL.
            get 
            {
                String s = (String)ViewState["ScriptPath"];
                if (s == null) {
                    ViewState["ScriptPath"] = "/splitter/splitterscript";
                    return "/splitter/splitterscript"; 
                }
                return s;
            }
            set
            { 
                ViewState["ScriptPath"] = value; 
            }
        }
        
	    [
	    DefaultValue(""),
        Category("Splitter appearance"),
        Description("CSS class name for left panel."),
	    Bindable(true)
	    ]
        public string CSSLeftPanel
        {
            // An empty value means Render writes no class attribute for the left panel.
            get 
            {  
                string _cssLeftPanel = (String)ViewState["CSSLeftPanel"];
                 if(_cssLeftPanel != null) return(_cssLeftPanel); 
                 return String.Empty;
            }
            set
            { 
                ViewState["CSSLeftPanel"] = value; 
            }
        }

	    [
	    DefaultValue(""),
        Category("Splitter appearance"),
        Description("CSS class name for right panel."),
	    Bindable(true)
	    ]
        public string CSSRightPanel
        {
            get 
            {  
                // An empty value means Render writes no class attribute for the right panel.
                String _cssRightPanel = (String)ViewState["CSSRightPanel"];
                 if(_cssRightPanel != null) return(_cssRightPanel); 
                 return String.Empty;
            }
            set
            { 
                ViewState["CSSRightPanel"] = value; 
            }
        }

	    [
	    DefaultValue(""),
        Category("Splitter appearance"),
        Description("CSS class name for divider."),
	    Bindable(true)
	    ]
        public string CSSDivider
        {
            get 
            {  
                String _cssDivider = (String)ViewState["CSSDivider"];
                if (_cssDivider != null) return (_cssDivider);
                return String.Empty;
            }
            set
            { 
                ViewState["CSSDivider"] = value; 
            }
        }

	    [
	    DefaultValue(""),
        Category("Splitter appearance"),
        Description("CSS class name for resize bar."),
	    Bindable(true)
	    ]
        public string CSSResizeBar
        {
            get 
            {  
                String _cssResizeBar = (String)ViewState["CSSResizeBar"];
                if (_cssResizeBar != null) return (_cssResizeBar);
                return String.Empty;
            }
            set
            { 
                ViewState["CSSResizeBar"] = value; 
            }
        }

	    [
	    DefaultValue(""),
        Category("Splitter appearance"),
        Description("Full path to CSS file."),
	    Bindable(true)
	    ]
        public string CSSPath
        {
            get 
            {  
                // Ignored when StyleFolder is set, because Render then overwrites it with the
                // folder's stylesheet path.
                String _cssPath = (String)ViewState["CSSPath"];
                if (_cssPath != null) return (_cssPath);
                return String.Empty;
            }
            set
            { 
                ViewState["CSSPath"] = value; 
            }
        }

	    [
	    DefaultValue(""),
        Category("Splitter appearance"),
        Description("Path to folder with splitter style."),
	    Bindable(true)
	    ]
        public string StyleFolder
        {
            get
            {
                // When non-empty, Render replaces all four CSS class values with fixed class names
                // and points CSSPath at style.css inside this folder.
                string _stylefolder = (String)ViewState["StyleFolder"];
                if (_stylefolder != null) return (_stylefolder);
                return "";
            }
            set
            {
                ViewState["StyleFolder"] = value;
            }
        }


	    [
	    DefaultValue(""),
        Category("Splitter settings"),
        Description("Page to load into left panel on page load."),
        Bindable(true),
        Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))
	    ]
        public string LeftPanelUrl
        {
            get 
            {  
                // An empty value is sent to the script as null; any other value is placed between
                // double quotes unchanged.
                String _leftPanelUrl = (String)ViewState["LeftPanelUrl"];
                if (_leftPanelUrl != null) return (_leftPanelUrl);
                return "";
            }
            set
            { 
                ViewState["LeftPanelUrl"] = value; 
            }
        }

	    [
	    DefaultValue(""),
        Category("Splitter settings"),
        Description("Page to load into right panel on page load."),
	    Bindable(true),
        Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))
	    ]
        public string RightPanelUrl
        {
            get 
            {  
                // Same handling as LeftPanelUrl: empty becomes null, anything else is quoted as
                // is.
                String _rightPanelUrl = (String)ViewState["RightPanelUrl"];
                if (_rightPanelUrl != null) return (_rightPanelUrl);
                return "";
            }
            set
            { 
                ViewState["RightPanelUrl"] = value; 
            }
        }

	    [
	    DefaultValue(false),
        Category("Splitter settings"),
        Description("When true, panels are scrolled by the same amount."),
	    Bindable(true)
	    ]
        public bool SynchronizedScrolling
        {
            get
            {
                Object o = ViewState["SynchronizedScrolling"];
                // Unset reads as false; Render writes the result as the last constructor argument.
                return o == null ? false : (bool)o;
            }
            set
            {
                ViewState["SynchronizedScrolling"] = value;
            }
        }

        [
	    DefaultValue("none"),
        Category("Splitter settings"),
        Description("Specify which panels to hide before splitter is initialized.  Accepted values are none, both, left, right."),
	    Bindable(true)
	    ]
        public string HideBeforeLoad
        {
            get 
            {  
                // Render compares against "both", "left" and "right"; any other value, including
                // the default "none", hides nothing.
                String _hideBeforeLoad = (String)ViewState["HideBeforeLoad"];
                if (_hideBeforeLoad != null) return (_hideBeforeLoad);
                return "none";
            }
            set
            { 
                // Lowercased on write so that Render's case-sensitive comparisons match, e.g.
                // "Both" is stored as "both" and hides the whole table.
                ViewState["HideBeforeLoad"] = value.ToLower(); 
            }
        }

		/// Overrides:
		protected override void OnInit( EventArgs e )
		{
            // Adding the panels to the control tree lets them take part in the page lifecycle and
            // get ids scoped under this naming container.
            Controls.Add(LeftPanel);
            Controls.Add(RightPanel);

			base.OnInit(e);
		}
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Hidden field names are "h_" plus the control id plus a suffix, e.g. ID "Splitter1"
            // gives h_Splitter1lx; LoadPostData must use the same names to read them back.
            Page.RegisterHiddenField("h_" + GetID() + "lx", _LX.ToString());
            Page.RegisterHiddenField("h_" + GetID() + "ly", _LY.ToString());

            Page.RegisterHiddenField("h_" + GetID() + "rx", _RX.ToString());
            Page.RegisterHiddenField("h_" + GetID() + "ry", _RY.ToString());

            // Needed because no posted field is named after this control's UniqueID; without it
            // LoadPostData would not be called and positions would reset to 0.
            Page.RegisterRequiresPostBack(this);
        }

		/// <summary>
		/// Writes, in order, the optional stylesheet link, the script include, an inline script
		/// creating the splitter object, the three-cell table holding both panels, and a hidden
		/// resize bar div. Every element id and the script variable name derive from one id, which
		/// ties the markup to the script object.
		/// </summary>
		protected override void Render( HtmlTextWriter writer )
		{           
           String _classLeftPanel, _classRightPanel, _classDivider, _classResizeBar;

            // Each class string ends in a space so it can sit directly before the style attribute
            // in the div tags below.
            if (CSSLeftPanel != String.Empty) {
                _classLeftPanel = "class=\"" + CSSLeftPanel + "\" ";
            }
            else { 
                _classLeftPanel = "";
            }
            
            if (CSSRightPanel != String.Empty)
                _classRightPanel = "class=\"" + CSSRightPanel + "\" ";
            else
                _classRightPanel = "";

            if (CSSDivider != String.Empty)
                _classDivider = "class=\"" + CSSDivider + "\" ";
            else
                _classDivider = "";

            if (CSSResizeBar != String.Empty)
                _classResizeBar = "class=\"" + CSSResizeBar + "\" ";
            else
                _classResizeBar = "";

            // if no id is specified for the control the client id is used
            String _idClient = this.ClientID;
            // Same choice as GetID, so the script variable and element ids match the hidden field
            // names.
            if (this.ID != null && !this.ID.Equals(string.Empty)) _idClient = this.ID;

            // A style folder wins over the individual CSS properties, e.g. StyleFolder
            // "styles/blue" sets CSSPath to "styles/blue/style.css". Since Render runs after view
            // state is saved, this assignment affects only the current output.
            if (StyleFolder != string.Empty) {
                _classLeftPanel = "class=\"SplitterLeftPanel\" ";
                _classRightPanel = "class=\"SplitterRightPanel\" ";
                _classDivider = "class=\"SplitterDivider\" ";
                _classResizeBar = "class=\"SplitterResizeBar\" ";
                CSSPath = StyleFolder + "/style.css";
            }

            writer.Write( "\n\n<!--   drametec Splitter version " + _version  + "  http://www.vendor.example   -->\n\n");

            // register the style css
            if (CSSPath != String.Empty)
                writer.Write( "<link rel=\"stylesheet\" href=\"" + CSSPath  + "\" media=\"screen\" />");

			// register the javascript code
            writer.Write( "<script type=\"text/javascript\" src=\"" + ScriptPath + "/oboutSplitter.js\"></script>" );
            writer.Write( "<script type=\"text/javascript\">");

            // The id becomes a global JavaScript variable name as well as the first argument, so
            // it must be a valid identifier.
            writer.Write( "var " + _idClient + " = new obout_Splitter(\"" + _idClient + "\",");

            // Argument order must match the script constructor: id, min, max, default width,
            // cookie days, footer height, left URL, right URL, width, four positions, synchronized
            // scrolling. With all defaults the arguments after the id are
            // -1,-1,200,2,0,null,null,null,0,0,0,0,false.
            writer.Write( WidthLeftMin + "," );
            writer.Write( WidthLeftMax + "," );
            writer.Write( WidthLeftDefault + "," );
            writer.Write( CookieDays + "," );
            writer.Write( FooterHeight + "," );
            
            writer.Write( (LeftPanelUrl == string.Empty ? "null" : "\"" + LeftPanelUrl + "\"") + "," );

            writer.Write( (RightPanelUrl == string.Empty ? "null" : "\"" + RightPanelUrl + "\"") + "," );

            if (Width >= 0)
                writer.Write( Width + "," );
            else
                writer.Write( "null" + "," );

            // Positions come from LoadPostData on a postback and are 0 on a first request.
            writer.Write( _LX + "," );
            writer.Write( _LY + "," );
            writer.Write( _RX + "," );
            writer.Write( _RY + "," );
            
             //closure
             writer.Write( (SynchronizedScrolling ? "true" : "false") + ");" );
             
             // Calls ac on the new object, passing a callback that calls aa on it, plus the object
             // itself.
             writer.Write(_idClient + ".ac(function() {"+_idClient+".aa()}, "+_idClient+");");
             
             // The script file's version is read at run time, so a script file deployed separately
             // from this assembly is detected in the browser.
             writer.Write("if("+_idClient+".version != \"" + _version + "\") {" +
             "alert(\"DLL and oboutSplitter.js versions do not match.\\n\\nDLL version " +
             _version + "\\noboutSplitter.js version \" + "+_idClient+".version);}");

			writer.Write("</script>");


            // The table carries the bare id; "both" in HideBeforeLoad hides the entire table
            // instead of a single panel.
            writer.Write("<table id=\"" + _idClient + "\" border=\"0\" style=\"width:100%;"+ (HideBeforeLoad == "both" ? "visibility:hidden;" : "") + "\" cellspacing=\"0\" cellpadding=\"0\">");
            writer.Write("<tr>");
            // Inner element ids are "__" plus the id plus a suffix: L and R for the cells, LD and
            // RD for the panel divs, Mid for the divider and M for the resize bar.
            writer.Write("<td id=\"__"+_idClient+"L\" align=\"left\" valign=\"top\">");

            // overflow:auto lets the left panel scroll on its own; only the value "left" hides it.
            writer.Write("<div id=\"__"+_idClient+"LD\" " + _classLeftPanel + "style=\"overflow:auto;" + (HideBeforeLoad == "left" ? "visibility:hidden;" : "") + "\">");
            LeftPanel.RenderControl(writer);
            writer.Write("</div>");

            writer.Write("</td>");

            // Dragging starts from the divider cell, whose mousedown calls af on the script object
            // with the browser event.
            writer.Write("<td id=\"__"+_idClient+"Mid\" onmousedown=\""+_idClient+".af(event)\" " + _classDivider + "style=\"cursor:e-resize; font-size:1px;\">");
            writer.Write("&nbsp;");
            writer.Write("</td>");

            writer.Write("<td align=\"left\" valign=\"top\" id=\"__"+ _idClient +"R\">");

            // Mirrors the left panel div; only the value "right" hides it.
            writer.Write("<div id=\"__"+_idClient+"RD\" " + _classRightPanel + "style=\"overflow:auto;" + (HideBeforeLoad == "right" ? "visibility:hidden;" : "") + "\">");
            RightPanel.RenderControl(writer);
            writer.Write("</div>");

            writer.Write("</td>");
            writer.Write("</tr>");
            writer.Write("</table>");

            // The resize bar starts with display:none, is absolutely positioned and has a high
            // z-index so it stays above page content.
            writer.Write("<div id=\"__"+_idClient+"M\" " + _classResizeBar + "style=\"position:absolute; display:none; cursor:e-resize; z-index:9999;\">");
            writer.Write("</div>");

            writer.Write( "\n\n<!--   drametec Splitter version " + _version  + "  http://www.vendor.example   -->\n\n");
		}
	}
}
