/*
 * Builds a tree of mapping nodes, each holding one source element name, its update mode (replace,
 * add or search), whether it carries an array, the kind of destination it targets and
 * handler-specific destination data. Children are attached through Add, which also sets the parent
 * link that FullSourceName walks to build a dotted path. Callers split a node's children into
 * update mappings and search mappings by mode and destination type, and Dump writes the whole tree
 * as indented text for tracing.
 */
using System;
using System.Web;
using System.Text;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Core;
using Meldanix;
using Meldanix.Core.OnDemandDiagnostics;


namespace Meldanix.Core.Workflow.Tasks
{
	/// <summary>Definintion of mapped item. </summary>
	internal class MappedItem
	{
		/// <summary>Object types for mapping</summary>
		internal enum MappedObjectTypeEnum
		{
			None = 0,
			Property,
			Keyword,
			WorkViewAttribute,
			WorkViewClass

		}

		/// <summary>Types of map modes</summary>
		internal enum UpdateModeEnum
		{
			Replace = 0,
			Add,
			Search

		}

		/// <summary>From where to map the value from</summary>
		internal enum MapValueFrom
		{
			None = 0,
			Field,
			Attribute,
			NodeValue

		}

		/// <summary>
		/// Base for per-destination details; each handler nests its own subclass with its fields
		/// and writes them on the current line in Dump.
		/// </summary>
		abstract internal class OBTypeData
		{
			protected OBTypeData()
			{
			}
			internal abstract void Dump(StringBuilder sb);
		}


		XmlToOnBaseMapper _mapper;
		OBTypeData _data;
		List<MappedItem> _children = new List<MappedItem>();
		MappedItem _parent = null;

		internal MappedItem(XmlToOnBaseMapper mapper, string sourceName, UpdateModeEnum mode, bool isArray, MappedObjectTypeEnum mappedObjectType, MapValueFrom mapFrom = MapValueFrom.Field)
		{
			_mapper = mapper;
			SourceName = sourceName;
			Mode = mode;
			IsArray = isArray;
			MappedObjectType = mappedObjectType;
			MapFrom = mapFrom;
		}

		internal List<MappedItem> Children
		{
			get { return _children; }
		}

		/// <summary>
		/// Use Add rather than Children.Add, because only Add sets the parent link; a child added
		/// the other way gets a FullSourceName without its ancestors.
		/// </summary>
		internal void Add(MappedItem child)
		{
			_children.Add(child);
			child._parent = this;
		}

		internal string SourceName { get; private set; }

		internal string FullSourceName
		{
			// A leading dot always appears because the root contributes an empty prefix: root
			// "Order" with child "Line" gives ".Order" and ".Order.Line".
			get { return (_parent != null ? _parent.FullSourceName : "") + "." + SourceName; }
		}

		internal OBTypeData DestinationData
		{
			get { return _data; }
			set { _data = value; }
		}

		internal string DestinationInfo { get; set; }

		internal MappedObjectTypeEnum MappedObjectType { get; private set; }

		internal MapValueFrom MapFrom { get; private set; }

		internal UpdateModeEnum Mode { get; private set; }

		internal bool IsArray { get; private set; }

		internal string Expression { get; set; }

		internal string SourceValue { get; set; }

		internal IEnumerable<MappedItem> GetChildrenOfMappingType(MappedObjectTypeEnum mappingType)
		{
			// Every mode other than Search counts as an update mapping here, so both Replace and
			// Add children are returned; the filter runs lazily on each enumeration.
			foreach (MappedItem c in _children.Where(ch => ch.Mode != UpdateModeEnum.Search))
			{
				if (c.MappedObjectType == mappingType)
				{
					yield return c;
				}
			}
		}

		internal IEnumerable<MappedItem> GetSearchMapItems(MappedObjectTypeEnum mappingType)
		{
			// Exact complement of the update filter above, so each child falls into exactly one of
			// the two sets for its type.
			foreach (MappedItem c in _children.Where(ch => ch.Mode == UpdateModeEnum.Search))
			{
				if (c.MappedObjectType == mappingType)
				{
					yield return c;
				}
			}
		}

		internal void Dump(StringBuilder sb, int level = 0)
		{
			// Four spaces per level, so a grandchild at level 2 is indented by eight spaces.
			for (int cnt = 0; cnt < level * 4; cnt++)
				sb.Append(' ');

			sb.AppendFormat("Source Name = {0},  Destination type = {1}", SourceName, MappedObjectType.ToString());
			if (!String.IsNullOrWhiteSpace(Expression))
			{
				sb.Append(",  Expression: ");
				sb.Append(Expression);
			}
			if (_data != null)
			{
				sb.Append(",  Data: ");
				_data.Dump(sb);
			}
			sb.AppendLine();

			// Children print one level deeper, recursing through the whole subtree.
			foreach (MappedItem m in _children)
			{
				m.Dump(sb, level + 1);
			}
		}
	}
}
