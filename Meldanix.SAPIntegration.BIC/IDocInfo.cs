/*
 * Holds the indexing configuration for one IDoc type: field-to-keyword mappings, object keys, a
 * default link table with per-source overrides, a message type, named value/XPath filters and an
 * XPath query configuration. Each mutator raises OnConfigChanged. Mapping objects and the
 * XPathQueryConfig forward their own change events through private handlers, so one subscriber on
 * IDocInfo can see edits made at either level. Many mutators set the Dirty flag, but it is cleared
 * only through its setter.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace Meldanix.SAPIntegration.BIC
{

	public class IDocInfo
	{
		private string linkTable;
		private string idString;
		private string friendlyName;
		private ArrayList mappings;
		private ArrayList objectKeys;
		/// <summary>
		/// Starts true in the constructor, so a freshly built instance reads as unsaved, and is set
		/// true again by mapping, filter and override additions.
		/// </summary>
		private bool dirty;
		/// <summary>
		/// Maps an SAP source name to a table name that replaces linkTable for that source in
		/// GetLinkTable; assigning through the indexer replaces any earlier value for the same
		/// source.
		/// </summary>
		private NameValueCollection linkTableOverrides;

		private string _messageType;

		/// <summary>
		/// Keyed by filter name, each value an IDocFilter; RemoveFilterValue drops the key once
		/// that filter's value list becomes empty.
		/// </summary>
		private Hashtable _filters;
		private XPathQueryConfig _xPathFilter;

		public event EventHandler OnConfigChanged;

		public IDocInfo()
		{
			linkTable = "";
			idString = "";
			mappings = new ArrayList();
			objectKeys = new ArrayList();
			friendlyName = "";			
			linkTableOverrides = new NameValueCollection();
			dirty = true;
			//allows filtering out of unneeded messge types
			_messageType = "";
			//allows filtering of individual IDocs
			_filters = new Hashtable();
			//allows for xpath filtering of individual IDocs
			_xPathFilter = new XPathQueryConfig();
		}

		/// <summary>
		/// Subscribes to the new mapping's change event before storing it, so later edits to its
		/// fields surface through mapping_OnConfigChanged.
		/// </summary>
		public Mapping AddMapping(string sapField, string keyTypeName, string sapDataPath)
		{
			Mapping newMapping = new Mapping(sapField, keyTypeName, sapDataPath);
			newMapping.OnConfigChanged += new EventHandler(mapping_OnConfigChanged);
			mappings.Add(newMapping);
			dirty = true;
			fireConfigChanged();
			return newMapping;
		}

		public void RemoveMapping(Mapping mapping)
		{
			mappings.Remove(mapping);
			fireConfigChanged();
		}

		/// <summary>
		/// Reads the index before removing, then reinserts one place away; for [A,B,C], moving B
		/// upwards reads 1, removes B and inserts at 0, giving [B,A,C], while moving it down
		/// inserts at 2 of [A,C], giving [A,C,B].
		/// </summary>
		public void MoveMapping(Mapping mapping, bool upwards)
		{
			int index;
			if(upwards)
			{
				index = mappings.IndexOf(mapping);
				mappings.Remove(mapping);
				mappings.Insert(index - 1, mapping);
				fireConfigChanged();
			}
			else
			{
				index = mappings.IndexOf(mapping);
				mappings.Remove(mapping);
				mappings.Insert(index + 1, mapping);
				fireConfigChanged();
			}
		}

		/// <summary>
		/// Builds a new typed array on each call, so changing the returned array neither reorders
		/// nor removes mappings; use MoveMapping and RemoveMapping for that.
		/// </summary>
		public Mapping[] Mappings
		{
			get
			{
				return (Mapping[])mappings.ToArray(typeof(Mapping));
			}
		}

		public string FriendlyName
		{
			get{ return friendlyName;}
			set
			{
				string oldFriendlyName = friendlyName;
				friendlyName = value;
				// The event fires only when the new value compares unequal to the old one, so
				// reassigning the same name is silent; CompareTo is called on value, so a null
				// value throws here after the field was already set.
				if(value.CompareTo(oldFriendlyName) != 0)
					fireConfigChanged();
			}
		}

		public string LinkTable
		{
			get{ return linkTable;}
			set
			{
				string oldLinkTable = linkTable;
				linkTable = value;
				if(value.CompareTo(oldLinkTable) != 0)
					fireConfigChanged();
			}

		}
			
		public string IdString
		{
			get{ return idString;}
			set
			{
				string oldIdString = idString;
				idString = value;
				if(value.CompareTo(oldIdString) != 0)
					fireConfigChanged();
			}
		}

		public string MessageType
		{
			get{ return _messageType;}
			set
			{
				string oldMessageType = _messageType;
				_messageType = value;
				if(value.CompareTo(oldMessageType) != 0)
				{
					fireConfigChanged();}
			}
		}

		/// <summary>
		/// Exposes the live table, so entries added or removed directly skip both the dirty flag
		/// and the change event.
		/// </summary>
		public Hashtable Filters
		{
			get{ return _filters; }
		}

		/// <summary>
		/// Live list holding whatever AddObjectKey and AddComplexKey stored, such as
		/// IDocObjectKeyComponentList instances.
		/// </summary>
		public ArrayList ObjectKeys
		{
			get
			{
				return objectKeys;
			}
		}

		public bool Dirty
		{
			get{ return dirty; }
			set{ dirty = value; }
		}
		
		/// <summary>
		/// Creates the named filter on first use and appends to it afterwards, so repeated calls
		/// with one name accumulate values in a single IDocFilter.
		/// </summary>
		public void AddFilterValue( string FilterName, string Val )
		{    
			if(_filters.Contains(FilterName))
			{
				((IDocFilter)_filters[FilterName]).AddFilterValue(Val);
			}
			else
			{
				IDocFilter newFilter = new IDocFilter(FilterName);
				newFilter.AddFilterValue(Val);
				_filters.Add(FilterName, newFilter);
			}

			dirty = true;
			fireConfigChanged();
		}

		/// <summary>
		/// For an existing name this replaces that filter's XPath rather than adding a second one.
		/// </summary>
		public void AddFilterXPath( string FilterName, string Path )
		{    
			if(_filters.Contains(FilterName))
			{
				((IDocFilter)_filters[FilterName]).XPathQuery = Path;
			}
			else
			{
				IDocFilter newFilter = new IDocFilter(FilterName);
				newFilter.XPathQuery = Path;
				_filters.Add(FilterName, newFilter);
			}
			dirty = true;
			fireConfigChanged();
		}

		/// <summary>
		/// Builds the element from its four parts and appends it to the shared XPathQueryConfig,
		/// whose change event is routed to xPathQueryConfig_OnConfigChanged.
		/// </summary>
		public XPathQueryElement AddXPathQueryElement(string NodeElementPath, string compareValue, string Op, string Connector)
		{
			XPathQueryElement newElement = new XPathQueryElement(NodeElementPath, compareValue, Op, Connector);
			_xPathFilter.OnConfigChanged += new EventHandler(xPathQueryConfig_OnConfigChanged);
			_xPathFilter.AddQueryElement(newElement);

			dirty = true;
			fireConfigChanged();
			return newElement;

		
		}

		/// <summary>
		/// Delegates in-place replacement to XPathQueryConfig.UpdateElement, which raises that
		/// object's own change event rather than calling fireConfigChanged here.
		/// </summary>
		public void ModifyQueryElement(XPathQueryElement oldElement, XPathQueryElement newElement)
		{
			_xPathFilter.UpdateElement(oldElement, newElement);
		}

		/// <summary>
		/// Returns null for an unknown name, because the Hashtable indexer yields null for a
		/// missing key.
		/// </summary>
		public IDocFilter GetFilter(string FilterName)
		{
			return (IDocFilter)_filters[FilterName];
		}

		/// <summary>
		/// An unknown name does nothing and raises no event.
		/// </summary>
		public void RemoveFilterValue( string FilterName, string Val )
		{
			if(_filters.Contains(FilterName))
			{
				IDocFilter filter = (IDocFilter)_filters[FilterName];
				filter.RemoveFilterValue(Val);

				//if there are no filters left, remove the name entry
				if(filter.FilterValues.Count == 0)
					_filters.Remove(FilterName);
				dirty = true;
				fireConfigChanged();
			}
		}

		public void RemoveFilter( string FilterName )
		{
			if(_filters.Contains(FilterName))
			{
				_filters.Remove(FilterName);
				dirty = true;
				fireConfigChanged();
			}
		}

		/// <summary>
		/// Splits a '+'-joined key into at most 20 parts, each becoming an XPathKey in a Simple
		/// component list; "A+B" yields two keys that print back as "A + B", and with more than 19
		/// '+' signs the 20th part keeps the rest of the text.
		/// </summary>
		public void AddObjectKey(string key)
		{
			char [] delimeter = new char[1];
			delimeter[0] = '+';
			string [] keyComponentArray = key.Split(delimeter, 20);
			IDocObjectKeyComponentList newList = new IDocObjectKeyComponentList();
			newList.Type = IDocObjectKeyComponentList.TypeEnum.Simple;
			foreach(string s in keyComponentArray)
			{
				XPathKey xPathKey = new XPathKey();
				xPathKey.XPath = s;
				newList.Add(xPathKey); 
			}
			AddComplexKey(newList);
		}

		public void RemoveObjectKey(string key)
		{
			// Removal matches by the stored object's Equals; the event below fires even when
			// nothing matched.
			objectKeys.Remove(key);
			fireConfigChanged();
		}

		public void AddComplexKey(object key)
		{
			objectKeys.Add(key);
			fireConfigChanged();
		}

		public void RemoveComplexKey(object key)
		{
			objectKeys.Remove(key);
			fireConfigChanged();
		}

		public void AddLinkTableOverride(string sapSource, string tableName)
		{
			linkTableOverrides[sapSource] = tableName;
			dirty = true;
			fireConfigChanged();
		}

		public void RemoveLinkTableOverride(string sapSource)
		{
			linkTableOverrides.Remove(sapSource);
			dirty = true;
			fireConfigChanged();
		}

		/// <summary>
		/// Falls back to the default table when the source has no override; with linkTable "T" and
		/// an override "S1" to "T1", source "S1" returns "T1" and any other source returns "T".
		/// </summary>
		public string GetLinkTable(string sapSource)
		{
			string source = linkTableOverrides[sapSource];
			if(source == null)
				source = linkTable;
			return source;
		}

		public NameValueCollection LinkTableOverrides
		{
			get{ return linkTableOverrides;}
		}

		/// <summary>
		/// Sends null event args, so handlers must not read e.
		/// </summary>
		public void fireConfigChanged()
		{
			if(OnConfigChanged != null)
			{
				OnConfigChanged(this, null);}
		}

		private void mapping_OnConfigChanged(object sender, System.EventArgs e)
		{
			fireConfigChanged();
		}


		private void xPathQueryConfig_OnConfigChanged(object sender, System.EventArgs e)
		{
			fireConfigChanged();
		}
				
		#region Mapping
		/// <summary>
		/// Pairs an SAP field and data path with a key type name and reports edits through its own
		/// OnConfigChanged, which the owning IDocInfo forwards.
		/// </summary>
		public class Mapping
		{
			private string sapField;
			private string onbaseKeyTypeName;
			private string sapDataPath;

			public event EventHandler OnConfigChanged;

			public Mapping(string sapField, string keyTypeName, string sapDataPath)
			{
				this.sapField = sapField;
				this.onbaseKeyTypeName = keyTypeName;
				this.sapDataPath = sapDataPath;
			}

			public string SapField
			{
				get{ return sapField;}
				set
				{
					string oldField = sapField;
					sapField = value;
					// The comparison is called on the old value, and the constructor stores its
					// arguments unchecked, so a mapping built with a null field throws here on its
					// first change.
					if(oldField.CompareTo(value) != 0)
						fireConfigChanged();
				}
			}

			public string KeyTypeName
			{
				get{ return onbaseKeyTypeName;}
				set
				{
					string oldKeyType = onbaseKeyTypeName;
					onbaseKeyTypeName = value;
					if(oldKeyType.CompareTo(value) != 0)
						fireConfigChanged();
				}
			}

			public string SAPDataPath
			{
				get
				{
					return sapDataPath;
				}
				set
				{
					string oldPath = sapDataPath;
					sapDataPath = value;
					if(oldPath.CompareTo(value) != 0)
						fireConfigChanged();
				}
			}

			private void fireConfigChanged()
			{
				if(OnConfigChanged != null)
				{
					OnConfigChanged(this, null);
				}
			}
		}
		#endregion
	}

}
