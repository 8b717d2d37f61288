/*
 * Keeps one menu entry's settings in view state and renders only its InnerHtml. Each string
 * property reads back as empty rather than null. Click handlers are stored in the control's Events
 * list under a private key, and a counter tracks how many are attached. When the page routes the
 * item's postback here, RaisePostBackEvent invokes the stored handlers and ignores the event
 * argument.
 */
using System;
using System.Web.UI;
using System.ComponentModel;

namespace DrameTec.SlideMenu
{
	/// <summary>
	/// One entry of the menu, a Parent or a Child. SlideMenu writes the surrounding div, link and
	/// image; the item itself renders only its InnerHtml.
	/// </summary>
	[
	ToolboxItem(false),
	ParseChildren(true),
	PersistChildren(false)
	]
	public abstract class SlideMenuItem : Control, IPostBackEventHandler
	{
		/// <summary>
		/// Static key shared by every item. It files and finds the Click handlers in each item's
		/// own Events list.
		/// </summary>
		private static readonly object EventClick = new object();

		/// <summary>
		/// Number of Click handlers; SlideMenu writes the postback call only when it is above 0.
		/// </summary>
		internal int _clickHandlerCount = 0;

		[CategoryAttribute("Action"), DescriptionAttribute("Raised on the server when the item posts back.")]
		public event EventHandler Click
		{
			add
			{
				Events.AddHandler(EventClick, value);
				// Counts every add call, so attaching the same handler twice counts two.
				_clickHandlerCount++;
			}
			remove
			{
				Events.RemoveHandler(EventClick, value);
				_clickHandlerCount--;
			}
		}

		public void RaisePostBackEvent(string eventArgument)
		{
			// This is the combined delegate of all attached handlers, or null when none is
			// attached.
			EventHandler handler = (EventHandler)Events[EventClick];

			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		[Bindable(true),
		CategoryAttribute("Appearance"), DefaultValue(""), DescriptionAttribute("HTML shown in the item.")]
		public string InnerHtml
		{
			get
			{
				string s = (string)ViewState["InnerHtml"];

				// Unset view state gives null, which becomes an empty string. Url, OnClientClick,
				// UrlTitle and UrlTarget follow the same pattern.
				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["InnerHtml"] = value;
			}
		}

		[Bindable(true),
		CategoryAttribute("Behavior"), DefaultValue(""), DescriptionAttribute("URL the item links to.")]
		public string Url
		{
			get
			{
				string s = (string)ViewState["Url"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["Url"] = value;
			}
		}

		[Bindable(true),
		CategoryAttribute("Behavior"), DefaultValue(""), DescriptionAttribute("Client script run when the item is clicked.")]
		public string OnClientClick
		{
			get
			{
				string s = (string)ViewState["OnClientClick"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["OnClientClick"] = value;
			}
		}

		[Bindable(true),
		CategoryAttribute("Behavior"), DefaultValue(""), DescriptionAttribute("Title of the item's link.")]
		public string UrlTitle
		{
			get
			{
				string s = (string)ViewState["UrlTitle"];

				if (s == null)
					return String.Empty;

				return s;
			}
			set
			{
				ViewState["UrlTitle"] = value;
			}
		}

		[Bindable(true),
		CategoryAttribute("Behavior"), DefaultValue(""), DescriptionAttribute("Name of target frame for the item's URL.")]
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

		protected override void Render(HtmlTextWriter output)
		{
			// Written as is, without encoding, so markup in InnerHtml reaches the page as markup.
			output.Write(InnerHtml);
		}
	}
}
