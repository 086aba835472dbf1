/*
 * Holds the XPath action's settings and converts them to and from the task configuration store.
 * Reading prefers a stored XPath collection. When none is stored, it builds a one-entry collection
 * from the separate message item type, XPath and result property keys, or an empty collection, and
 * keeps the result as XML in _xpathCollection. Writing stores both the separate values and the
 * collection string, with empty strings in place of null. XPathInfo and XPathInfoCollection are
 * the XML shapes of that collection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System.Xml.Serialization;
using Meldanix.Common;
using Meldanix.Localization;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;


namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyXPath
{
	public class Configuration : TaskConfigurationBase
	{
		private long _msgitemtypenum;
		private long _msgitemxpathnum;
		private string _resultholderPropName;
		private bool _createArray;
		private string _errorMessagePropertyName;
		/// <summary>
		/// Serialized XML of an XPathInfoCollection. Null or empty means no collection, which
		/// XPathInfoCollection turns into an empty one.
		/// </summary>
		private string _xpathCollection;

		public Configuration()
		{
			
		}

		public long MessageItemTypeNum
		{
			get { return _msgitemtypenum; }
			set { SetField(ref _msgitemtypenum, value); }
		}

		public long MessageItemXPathNum
		{
			get { return _msgitemxpathnum; }
			set { SetField(ref _msgitemxpathnum, value); }
		}

		public string ResultHolderPropName
		{
			get { return _resultholderPropName; }
			set { SetField(ref _resultholderPropName, value); }
		}

		public bool CreateArray
		{
			get { return _createArray; }
			set { SetField(ref _createArray, value); }
		}

		public string XPathCollection
		{
			get { return _xpathCollection; }
			set { SetField(ref _xpathCollection, value); }
		}

		public string ErrorMessageProperty
		{
			get { return _errorMessagePropertyName; }
			set { SetField(ref _errorMessagePropertyName, value); }
		}

		/// <summary>
		/// Deserializes the stored XML on each get. Edits to the returned collection do not change
		/// XPathCollection until they are serialized back into it.
		/// </summary>
		public XPathInfoCollection XPathInfoCollection
		{
			get
			{
				if (!string.IsNullOrEmpty(XPathCollection))
				{
					return XmlSerializerUtility.Deserialize<XPathInfoCollection>(XPathCollection);
				}
				else
				{
					return new XPathInfoCollection();
				}
			}
		}

		/// <summary>
		/// The collection is resolved before the error-message key. A missing error-message key
		/// leaves ErrorMessageProperty as it was.
		/// </summary>
		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader, "reader");
			getXPathCollection(reader);
		    string outval;
		    if (reader.TryGetValue(Common.ErrorMessageProperty, out outval))
		    {
                ErrorMessageProperty = outval;
		    }
		}

		/// <summary>
		/// A non-empty stored collection wins outright. Otherwise one entry is built only when both
		/// IDs are above zero and the result name is non-empty. For example, IDs 12 and 7 with
		/// result "total" give one entry. Any missing piece gives an empty collection, which is
		/// still serialized and stored.
		/// </summary>
		private void getXPathCollection(ITaskTypeConfigurationReader reader)
		{
			string collection;
			if (reader.TryGetValue(Common.XPathCollection, out collection) &&
				!string.IsNullOrEmpty(collection))
			{
				this._xpathCollection = collection;
				return;
			}

			XPathInfoCollection xpCollection = new XPathInfoCollection();
			IItemID outmsgitem, outmsgxpath;
			string result;
			if (reader.TryGetValue(Common.MessageItemTypeNum, out outmsgitem) &&
				outmsgitem != null && outmsgitem.ID > 0 &&
				reader.TryGetValue(Common.MessageItemTypeXPathNum, out outmsgxpath) &&
				outmsgxpath != null && outmsgxpath.ID > 0 &&
				reader.TryGetValue(Common.ResultHolderPropName, out result) &&
				!string.IsNullOrEmpty(result))
			{
				bool createarray;
				// The return value is ignored because the flag is optional and only feeds
				// IncludeAllInstances.
				reader.TryGetValue(Common.CreateArrayProperty, out createarray);
				xpCollection.XPaths.Add(new XPathInfo()
				{
					MsgItemTypeID = outmsgitem.ID,
					PropertyName = result,
					XPathID = outmsgxpath.ID,
					IncludeAllInstances = createarray
				});
			}

			this._xpathCollection = XmlSerializerUtility.Serialize<XPathInfoCollection>(xpCollection);
		}

		/// <summary>
		/// Null strings are written as empty strings, and the two IDs are written tagged with their
		/// repository item types.
		/// </summary>
		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, "writer");
			writer.Set(Common.CreateArrayProperty, CreateArray);
			writer.Set(Common.MessageItemTypeNum, IDType.MessageItemType, MessageItemTypeNum);
			writer.Set(Common.MessageItemTypeXPathNum, IDType.MessageItemTypeXPath, MessageItemXPathNum);
			writer.Set(Common.ResultHolderPropName, ResultHolderPropName ?? String.Empty);
            writer.Set(Common.ErrorMessageProperty, ErrorMessageProperty ?? String.Empty);
            writer.Set(Common.XPathCollection, XPathCollection ?? String.Empty);
		}
	}

	/// <summary>
	/// One XPath entry: the message item type and the XPath to apply, and the property name that
	/// receives the result, all stored as XML attributes.
	/// </summary>
	[XmlType("xpath")]
	public class XPathInfo
	{
		[XmlAttribute("msgitemtypeid")]
		public long MsgItemTypeID { get; set; }

		[XmlAttribute("xpathid")]
		public long XPathID { get; set; }

		[XmlAttribute("propName")]
		public string PropertyName { get; set; }

		[XmlAttribute("includeAll")]
		public bool IncludeAllInstances { get; set; }

		/// <summary>
		/// Repository item IDs built from the raw numbers. XmlIgnore keeps them out of the XML.
		/// </summary>
		[XmlIgnore]
		public ItemID MsgItemTypeItemID => new ItemID(RepositoryItemType.EISMessageItemType, MsgItemTypeID);

		[XmlIgnore]
		public ItemID XPathItemID => new ItemID(RepositoryItemType.EISMessageItemTypeXPath, XPathID);

		/// <summary>
		/// Adds a localized all-instances note in brackets after the name when IncludeAllInstances
		/// is set.
		/// </summary>
		[XmlIgnore]
		public string PropertyNameDisplay
		{
			get
			{
				if (IncludeAllInstances)
				{
					return PropertyName + " (" + Strings.GetString("STR_SET_PROP_ALL_INSTANCES") + ")";
				}
				return PropertyName;
			}
		}

		/// <summary>
		/// Entries match on both IDs and on a case-insensitive property name. IncludeAllInstances
		/// is not compared, so entries that differ only in that flag are equal. Arguments that are
		/// not XPathInfo fall back to reference equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			XPathInfo other = obj as XPathInfo;
			if (other != null)
			{
				return other.MsgItemTypeID == this.MsgItemTypeID
				&& other.XPathID == this.XPathID
				&& string.Equals(other.PropertyName, this.PropertyName, StringComparison.InvariantCultureIgnoreCase);
			}
			else
			{
				return base.Equals(obj);
			}
		}

	}

	/// <summary>
	/// Root XML shape. The constructor starts XPaths as an empty list, so a new collection can be
	/// appended to and serialized at once.
	/// </summary>
	[XmlType("xpathCollection")]
	public class XPathInfoCollection
	{
		public XPathInfoCollection()
		{
			this.XPaths = new List<XPathInfo>();
		}

		[XmlArray("xpathlist")]
		[XmlArrayItem("xpath")]
		public List<XPathInfo> XPaths { get; set; }
	}
}
