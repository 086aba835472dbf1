using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Providers;
using Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.ReportingDashboards.Shared.Core.XmlLayout.Dashboard
	{
	/// <summary>
	/// One LayoutGroup node. Children are kept under their sibling position so groups and items can
	/// be written back interleaved in the order they were read.
	/// </summary>
	public class LayoutGroupXmlElement : ILayoutGroupXmlElement
		{
		private readonly IDashboardXmlProvider _dashXmlProvider;

		/// <summary>
		///     Dictionary containing child groups.  Key is used to maintain order.
		///     We used to store everything in a list, but if one was removed using a List<T> then
		///     the order would be lost.
		/// </summary>
		private Dictionary<long, ILayoutGroupXmlElement> _childgroups = new Dictionary<long, ILayoutGroupXmlElement>();

		/// <summary>
		///     Dictionary containing layout items.  Key is used to maintain order.
		///     We used to store everything in a list, but if one was removed using a List<T> then
		///     the order would be lost.
		/// </summary>
		private Dictionary<long, ILayoutItemPositionXmlElement> _layoutitems = new Dictionary<long, ILayoutItemPositionXmlElement>();
		private ILayoutGroupXmlElement _parentGroup;

		public LayoutGroupXmlElement(IDashboardXmlProvider provider, XmlReader reader, ILayoutGroupXmlElement parentGroup = null)
			{
			Guard.VerifyArgumentNotNull( provider, nameof (provider) );
			_dashXmlProvider = provider;

			if( reader.ReadState != ReadState.Interactive )
				{
				throw new ArgumentException( "Reader is in an invalid state.", nameof (reader) );
				}

			_parentGroup = parentGroup;
			ReadXml( reader );
			}

		internal LayoutGroupXmlElement(IDashboardXmlProvider provider)
			{
			Guard.VerifyArgumentNotNull( provider, nameof (provider) );
			_dashXmlProvider = provider;
			}

		#region Public Methods

		/// <summary>
		///     If this is the root group this returns true.
		/// </summary>
		public bool IsRootGroup => _parentGroup == null;

		/// <summary>
		///     If this group contains layout items this will be true.
		///     Note this means only one of IsItemGroup or IsContainerGroup will be true.  Not both.
		///     Or neither.
		/// </summary>
		public bool IsItemGroup => this.LayoutItems.Any();

		/// <summary>
		///     The orientation for how the content is stored.
		/// </summary>
		public DashboardLayoutGroupOrientation Orientation { get; set; }

		/// <summary>
		///     Weighting to use in calculating how to display number to the User.
		/// </summary>
		public decimal Weight { get; set; }

		/// <summary>
		/// </summary>
		public string ID { get; set; }

		/// <summary>
		///     Child Groups
		/// </summary>
		/// <value>
		///     The child groups.
		/// </value>
		public IEnumerable<ILayoutGroupXmlElement> ChildGroups
			{
			// Dictionary enumeration order is not guaranteed to follow the keys; code that needs
			// document order walks the keys by index as WriteXml does.
			get { return _childgroups.Values; }
			}

		/// <summary>
		///    collection of layout item position(s)
		/// </summary>
		/// <value>
		///     The item positions.
		/// </value>
		public IEnumerable<ILayoutItemPositionXmlElement> LayoutItems
			{
			get { return _layoutitems.Values; }
			}

		/// <summary>
		///    string Xml of the Xml reference overlaid on this group.
		/// </summary>
		public string Xml
			{
			get
				{
				var builder = new StringBuilder();
				var settings = new XmlWriterSettings {OmitXmlDeclaration = true};
				using( var writer = XmlWriter.Create( builder, settings ) )
					{
					WriteXml( writer );
					writer.Flush();
					writer.Close();
					}
				return builder.ToString();
				}
			set
				{
				if( UtilityMethods.IsNullOrEmpty( value ) )
					{
					return;
					}

				using( var reader = new StringReader( value ) )
					{
					var settings = new XmlReaderSettings
					               {
					               	IgnoreWhitespace = true,
					               	DtdProcessing = DtdProcessing.Ignore,
					               	XmlResolver = null
					               };
					using( var xmlRead = XmlReader.Create( reader, settings ) )
						{
						// Moves the reader from its initial state onto the root element before
						// ReadXml reads its attributes.
						xmlRead.Read();
						ReadXml( xmlRead );
						xmlRead.Close();
						}
					}
				}
			}

		private void ReadXml(XmlReader reader)
			{
			// Clearing first lets the Xml setter replace the contents instead of adding to them.
			_childgroups.Clear();
			_layoutitems.Clear();

			//set all the attributes (will be defaulted to needed version if attribute doesn't-exist)
			var orientation = reader.GetAttribute( "Orientation" );
			this.Orientation = orientation == "Vertical" ? DashboardLayoutGroupOrientation.Vertical : DashboardLayoutGroupOrientation.Horizontal;
			// A missing Weight gives null, which converts to 0, and WriteXml then omits it.
			this.Weight = Convert.ToDecimal( reader.GetAttribute( "Weight" ), CultureInfo.InvariantCulture );
			this.ID = reader.GetAttribute( "DashboardItem" );

			//if an empty layout group we're done
			if (reader.Name == "LayoutGroup" && reader.IsEmptyElement)
				{
				reader.Read();
				return;
				}

			//If not an empty layout group we'll have a bunch of attributes to loat in
			var cnt = 0L;
			reader.Read();

			// The None check stops the loop at end of input so a truncated fragment cannot loop
			// forever.
			while( reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None )
				{
				if( reader.Name == "LayoutGroup" )
					{
					// The child constructor consumes the whole nested group itself, so no Read
					// follows here.
					_childgroups.Add( cnt, new LayoutGroupXmlElement( _dashXmlProvider, reader, this ) );
					}
				else if( reader.Name == "LayoutItem" )
					{
					// The item constructor only reads attributes, so the Read after it moves past
					// the LayoutItem tag. This assumes LayoutItem has no children.
					_layoutitems.Add( cnt, _dashXmlProvider.CreateLayoutItemPositionXmlElement( reader ) );
					reader.Read();
					}
				else
					{
					reader.Skip();
					}
				// Skipped nodes still take a position number, so keys can have gaps; for example
				// group, comment, item gives keys 0 and 2.
				cnt = cnt + 1;
				}
			reader.Read();
			}

		/// <summary>
		///     Writes XML to writer.
		/// </summary>
		/// <param name="writer"></param>
		public void WriteXml(XmlWriter writer)
			{
			writer.WriteStartElement( "LayoutGroup" );

			//add ID if we have one
			if( this.ID != null )
				{
				writer.WriteAttributeString( "DashboardItem", this.ID );
				}

			//add orientation if needed
			if( this.Orientation == DashboardLayoutGroupOrientation.Vertical )
				{
				writer.WriteAttributeString( "Orientation", "Vertical" );
				}

			//add weight if needed
			if( this.Weight != 0.0M )
				{
				writer.WriteAttributeString( "Weight", Convert.ToString( this.Weight, CultureInfo.InvariantCulture ) );
				}

			//go through all the subgroups and layout items and worry about them.
			var lastIndex = _childgroups.Keys.Concat( _layoutitems.Keys ).DefaultIfEmpty( -1L ).Max();
			for( var i = 0L; i <= lastIndex; i++ )
				{
				//Group
				if( _childgroups.ContainsKey( i ) )
					{
					_childgroups[i].WriteXml( writer );
					continue;
					}

				//Layout Item
				if( _layoutitems.ContainsKey( i ) )
					{
					_layoutitems[i].WriteXml( writer );
					}
				}

			writer.WriteEndElement();
			}

		/// <summary>
		///     Looks at all the items recursively within itself to determine if the item/group by the given name exists.  If so it
		///     will return it in the out variable.
		/// </summary>
		/// <param name="name">Name of the item or group you're looking for.</param>
		/// <param name="layoutItem">The layout item you're looking for.</param>
		/// <returns>If it found or didn't find it.</returns>
		public bool TryGetLayoutItem(string name, out ILayoutItemPositionXmlElement layoutItem)
			{
			layoutItem = null;
			//if we're a group that contains items...then only look at those items for the given name
			if( this.IsItemGroup )
				{
				// Searches only this group's own items; once a group holds any item, its child
				// groups are not searched.
				layoutItem = _layoutitems.FirstOrDefault( elem => elem.Value.ID == name ).Value;
				// exists if you have the default and are not null
				return layoutItem != null;
				}

			//we're groups of groups...
			//Go through each group and look at the child groups of each of those...etc
			//Go through all the groups looking at their child groups
			foreach( ILayoutGroupXmlElement group in _childgroups.Values )
				{
				if( group.TryGetLayoutItem( name, out layoutItem ) )
					{
					return true;
					}
				}

			//we didn't find a group with this name
			return false;
			}

		public bool TryRemoveLayoutItem(string name)
			{
			if (IsItemGroup)
				{
				var layoutItemPair = _layoutitems.FirstOrDefault(elem => elem.Value.ID == name);
				if (layoutItemPair.Value != null)
					{
					// exists return true if it can be removed which should be true but just in case
					return _layoutitems.Remove(layoutItemPair.Key); 
					}
				
				return false;
				}

			foreach (var group in _childgroups.Values)
				{
				if (group.TryRemoveLayoutItem(name))
					{
					return true;
					}
				}

			return false;
			}

		//Go in DFS search order and grab the name of any group that has no children
		public IEnumerable<string> GetItemNamesRecursivelyDFS()
			{
			var nameList = new List<string>();

			if (this.ID != null)
			{
				nameList.Add(this.ID);
			}

            //cycle through items in the chart in node order
            var lastIndex = _childgroups.Keys.Concat(_layoutitems.Keys).DefaultIfEmpty(-1L).Max();
            // Walks positions in document order so the names come out depth-first: the group's own
            // ID first, then each child in turn.
            for (var i = 0L; i <= lastIndex; i++)
                {
                if (_childgroups.ContainsKey(i))
                    {
                    nameList.AddRange(_childgroups[i].GetItemNamesRecursivelyDFS());
                    continue;
                    }

                // dashboard item to parent dash board group name relationship
                if (_layoutitems.ContainsKey(i))
                    {
					nameList.Add(_layoutitems[i].ID);
                    }
                }
			

			return nameList;
			}

        /// <summary>
        /// Seach an object and subobjects for a group with a specfic name
        /// </summary>
        /// <param name="uniqueName">Name of the object to find</param>
        /// <returns>Object to return or null if not found</returns>
        public ILayoutGroupXmlElement FindGroup(string uniqueName)
            {
            //return if the current object id is what we're looking for
            if (ID == uniqueName)
                {
                // Matches this group before any child, so with duplicate IDs the one nearest the
                // root, then the earliest in order, is returned.
                return this;
                }
            //look through the childen if exists we'll have done that above
            foreach (var child in this.ChildGroups)
                {
                //search children for the item
                var group = child.FindGroup(uniqueName);

                //pass target back up the calling stack
                if (group != null)
                    {
                    return group;
                    }
                }
            return null;
            }
        #endregion
		}
	}
