/*
 * Exposes and edits the workview generator settings kept in an ItemGenerator's repository data: an
 * application ID, a class ID and a list of per-attribute key-generation configurations. The
 * constructor makes sure a wfgeneratorwvobj data object exists, adding a fresh one if the item has
 * none. Attribute rows are wrapped lazily into AttributeConfiguration objects and cached. Each
 * setter changes the data objects and then reports the change through OnModifiedAsync with the
 * "WorkviewGenerator" source string. The nested AttributeConfiguration maps its properties onto
 * one row's fields and stores the value type as mutually exclusive flag bits.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Flags;
using Meldanix.Data;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
	public class WVItemGenerator
	{
		private ItemGenerator _itemGenerator;
		private RepositoryItemData _itemData;
		private wfgeneratorwvobj _wfgeneratorwvobj;
		private List<AttributeConfiguration> _attributeConfig;

		private string wvGenString = @"WorkviewGenerator";
		private object _lock = new object();


		public WVItemGenerator(ItemGenerator itemGenerator)
		{
			_itemGenerator = itemGenerator;
			_itemData = itemGenerator.RepositoryItemData;
			_wfgeneratorwvobj = _itemData.GetDataObject<wfgeneratorwvobj>();
			if (_wfgeneratorwvobj == null)
			{
				_wfgeneratorwvobj = new wfgeneratorwvobj();
				_itemData.AddDataObject(_wfgeneratorwvobj);
			}
		}

		/// <summary>
		/// Builds the IDs fresh from the stored database ids on every read, so changes made by
		/// SetWorkviewDataAsync show up at once.
		/// </summary>
		public ItemID ApplicationID => new ItemID(RepositoryItemType.RMServer, _wfgeneratorwvobj.rmapplicationid);
		public ItemID ClassID => new ItemID(RepositoryItemType.ADObjectTypeType, _wfgeneratorwvobj.classid);

		public IEnumerable<AttributeConfiguration> AttributeConfig
		{
			get
			{
				// Double-checked locking: the outer test skips the lock once the list exists, and
				// the inner test stops two threads from both building it.
				if (_attributeConfig == null)
				{
					lock (_lock)
					{
						if (_attributeConfig == null)
						{
							var attribConfigList = new List<AttributeConfiguration>();
							var wvAttributeConfig = _itemData.GetDataObjects<wfgenxwvobjattribconfig>();
							foreach (var attribConfig in wvAttributeConfig)
							{
								var wrapper = new AttributeConfiguration(attribConfig);
								attribConfigList.Add(wrapper);
							}
							_attributeConfig = attribConfigList;
						}
					}
				}
				return _attributeConfig;
			}
		}

		public Task SetAttributeConfigListAsync(List<AttributeConfiguration> attributeConfigList, CancellationToken cancellation)
		{
			// Removes every existing attribute row first, so the given list replaces the old one
			// rather than being appended to it.
			_itemData.RemoveDataObjectsOfType<wfgenxwvobjattribconfig>();
			var attributeConfigs = attributeConfigList.Select(o => o.DataObject);
			_itemData.AddDataObjects(attributeConfigs);
			// Clearing the cache makes the next AttributeConfig read rewrap the rows from the item
			// data.
			_attributeConfig = null;
			return OnModifyAsync(cancellation);
		}

		public Task SetWorkviewDataAsync(ItemID ApplicationID, ItemID ClassID, CancellationToken cancellation)
		{
			// Only DatabaseID is stored. The getters above rebuild the IDs with fixed types
			// RMServer and ADObjectTypeType, whatever type the passed IDs had.
			_wfgeneratorwvobj.rmapplicationid = ApplicationID.DatabaseID;
			_wfgeneratorwvobj.classid = ClassID.DatabaseID;
			return OnModifyAsync(cancellation);
		}

		private Task OnModifyAsync(CancellationToken cancellation)
		{
			return _itemGenerator.OnModifiedAsync(RepositoryItem.ChangeType.Unknown, wvGenString, cancellation);
		}

		public class AttributeConfiguration
		{
			wfgenxwvobjattribconfig _dbObject;

			/// <summary>
			/// The new row holds default values and stays out of the item data until it is passed
			/// in through SetAttributeConfigListAsync.
			/// </summary>
			public AttributeConfiguration()
			{
				_dbObject = new wfgenxwvobjattribconfig();
				
			}

			public AttributeConfiguration(wfgenxwvobjattribconfig dbObject)
			{
				_dbObject = dbObject;
				// Pads the prefix with trailing spaces up to the stored length, since whitespace
				// may have been trimmed in storage; e.g. prefix "AB" with length 4 becomes "AB  ".
				// A null prefix is left as it is.
				if (dbObject.genkeyprefix != null && dbObject.genkeyprefixlen > dbObject.genkeyprefix.Length)
				{
					dbObject.genkeyprefix = dbObject.genkeyprefix!.PadRight(Convert.ToInt32(dbObject.genkeyprefixlen));
				}
			}

			public ItemID TypeID
			{
				get
				{ 
					return new ItemID(RepositoryItemType.ADObjectTypeAttribute, _dbObject.attributeid); 
				}
				set
				{ 
					_dbObject.attributeid = value.DatabaseID;
				}
			}

			public string Constant
			{
				get
				{
					return _dbObject.genkeyconstant;
				}
				set
				{
					_dbObject.genkeyconstant = value;
				}
			}

			public long RangeStart
			{
				get
				{
					return _dbObject.genkeystartrange;
				}
				set
				{
					_dbObject.genkeystartrange = value;
				}
			}

			public long RangeEnd
			{
				get
				{
					return _dbObject.genkeyendrange;
				}
				set
				{
					_dbObject.genkeyendrange = value;
				}
			}

			public DateTime DateRangeStart
			{
				get
				{
					return _dbObject.genkeystartdaterange;
				}
				set
				{
					_dbObject.genkeystartdaterange = value;
				}
			}

			public DateTime DateRangeEnd
			{
				get
				{
					return _dbObject.genkeyenddaterange;
				}
				set
				{
					_dbObject.genkeyenddaterange = value;
				}
			}

			public string Prefix
			{
				get
				{
					return _dbObject.genkeyprefix;
				}
				set
				{
					_dbObject.genkeyprefix = value;
					// The stored length lets the constructor restore trailing spaces. For example,
					// "AB  " stores length 4, while a null or all-whitespace prefix stores 0.
					_dbObject.genkeyprefixlen = string.IsNullOrWhiteSpace(value) ? 0 : value.Length;
				}
			}

			public GeneratorValueTypes ValueType
			{
				get
				{
					// Flags are tested in a fixed order and the first one set wins. The setter
					// clears the other value-type bits, so normally only one is set.
					if (_dbObject.flags.IsFlagSet(WFGenXWVObjAttribConfig.GEN_VALUETYPE_CONSTANT))
					{
						return GeneratorValueTypes.Constant;
					}
					else if (_dbObject.flags.IsFlagSet(WFGenXWVObjAttribConfig.GEN_VALUETYPE_WV_SEQ))
					{
						return GeneratorValueTypes.WVSequence;
					}
					else if (_dbObject.flags.IsFlagSet(WFGenXWVObjAttribConfig.GEN_VALUETYPE_TIME))
					{
						return GeneratorValueTypes.Time;
					}
					else if (_dbObject.flags.IsFlagSet(WFGenXWVObjAttribConfig.GEN_VALUETYPE_DB_SEQ))
					{
						return GeneratorValueTypes.DatabaseSequence;
					}
					else if (_dbObject.flags.IsFlagSet(WFGenXWVObjAttribConfig.GEN_VALUETYPE_LOCATION))
					{
						return GeneratorValueTypes.Location;
					}
					else
					{
						return GeneratorValueTypes.Unknown; 
					}
				}
				set
				{
					// Unknown sets GEN_VALUETYPE_YEAR, which the getter does not test, so reading
					// it back yields Unknown. Any value not listed leaves the flags unchanged.
					switch (value)
					{
						case GeneratorValueTypes.Constant:
							_dbObject.flags = SetAttributeFlag(_dbObject.flags, WFGenXWVObjAttribConfig.GEN_VALUETYPE_CONSTANT);
							break;
						case GeneratorValueTypes.WVSequence:
							_dbObject.flags = SetAttributeFlag(_dbObject.flags, WFGenXWVObjAttribConfig.GEN_VALUETYPE_WV_SEQ);
							break;
						case GeneratorValueTypes.DatabaseSequence:
							_dbObject.flags = SetAttributeFlag(_dbObject.flags, WFGenXWVObjAttribConfig.GEN_VALUETYPE_DB_SEQ);
							break;
						case GeneratorValueTypes.Time:
							_dbObject.flags = SetAttributeFlag(_dbObject.flags, WFGenXWVObjAttribConfig.GEN_VALUETYPE_TIME);
							break;
						case GeneratorValueTypes.Location:
							_dbObject.flags = SetAttributeFlag(_dbObject.flags, WFGenXWVObjAttribConfig.GEN_VALUETYPE_LOCATION);
							break;
						case GeneratorValueTypes.Unknown:
							_dbObject.flags = SetAttributeFlag(_dbObject.flags, WFGenXWVObjAttribConfig.GEN_VALUETYPE_YEAR);
							break;
						default:
							break;
					}
				}
			}

			public bool IsPrefixSet
			{
				get
				{
					return _dbObject.flags.IsFlagSet(WFGenXWVObjAttribConfig.GEN_VALUETYPE_PREFIX);
				}
				set
				{
					// The prefix bit is separate from the value-type bits, and SetAttributeFlag
					// does not clear it.
					_dbObject.flags = _dbObject.flags.SetFlag(WFGenXWVObjAttribConfig.GEN_VALUETYPE_PREFIX, value);
				}
			}

			public bool UseTime
			{
				get
				{
					return _dbObject.flags.IsFlagSet(WFGenDocXFieldConfigFlags.UseTime);
				}
				set
				{
					_dbObject.flags = _dbObject.flags.SetFlag(WFGenDocXFieldConfigFlags.UseTime, value);
				}
			}

			public wfgenxwvobjattribconfig DataObject => _dbObject;

			/// <summary>
			/// Clears all six value-type bits and then sets only the requested one, leaving every
			/// other bit, such as prefix or UseTime, as it was.
			/// </summary>
			private long SetAttributeFlag(
				long flags,
				WFGenXWVObjAttribConfig flag)
			{
				// Clear out other flags
				flags = flags.SetFlag(WFGenXWVObjAttribConfig.GEN_VALUETYPE_CONSTANT, false);
				flags = flags.SetFlag(WFGenXWVObjAttribConfig.GEN_VALUETYPE_WV_SEQ, false);
				flags = flags.SetFlag(WFGenXWVObjAttribConfig.GEN_VALUETYPE_DB_SEQ, false);
				flags = flags.SetFlag(WFGenXWVObjAttribConfig.GEN_VALUETYPE_TIME, false);
				flags = flags.SetFlag(WFGenXWVObjAttribConfig.GEN_VALUETYPE_LOCATION, false);
				flags = flags.SetFlag(WFGenXWVObjAttribConfig.GEN_VALUETYPE_YEAR, false);

				// Set the flag we want to set
				return flags.SetFlag(flag, true);
			}
		}
	}
}
