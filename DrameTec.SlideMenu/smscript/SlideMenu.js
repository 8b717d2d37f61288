// SlideMenu client script. SlideMenu.Render writes the menu hidden and builds this object from
// its settings; the script gives the items their looks, slides the children boxes open and closed
// and writes the selection ("h_" + id) and the open box's scroll offset ("h_" + id + "scroll")
// into the hidden fields that LoadPostData reads back.
function SlideMenu(id, selectedId, speed, keepExpanded, cssParent, cssParentOver, cssParentSelected, cssChild, cssChildOver, cssChildSelected, cssMenu, cssChildrenBox, imageParent, imageParentOver, imageParentSelected, imageChild, imageChildOver, imageChildSelected, cssImageParent, cssImageChild, height, minHeight, scrollPosition)
{
	// Class and image of each look, by the states of ae: 0 parent, 1 parent over, 2 parent
	// selected, 3 child, 4 child over, 5 child selected. A null class or image is not set.
	var looks = [[cssParent, imageParent], [cssParentOver, imageParentOver], [cssParentSelected, imageParentSelected],
		[cssChild, imageChild], [cssChildOver, imageChildOver], [cssChildSelected, imageChildSelected]];
	// The parent in the selected look and the selected child, if any; the selected item is the
	// child when there is one, else the parent.
	var selParent = null, selChild = null;
	var open = {}, current = {}, fitted = {}, timers = {}, handlers = {};

	this.version = "3.2.0.0";

	function get(itemId)
	{
		return document.getElementById(itemId);
	}

	function field(suffix, value)
	{
		var f = get("h_" + id + suffix);

		if (f)
			f.value = value;
	}

	function look(itemId, state)
	{
		var o = get(itemId), img = get("__i" + itemId);

		if (o && looks[state][0] != null)
			o.className = looks[state][0];
		if (img && looks[state][1] != null)
			img.src = looks[state][1];
	}

	function boxes()
	{
		var list = [], nodes = get(id).childNodes;

		for (var i = 0; i < nodes.length; i++)
		{
			if (nodes[i].nodeType == 1 && nodes[i].id.substring(0, 2) == "__")
				list.push(nodes[i]);
		}
		return list;
	}

	// The box's height when open: Height when above 0, else its content's, at least minHeight.
	function full(box)
	{
		if (height > 0)
			return height;
		if (fitted[box.id] == null)
		{
			var display = box.style.display, h = box.style.height;

			box.style.display = "block";
			box.style.height = "auto";
			fitted[box.id] = Math.max(box.offsetHeight, minHeight);
			box.style.display = display;
			box.style.height = h;
		}
		return fitted[box.id];
	}

	function show(box, h)
	{
		current[box.id] = h;
		box.style.height = h + "px";
		box.style.display = h > 0 ? "block" : "none";
	}

	function slide(box, opening)
	{
		var target = opening ? full(box) : 0, step = Math.max(speed, 1);

		clearInterval(timers[box.id]);
		box.style.overflow = "hidden";
		box.style.display = "block";
		timers[box.id] = setInterval(function()
		{
			var h = opening ? Math.min(current[box.id] + step, target) : Math.max(current[box.id] - step, 0);

			show(box, h);
			if (h == target)
			{
				clearInterval(timers[box.id]);
				if (opening)
				{
					box.style.overflow = height > 0 ? "auto" : "hidden";
					field("scroll", box.scrollTop);
				}
			}
		}, 10);
	}

	function select(parentId, childId, value)
	{
		if (selChild != null)
			look(selChild, 3);
		if (selParent != null && selParent != parentId)
			look(selParent, 0);
		selParent = parentId;
		selChild = childId;
		if (parentId != null)
			look(parentId, 2);
		if (childId != null)
			look(childId, 5);
		field("", value);
	}

	this.aa = function()
	{
		var menu = get(id), nodes = menu.childNodes, o = selectedId == null ? null : get(selectedId), i, j;

		if (o && o.parentNode == menu)
			selParent = selectedId;
		else if (o && o.parentNode.parentNode == menu)
		{
			selParent = o.parentNode.id.substring(2);
			selChild = selectedId;
		}

		if (cssMenu != null)
			menu.className = cssMenu;

		for (i = 0; i < nodes.length; i++)
		{
			o = nodes[i];
			if (o.nodeType != 1)
				continue;
			if (o.id.substring(0, 2) != "__")
			{
				look(o.id, 0);
				if (o.id == selParent)
					look(o.id, 2);
				if (get("__i" + o.id) && cssImageParent != null)
					get("__i" + o.id).className = cssImageParent;
				continue;
			}

			if (cssChildrenBox != null)
				o.className = cssChildrenBox;
			for (j = 0; j < o.childNodes.length; j++)
			{
				if (o.childNodes[j].nodeType != 1)
					continue;
				look(o.childNodes[j].id, 3);
				if (o.childNodes[j].id == selChild)
					look(selChild, 5);
				if (get("__i" + o.childNodes[j].id) && cssImageChild != null)
					get("__i" + o.childNodes[j].id).className = cssImageChild;
			}

			o.onscroll = function()
			{
				field("scroll", this.scrollTop);
			};

			open[o.id] = o.id == "__" + selParent;
			o.style.overflow = height > 0 ? "auto" : "hidden";
			if (open[o.id])
			{
				show(o, full(o));
				if (scrollPosition != null)
					o.scrollTop = scrollPosition;
			}
			else
				show(o, 0);
		}

		menu.style.visibility = "visible";
	};

	// Mouse over and out: 1 and 0 for a parent, 4 and 3 for a child. A selected item keeps its
	// selected look.
	this.ae = function(itemId, state)
	{
		if (itemId == selChild || (itemId == selParent && state < 2))
			return;
		look(itemId, state);
	};

	this.af = function(parentId)
	{
		var box = get("__" + parentId), list = boxes(), i;

		if (box && open[box.id])
		{
			open[box.id] = false;
			slide(box, false);
			if (parentId == selParent)
			{
				select(null, null, "-1");
				return;
			}
		}
		else
		{
			if (!keepExpanded)
			{
				for (i = 0; i < list.length; i++)
				{
					if (open[list[i].id])
					{
						open[list[i].id] = false;
						slide(list[i], false);
					}
				}
			}
			if (box)
			{
				open[box.id] = true;
				slide(box, true);
			}
		}
		select(parentId, null, parentId);
	};

	this.hr = function(childId)
	{
		select(get(childId).parentNode.id.substring(2), childId, childId);
	};

	this.hi = function(handler, itemId)
	{
		handlers[itemId] = handler;
	};

	this.hj = function(itemId)
	{
		var o = get(itemId), handler = handlers[itemId];

		return function()
		{
			return handler.call(o);
		};
	};

	this.dv = function(fn, obj)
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

	// Sizes each box to its content, at least minHeight, and opens the open box at that size.
	this.ab = function()
	{
		var list = boxes();

		for (var i = 0; i < list.length; i++)
		{
			fitted[list[i].id] = null;
			if (open[list[i].id])
				show(list[i], full(list[i]));
		}
	};
}
