/*
 * Base for tiles that show a list of links: subclasses call AddItem during Initialize, and ToModel
 * turns each stored class name and parameter collection into an element under the model's "items"
 * key, sorting them when there are two or more.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Meldanix.Core;
using Meldanix.Public;
using Meldanix.Types;
using TileColor = Meldanix.Common.Core.Canvas.TileColor;

namespace Meldanix.Core.Canvas.Tiles
{
	public abstract class ListTile : TileBase
	{
		private readonly List<Tuple<string, NameValueCollection>> _items = new List<Tuple<string, NameValueCollection>>();

		protected ListTile(ITile data)
			: base(data)
		{
		}

		internal override void Initialize(Session session)
		{
			base.Initialize(session);

			// Set after the base call, so list tiles default to purple unless a subclass assigns
			// DefaultColor after its own base.Initialize call.
			DefaultColor = TileColor.Purple;
		}

		protected void AddItem(string classname, NameValueCollection collection)
		{
			_items.Add(new Tuple<string, NameValueCollection>(classname, collection));
		}

		public override global::Meldanix.Common.Core.Model.Tile.TileModel ToModel()
		{
			global::Meldanix.Common.Core.Model.Tile.TileModel tileModel = base.ToModel();

			//Convert items
			ElementList itemsList = new ElementList("Items");
			foreach(Tuple<string, NameValueCollection> item in _items)
			{
				Element element = new Element(item.Item1);
				foreach(string key in item.Item2.Keys)
				{
					element[key] = item.Item2[key];
				}

				itemsList.Add(element);
			}

			if(itemsList.Count > 1)
			{
				//tiles are displayed alphabetically
				SortTiles(itemsList);
			}

			tileModel["items"] = itemsList;
			return tileModel;
		}
	}
}
