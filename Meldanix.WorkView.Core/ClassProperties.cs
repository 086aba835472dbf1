/*
 * Wraps one rmclass row as a read-only view of a WorkView class's settings, exposing most columns
 * directly and deriving boolean properties from bits of the flags column. Each DatabaseColumn
 * attribute pairs a property with the column it reads; where a second argument is given, it is the
 * bit mask that the getter tests within that column. Every getter reads the wrapped row at call
 * time, so a change to that row shows up on the next read. ExternalExtensionClassID is the only
 * property with a setter.
 */
using System;
using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core
{
	internal class ClassProperties : BasicDataObjectContainer<rmclass>, IClassProperties
	{
		/// <summary>
		/// Mask over the flags column that defines the class type; ClassType keeps only these bits.
		/// </summary>
		private const long ClassTypeMask = 50429976L;

		#region Constructors

		/// <summary>
		/// Builds a view over a freshly created rmclass, so every property reports whatever values
		/// a new rmclass starts with.
		/// </summary>
		public ClassProperties() : this(new rmclass())
		{ }

		public ClassProperties(rmclass dataObject) : base(dataObject)
		{ }

		#endregion

		#region Properties

		[DatabaseColumn("classid")]
		public long ID
		{
			get { return this.DataObject.classid; }
		}

		[DatabaseColumn("classname")]
		public string Name
		{
			get { return this.DataObject.classname; }
		}

		[DatabaseColumn("flags")]
		public ClassFlags Flags
		{
			// The stored long is cast straight to ClassFlags with no check, so bits that no enum
			// member names are kept and still reach the flag tests below.
			get { return (ClassFlags)this.DataObject.flags; }
		}

		/// <summary>
		/// The update permission counts only for ODBC external classes: with
		/// AllowUpdateForExternalClass set but ODBCExternal clear, for example on a linked external
		/// class, the result is false.
		/// </summary>
		public bool AllowUpdateForExternalClass
		{
			get
			{
				bool retFlag = false;

				if (FlagUtility.IsFlagSet(Flags, ClassFlags.ODBCExternal))
				{
					retFlag = FlagUtility.IsFlagSet(Flags, ClassFlags.AllowUpdateForExternalClass);
				}
				return retFlag;
			}
		}

		[DatabaseColumn("flags", (long)ClassFlags.AllowInMemoryFiltering)]
		public bool AllowInMemoryFiltering
		{
			get { return FlagUtility.IsFlagSet(Flags, ClassFlags.AllowInMemoryFiltering); }
		}

		[DatabaseColumn("bcacheodbc")]
		public long CacheODBC
		{
			get { return this.DataObject.bcacheodbc; }
		}

		/// <summary>
		/// Fixed value with no DatabaseColumn, not read from the row, so it is the same for every
		/// class whatever CacheODBC holds.
		/// </summary>
		public long CacheDuration
		{
			get { return 1000; } //CacheDuration Defaults to 1000 ms
		}

		[DatabaseColumn("flags", ClassTypeMask)]
		public ClassFlags ClassType
		{
			// Bits outside ClassTypeMask are dropped, so two classes whose flags differ only
			// outside the mask report the same ClassType.
			get { return Flags & (ClassFlags)ClassTypeMask; }
		}

		[DatabaseColumn("attrkeytypeid")]
		public long DefaultAttributeKeyTypeMap
		{
			get { return this.DataObject.attrkeytypeid; }
		}

		[DatabaseColumn("rmdescription")]
		public string Description
		{
			get { return this.DataObject.rmdescription; }
		}

		[DatabaseColumn("fallowdirectcreate")]
		public ClassDirectCreationType DirectCreationType
		{
			// Cast without a range check, so an unknown stored number yields an enum value that no
			// member names.
			get { return (ClassDirectCreationType)this.DataObject.fallowdirectcreate; }
		}

		[DatabaseColumn("classdisplayname")]
		public string DisplayName
		{
			get { return this.DataObject.classdisplayname; }
		}

		[DatabaseColumn("dynamicobjectnames")]
		public long DynamicObjectNames
		{
			get { return this.DataObject.dynamicobjectnames; }
		}

		[DatabaseColumn("encryptiontype")]
		public long EncryptionType
		{
			get { return this.DataObject.encryptiontype; }
		}

		/// <summary>
		/// Only a positive ID counts as a script; zero or a negative ID both mean none.
		/// </summary>
		public bool EventScriptExists { get { return EventScriptID > 0; } }

		[DatabaseColumn("eventscriptid")]
		public long EventScriptID
		{
			get { return this.DataObject.eventscriptid; }
		}

		[DatabaseColumn("extendsclassid")]
		public long ExtendsClassID
		{
			get { return this.DataObject.extendsclassid; }
		}

		public bool ExternalClassIsUnicode
		{
			get { return FlagUtility.IsFlagSet(Flags, ClassFlags.ExternalTableIsUnicode); }
		}

		[DatabaseColumn("exextendedclassid")]
		public long ExternalExtensionClassID
		{
			get { return this.DataObject.exextendedclassid; }
			// Writes straight into the wrapped row, the one place this class changes its data
			// object.
			set { this.DataObject.exextendedclassid = value; }
		}

		[DatabaseColumn("exttablename")]
		public string ExtTableName
		{
			get { return this.DataObject.exttablename; }
		}

		[DatabaseColumn("globalid")]
		public string GlobalID
		{
			get { return this.DataObject.globalid; }
		}

		[DatabaseColumn("bmismatchedids", 1L)]
		public bool HasNonMatchingAttrAndClassAttrIds
		{
			// Only the exact value 1 reads as true; any other stored value, such as 2, reads as
			// false.
			get { return this.DataObject.bmismatchedids == 1L; }
		}

		[DatabaseColumn("initvectordata")]
		public string InitializationVector
		{
			get { return this.DataObject.initvectordata; }
		}

		[DatabaseColumn("flags", (long)ClassFlags.AbstractBaseClass)]
		public bool IsAbstract
		{
			get { return FlagUtility.IsFlagSet(Flags, ClassFlags.AbstractBaseClass); }
		}

		[DatabaseColumn("flags", (long)ClassFlags.Association)]
		public bool IsAssociation
		{
			get { return FlagUtility.IsFlagSet(Flags, ClassFlags.Association); }
		}

		[DatabaseColumn("flags", (long)ClassFlags.ExtendableOnCreate)]
		public bool IsExtendableOnCreate
		{
			get { return FlagUtility.IsFlagSet(Flags, ClassFlags.ExtendableOnCreate); }
		}

		/// <summary>
		/// True when the class's data lives outside WorkView: ODBC, linked server, WCF, LOB broker or Unity script.
		/// </summary>
		[DatabaseColumn("flags", (long)(ClassFlags.ODBCExternal | ClassFlags.LinkedExternal | ClassFlags.UnityScriptSourced | ClassFlags.WCFExternal | ClassFlags.LOBBrokerExternal))]
		public bool IsExternal
		{
			// Any one of the five bits is enough; IsODBCExternal, IsLinkedExternal, IsWCFExternal
			// and IsLOBExternal below each test a single bit of the same set.
			get { return (Flags & (ClassFlags.ODBCExternal | ClassFlags.LinkedExternal | ClassFlags.UnityScriptSourced | ClassFlags.WCFExternal | ClassFlags.LOBBrokerExternal)) != 0; }
		}

		[DatabaseColumn("flags", (long)ClassFlags.LinkedExternal)]
		public bool IsLinkedExternal
		{
			get { return FlagUtility.IsFlagSet(Flags, ClassFlags.LinkedExternal); }
		}

		[DatabaseColumn("flags", (long)ClassFlags.LOBBrokerExternal)]
		public bool IsLOBExternal
		{
			get { return FlagUtility.IsFlagSet(Flags, ClassFlags.LOBBrokerExternal); }
		}

		[DatabaseColumn("flags", (long)ClassFlags.ODBCExternal)]
		public bool IsODBCExternal
		{
			get { return FlagUtility.IsFlagSet(Flags, ClassFlags.ODBCExternal); }
		}

		[DatabaseColumn("flags", (long)ClassFlags.WCFExternal)]
		public bool IsWCFExternal
		{
			get { return FlagUtility.IsFlagSet(Flags, ClassFlags.WCFExternal); }
		}

		[DatabaseColumn("itemtypenum")]
		public long Itemtypenum
		{
			get { return this.DataObject.itemtypenum; }
		}

		[DatabaseColumn("linkedserverdbname")]
		public string LinkedServerDBName
		{
			get { return this.DataObject.linkedserverdbname; }
		}

		[DatabaseColumn("linkedservername")]
		public string LinkedServerName
		{
			get { return this.DataObject.linkedservername; }
		}

		[DatabaseColumn("objnamepattern")]
		public string ObjNamePattern
		{
			get { return this.DataObject.objnamepattern; }
		}

		[DatabaseColumn("rmextodbcpassword")]
		public string ODBCPassword
		{
			get { return this.DataObject.rmextodbcpassword; }
		}

		[DatabaseColumn("rmextodbcsourcename")]
		public string ODBCSourceName
		{
			get { return this.DataObject.rmextodbcsourcename; }
		}

		[DatabaseColumn("rmextodbcusername")]
		public string ODBCUserName
		{
			get { return this.DataObject.rmextodbcusername; }
		}

		[DatabaseColumn("storerevisions")]
		public long StoreRevisions
		{
			get { return this.DataObject.storerevisions; }
		}

		[DatabaseColumn("flags", (long)ClassFlags.SupportsInstitutions)]
		public bool SupportsInstitutions
		{
			get { return FlagUtility.IsFlagSet(Flags, ClassFlags.SupportsInstitutions); }
		}

		[DatabaseColumn("btrackchanges")]
		public long TrackChanges
		{
			get { return this.DataObject.btrackchanges; }
		}

		[DatabaseColumn("btrackmemochanges")]
		public long TrackMemoChanges
		{
			get { return this.DataObject.btrackmemochanges; }
		}

		#endregion
	}
}
