// Splitter client script. Splitter.Render builds this object from its settings; the script sizes
// the two panels, lets the divider be dragged within the limits, keeps the left width in a cookie,
// loads the panel URLs and writes the panels' scroll offsets into the hidden fields "h_" + id +
// "lx", "ly", "rx" and "ry" that LoadPostData reads back.
function obout_Splitter(id, widthLeftMin, widthLeftMax, widthLeftDefault, cookieDays, footerHeight, leftPanelUrl, rightPanelUrl, width, leftX, leftY, rightX, rightY, synchronizedScrolling)
{
	var left = widthLeftDefault, last = {};

	this.version = "1.1.2.0";

	function get(suffix)
	{
		return document.getElementById("__" + id + suffix);
	}

	function field(name, value)
	{
		var f = document.getElementById("h_" + id + name);

		if (f)
			f.value = value;
	}

	// -1 for the minimum or the maximum means no limit.
	function limit(w)
	{
		if (widthLeftMax != -1 && w > widthLeftMax)
			w = widthLeftMax;
		if (widthLeftMin != -1 && w < widthLeftMin)
			w = widthLeftMin;
		return Math.max(w, 0);
	}

	function pageLeft(o)
	{
		var x = 0;

		for (; o; o = o.offsetParent)
			x += o.offsetLeft;
		return x;
	}

	function pageTop(o)
	{
		var y = 0;

		for (; o; o = o.offsetParent)
			y += o.offsetTop;
		return y;
	}

	// Gives the panel div this outer size, padding and border included.
	function size(o, w, h)
	{
		o.style.width = w + "px";
		o.style.height = h + "px";
		o.style.width = Math.max(2 * w - o.offsetWidth, 0) + "px";
		o.style.height = Math.max(2 * h - o.offsetHeight, 0) + "px";
	}

	function layout()
	{
		var table = document.getElementById(id), ld = get("LD"), rd = get("RD"), total, h;

		if (width != null)
		{
			table.style.width = width + "px";
			total = width;
		}
		else
		{
			ld.style.width = "0px";
			rd.style.width = "0px";
			total = table.offsetWidth;
		}
		h = Math.max((window.innerHeight || document.documentElement.clientHeight) - pageTop(table) - footerHeight, 0);
		size(ld, left, h);
		size(rd, Math.max(total - left - get("Mid").offsetWidth, 0), h);
	}

	function load(panel, url)
	{
		var frame = document.createElement("iframe");

		frame.src = url;
		frame.frameBorder = "0";
		frame.style.width = "100%";
		frame.style.height = "100%";
		frame.style.display = "block";
		panel.innerHTML = "";
		panel.appendChild(frame);
	}

	function scrolled(panel, name, other, otherName)
	{
		var dx = panel.scrollLeft - last[name + "x"], dy = panel.scrollTop - last[name + "y"];

		last[name + "x"] = panel.scrollLeft;
		last[name + "y"] = panel.scrollTop;
		field(name + "x", panel.scrollLeft);
		field(name + "y", panel.scrollTop);
		if (synchronizedScrolling && (dx != 0 || dy != 0))
		{
			other.scrollLeft += dx;
			other.scrollTop += dy;
			last[otherName + "x"] = other.scrollLeft;
			last[otherName + "y"] = other.scrollTop;
			field(otherName + "x", other.scrollLeft);
			field(otherName + "y", other.scrollTop);
		}
	}

	this.ac = function(fn, obj)
	{
		var run = function()
		{
			fn.call(obj);
		};

		if (document.readyState == "complete")
			run();
		else if (window.addEventListener)
			window.addEventListener("load", run, false);
		else
			window.attachEvent("onload", run);
	};

	this.aa = function()
	{
		var ld = get("LD"), rd = get("RD"), kept = document.cookie.match(new RegExp("(^|;\\s*)Splitter_" + id + "=(\\d+)"));

		left = limit(kept ? parseInt(kept[2], 10) : widthLeftDefault);
		if (leftPanelUrl != null)
			load(ld, leftPanelUrl);
		if (rightPanelUrl != null)
			load(rd, rightPanelUrl);
		layout();

		ld.scrollLeft = leftX;
		ld.scrollTop = leftY;
		rd.scrollLeft = rightX;
		rd.scrollTop = rightY;
		last = { lx: ld.scrollLeft, ly: ld.scrollTop, rx: rd.scrollLeft, ry: rd.scrollTop };
		ld.onscroll = function()
		{
			scrolled(ld, "l", rd, "r");
		};
		rd.onscroll = function()
		{
			scrolled(rd, "r", ld, "l");
		};

		document.getElementById(id).style.visibility = "visible";
		ld.style.visibility = "visible";
		rd.style.visibility = "visible";

		if (window.addEventListener)
			window.addEventListener("resize", layout, false);
		else
			window.attachEvent("onresize", layout);
	};

	// Mouse down on the divider: the resize bar follows the mouse within the limits, and on
	// release the left panel takes its place and the width goes into the cookie.
	this.af = function(e)
	{
		var table = document.getElementById(id), bar = get("M"), x0 = pageLeft(table), w = left, base;
		var move = document.onmousemove, up = document.onmouseup;

		e = e || window.event;
		bar.style.display = "block";
		base = bar.offsetParent && bar.offsetParent != document.body ? pageLeft(bar.offsetParent) : 0;
		bar.style.top = pageTop(table) + "px";
		bar.style.height = table.offsetHeight + "px";

		function place(ev)
		{
			ev = ev || window.event;
			w = limit(ev.clientX + (document.documentElement.scrollLeft || document.body.scrollLeft) - x0);
			bar.style.left = (x0 + w - base) + "px";
			return false;
		}

		place(e);
		document.onmousemove = place;
		document.onmouseup = function()
		{
			var expires = new Date();

			document.onmousemove = move;
			document.onmouseup = up;
			bar.style.display = "none";
			left = w;
			layout();
			expires.setTime(expires.getTime() + cookieDays * 86400000);
			document.cookie = "Splitter_" + id + "=" + left + "; expires=" + expires.toGMTString();
		};
		if (e.preventDefault)
			e.preventDefault();
		return false;
	};
}
