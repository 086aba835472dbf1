/*
 * Maps the broker's application configuration section onto typed properties. These are a trace
 * level, a collection of data sources each with its own collection of operations, and settings for
 * accounts payable vendor lookups. GetConfiguration reads the section by its registered name. Each
 * property reads and writes the base property bag under its attribute name, and the configuration
 * system converts the string defaults to the declared types. Both collections key their elements
 * by Name, and DataSourceDefinition.GetOperation turns a missing operation into a
 * LOBBrokerException.
 */
using System;
using System.Configuration;
using System.Collections.Generic;

namespace Meldanix.Integrations.LOBBroker
{
	public class LOBBrokerConfigSection :
		ConfigurationSection
	{
		#region Constants
		/// <summary>
		/// Message templates; the first one takes the operation name in {0}.
		/// </summary>
		internal const string ERROR_UNKNOWN_OPERATION = "Operation '{0}' is unknown.";
		internal const string ERROR_INVALID_DATASOURCE = "Cannot specify both DLL and Relay endpoints.";
		#endregion
		#region Static Methods

		/// <summary>
		/// Casts the section registered under this name. ConfigurationManager.GetSection returns
		/// null when no such section exists, the cast then yields null, and callers have to check
		/// for it.
		/// </summary>
		public static LOBBrokerConfigSection GetConfiguration()
		{
			// get the Configuration 
			return (LOBBrokerConfigSection)ConfigurationManager.GetSection("Meldanix.Integrations.LOBBroker.LOBBrokerConfigSection");
		}
		#endregion

		/// <summary>
		/// The string default "0" is converted to the int 0 when the attribute is absent.
		/// </summary>
		[ConfigurationProperty("TraceLevel", IsRequired = false, DefaultValue = "0")]
		public int TraceLevelElement
		{
			get { return (int)base["TraceLevel"]; }
			set { base["TraceLevel"] = value; }
		}
		/// <summary>
		/// Separators for list attributes such as ParamsUsed, so "A, B;C" splits into three items.
		/// </summary>
		internal static char[] _SplitCharacters = new char[] { ',', ';' };
		[ConfigurationProperty("DataSources", IsRequired = false)]
		[ConfigurationCollection(typeof(DataSourceDefinitions), AddItemName = "DataSource")]
		public DataSourceDefinitions DataSources
		{
			get { return (DataSourceDefinitions)this["DataSources"]; }
			set { this["DataSources"] = value; }
		}

		[ConfigurationProperty("AccountsPayableAPI", IsRequired = false)]
		[ConfigurationCollection(typeof(AccountsPayableAPIElement), AddItemName = "AccountsPayableAPI")]
		public AccountsPayableAPIElement AccountsPayableAPI
		{
			get { return (AccountsPayableAPIElement)this["AccountsPayableAPI"]; }
			set { this["AccountsPayableAPI"] = value; }
		}
	}

	public class AccountsPayableAPIElement :
		ConfigurationElement
	{
		/// <summary>
		/// The defaults "3" here and "30" below become the ints 3 and 30 when the attributes are
		/// left out.
		/// </summary>
		[ConfigurationProperty("VendorCacheSearchMinChars", IsRequired = false, DefaultValue = "3")]
		public int VendorCacheSearchMinCharsElement
		{
			get { return (int)base["VendorCacheSearchMinChars"]; }
			set { base["VendorCacheSearchMinChars"] = value; }
		}

		[ConfigurationProperty("VendorCacheAutoCompleteResultsMax", IsRequired = false, DefaultValue = "30")]
		public int VendorCacheAutoCompleteResultsMaxElement
		{
			get { return (int)base["VendorCacheAutoCompleteResultsMax"]; }
			set { base["VendorCacheAutoCompleteResultsMax"] = value; }
		}

		/// <summary>
		/// The only required attribute of this element; the configuration system reports an error
		/// when the element is present without it.
		/// </summary>
		[ConfigurationProperty("VendorMasterLookupSequence", IsRequired = true)]
		public string VendorMasterLookupSequenceElement
		{
			get { return (string)base["VendorMasterLookupSequence"]; }
			set { base["VendorMasterLookupSequence"] = value; }
		}

		[ConfigurationProperty("VendorMasterKeyedLookupOp", IsRequired = false, DefaultValue = "GetVenMasterRecordbyVenIDNCompID")]
		public string VendorMasterKeyedLookupOpElement
		{
			get { return (string)base["VendorMasterKeyedLookupOp"]; }
			set { base["VendorMasterKeyedLookupOp"] = value; }
		}

		[ConfigurationProperty("VendorMasterLookupReturnMultiple", IsRequired = false, DefaultValue = "false")]
		public bool VendorMasterLookupReturnMultipleElement
		{
			get { return (bool)base["VendorMasterLookupReturnMultiple"]; }
			set { base["VendorMasterLookupReturnMultiple"] = value; }
		}

		[ConfigurationProperty("VendorCacheDebugFilter", IsRequired = false, DefaultValue = "")]
		public string VendorCacheDebugFilterElement
		{
			get { return (string)base["VendorCacheDebugFilter"]; }
			set { base["VendorCacheDebugFilter"] = value; }
		}
	}

	public class OperationElement :
		ConfigurationElement
	{

		[ConfigurationProperty("Name", IsRequired = true)]
		public string Name
		{
			get { return (string)base["Name"]; }
			set { base["Name"] = value; }
		}

		[ConfigurationProperty("ParamsUsed", IsRequired = false)]
		public string ParamsUsedElement
		{
			get { return (string)base["ParamsUsed"]; }
			set { base["ParamsUsed"] = value; }
		}

		[ConfigurationProperty("NoInputArg", DefaultValue = "false")]
		public bool NoInputArg
		{
			get { return (bool)base["NoInputArg"]; }
			set { base["NoInputArg"] = value; }
		}

		[ConfigurationProperty("CacheRefreshMinutes", DefaultValue = "0")]
		public int CacheRefreshMinutes
		{
			get { return (int)base["CacheRefreshMinutes"]; }
			set { base["CacheRefreshMinutes"] = value; }
		}

		[ConfigurationProperty("CacheRefreshUTCTime", IsRequired = false)]
		public string CacheRefreshUTCTime
		{
			get { return (string)base["CacheRefreshUTCTime"]; }
			set { base["CacheRefreshUTCTime"] = value; }
		}

		[ConfigurationProperty("CanonicalSchemaInputArg", DefaultValue ="true")]
		public bool CanonicalSchemaInputArg
		{
			get { return (bool)base["CanonicalSchemaInputArg"]; }
			set { base["CanonicalSchemaInputArg"] = value; }
		}

		[ConfigurationProperty("AnyObjectOutputArg", DefaultValue = "false")]
		public bool AnyObjectOutputArg
		{
			get { return (bool)base["AnyObjectOutputArg"]; }
			set { base["AnyObjectOutputArg"] = value; }
		}

		/// <summary>
		/// Builds a new list on every read by splitting ParamsUsedElement on comma or semicolon and
		/// trimming each item, so "Id, Name;Zip" gives ["Id", "Name", "Zip"]. Empty items are kept:
		/// "Id,,Zip" gives three entries with an empty middle one, and an empty attribute gives one
		/// empty string.
		/// </summary>
		public List<string> ParamsUsed
		{
			get
			{
				List<string> ret = new List<string>();
				string[] items = ParamsUsedElement.Split(LOBBrokerConfigSection._SplitCharacters );
				foreach( string item in items )
				{
					ret.Add(item.Trim());
				}
				return ret;
			}
		}
	}

	public class OperationElements :
		ConfigurationElementCollection
	{
		/// <summary>
		/// Sets LockItem to false before BaseAdd, so the collection is not locked when the element
		/// is added.
		/// </summary>
		public void Add(OperationElement ele)
		{
			LockItem = false;
			BaseAdd(ele);
		}

		/// <summary>
		/// Setting by position removes any element at that index and inserts the new one at the
		/// same index, so the order is kept.
		/// </summary>
		public OperationElement this[int index]
		{
			get
			{
				return BaseGet(index) as OperationElement;
			}
			set
			{
				if (BaseGet(index) != null)
				{
					BaseRemoveAt(index);
				}

				BaseAdd(index, value);
			}
		}

		/// <summary>
		/// The string key is the element's Name, which GetElementKey returns. Setting removes any
		/// element with that Name and appends the new one, so a replaced element moves to the end
		/// of the collection. Reading a Name that is not present gives null.
		/// </summary>
		new public OperationElement this[string responseString]
		{
			get { return (OperationElement)BaseGet(responseString); }
			set
			{
				if (BaseGet(responseString) != null)
					BaseRemoveAt(BaseIndexOf(BaseGet(responseString)));
				BaseAdd(value);
			}
		}

		/// <summary>
		/// Called by the configuration system for each Operation child element it reads.
		/// </summary>
		protected override ConfigurationElement CreateNewElement()
		{
			return new OperationElement();
		}

		/// <summary>
		/// Name is the key used by the string indexer and by GetOperation.
		/// </summary>
		protected override Object GetElementKey(ConfigurationElement element)
		{
			return ((OperationElement)element).Name;
		}
	}

	public class DataSourceDefinition :
		ConfigurationElement
	{
		/// <summary>
		/// Name is also this definition's key in DataSourceDefinitions and the value that
		/// IDataSource.Name returns.
		/// </summary>
		[ConfigurationProperty("Name", IsRequired = true)]
		public string Name
		{
			get { return (string)base["Name"]; }
			set { base["Name"] = value; }
		}

		[ConfigurationProperty("API_Type", IsRequired = false)]
		public string ApiType
		{
			get { return (string)base["API_Type"]; }
			set { base["API_Type"] = value; }
		}

		[ConfigurationProperty("API_DLL", IsRequired = false)]
		public string ApiDllPath
		{
			get { return (string)base["API_DLL"]; }
			set { base["API_DLL"] = value; }
		}

		[ConfigurationProperty("LOB_DLL", IsRequired = false)]
		public string LOBDllPath
		{
			get { return (string)base["LOB_DLL"]; }
			set { base["LOB_DLL"] = value; }
		}

		[ConfigurationProperty("LOB_RelayEndpoint", IsRequired = false)]
		public string LOBRelayEndpoint
		{
			get { return (string)base["LOB_RelayEndpoint"]; }
			set { base["LOB_RelayEndpoint"] = value; }
		}

		[ConfigurationProperty("Schemas_DLL", IsRequired = false)]
		public string SchemaDLLPath
		{
			get { return (string)base["Schemas_DLL"]; }
			set { base["Schemas_DLL"] = value; }
		}

		[ConfigurationProperty("UseUTCTimeCacheRefresh", IsRequired = false)]
		public bool UseUTCTimeCacheRefresh
		{
			get { return (bool)base["UseUTCTimeCacheRefresh"]; }
			set { base["UseUTCTimeCacheRefresh"] = value; }
		}

		/// <summary>
		/// Each data source carries its own operations collection, so two sources can define
		/// operations with the same Name.
		/// </summary>
		[ConfigurationProperty("Operations", IsRequired = false)]
		[ConfigurationCollection(typeof(OperationElements), AddItemName = "Operation")]
		public OperationElements Operations
		{
			get { return (OperationElements)this["Operations"]; }
			set { this["Operations"] = value; }
		}
		/// <summary>
		/// Looks the operation up by Name. When none matches, it throws a LOBBrokerException with a
		/// localized message and ErrorCode.ERROR_UNKNOWN_OPERATION instead of returning null.
		/// </summary>
		public OperationElement GetOperation(string opName)
		{
			OperationElement op = Operations[opName] as OperationElement;
			if (op == null)
				throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_UNKNOWN_OPERATION", opName), ErrorCode.ERROR_UNKNOWN_OPERATION);
			return op;
		}
	}

	/// <summary>
	/// Follows the same add, index and key rules as OperationElements, keyed by the data source
	/// Name.
	/// </summary>
	public class DataSourceDefinitions :
		ConfigurationElementCollection
	{
		public void Add(DataSourceDefinition def)
		{
			LockItem = false;
			BaseAdd(def);
		}

		public DataSourceDefinition this[int index]
		{
			get
			{
				return BaseGet(index) as DataSourceDefinition;
			}
			set
			{
				if (BaseGet(index) != null)
				{
					BaseRemoveAt(index);
				}

				BaseAdd(index, value);
			}
		}

		new public DataSourceDefinition this[string responseString]
		{
			get { return (DataSourceDefinition)BaseGet(responseString); }
			set
			{
				if (BaseGet(responseString) != null)
					BaseRemoveAt(BaseIndexOf(BaseGet(responseString)));
				BaseAdd(value);
			}
		}

		protected override ConfigurationElement CreateNewElement()
		{
			return new DataSourceDefinition();
		}

		protected override Object GetElementKey(ConfigurationElement element)
		{
			return ((DataSourceDefinition)element).Name;
		}
	}
}
