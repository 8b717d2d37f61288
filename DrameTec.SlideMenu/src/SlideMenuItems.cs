using System;
using System.Collections;

namespace DrameTec.SlideMenu
{
	/// <summary>
	/// The MenuItems collection: parents and children in the order they are rendered.
	/// </summary>
	public class SlideMenuItems : CollectionBase
	{
		/// <summary>
		/// The page parser and the collection editor take the item type from this indexer.
		/// </summary>
		public SlideMenuItem this[int index]
		{
			get
			{
				return (SlideMenuItem)List[index];
			}
		}

		public int Add(SlideMenuItem item)
		{
			return List.Add(item);
		}

		/// <summary>
		/// Puts the item in the place of the item whose ID is atId, which moves down; when no item
		/// has that ID, the item goes at the end.
		/// </summary>
		public void InsertItemAt(string atId, SlideMenuItem item)
		{
			for (int i = 0; i < List.Count; i++)
			{
				if (this[i].ID == atId)
				{
					List.Insert(i, item);
					return;
				}
			}

			List.Add(item);
		}

		/// <summary>
		/// Returns the item with the given ID, or null when there is none.
		/// </summary>
		public SlideMenuItem GetItemById(string id)
		{
			for (int i = 0; i < List.Count; i++)
			{
				if (this[i].ID == id)
					return this[i];
			}

			return null;
		}
	}
}
