/*
 * Holds the metadata for one field of an entity type and converts it between four forms: a stored
 * entity-field item, an Element property bag, a pipe-delimited resource line, and a database row
 * written through EntityDataAccess. Setting SourceSpecification rebuilds a parsed token list, the
 * transient value manifest, whose shape depends on bits in TransientFlags. TransientFlags must
 * therefore be set before SourceSpecification, and every loader here follows that order.
 * FromResource may leave a related type unresolved, holding -1 and a pending type name, until
 * postResolveReferencedTypeName runs after the named types exist in the repository.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Security;
using Meldanix.Types;

using Entities = Meldanix.Entity;
using Meldanix.Localization;
using Meldanix.Entity.Common;

namespace Meldanix.Entity
{
	public class EntityField
	{
		/// <summary>
		/// Bit masks tested against TransientFlags: formula, concatenated string, resource-backed
		/// column, and persisted transient value.
		/// </summary>
		private const long FormulaFieldFlag = 0x20;
		private const long ConcatenatedStringFieldFlag = 0x40;
		private const long ResourceStringFieldFlag = 0x80;
		private const long PersistentStoredFlag = 0x10000;

		private EntityItem _sourceItem;
		/// <summary>
		/// Null unless the field is a formula or concatenation; rebuilt whenever
		/// SourceSpecification is assigned a non-empty value.
		/// </summary>
		private List<object> _transientValueManifest; // note: if you change the type here (SourceSpecification), be sure to check if it is referenced by coercion lib
		/// <summary>
		/// Set only by FromResource when the related type named in the resource is not yet in the
		/// repository; consumed by postResolveReferencedTypeName.
		/// </summary>
		private string _resourceReferencedTypeName;
		private string _displayName;

		private void populateTransientManifest()
		{
			// The formula bit is tested first, so a field with both the formula and concatenation
			// bits is parsed as a formula; with neither bit the manifest is dropped.
			if ((TransientFlags & FormulaFieldFlag) != 0 || (TransientFlags & ConcatenatedStringFieldFlag) != 0)
			{
				if (_transientValueManifest == null)
					_transientValueManifest = new List<object>();
				else
					_transientValueManifest.Clear();

				if ((TransientFlags & FormulaFieldFlag) != 0)
				{
					_transientValueManifest = ToPostfix(this.SourceSpecification);
				}
				else if ((TransientFlags & ConcatenatedStringFieldFlag) != 0)
				{
					_transientValueManifest = ToConcatenationList(this.SourceSpecification);
				}
			}
			else
			{
				_transientValueManifest = null;
			}
		}

		internal object Coerce(object rawValue)
		{
			// Non-string values pass through untouched; a string is parsed according to DataType,
			// and the original string is returned if parsing fails.
			var stringValue = rawValue as string;
			if (stringValue == null)
				return rawValue;

			object coerced;
			if (!Entities.Utility.TryParseValue(DataType, stringValue, out coerced))
				return rawValue;
			return coerced;
		}

		private static void makeItemIDField()
		{
		}

		static EntityField()
		{
			makeItemIDField();
		}

		public EntityField(EntityItem fieldItem)
		{
			this._sourceItem = fieldItem;
			// Reads each column of the stored field row; columns checked with ContainsKey below
			// may be absent from older rows.
			ID = fieldItem.GetLongValue("entityfieldnum");
			ColumnName = fieldItem.GetStringValue("etcolumnname");
			DisplayName = fieldItem.GetStringValue("etdisplayname");
			// An empty display name falls back to the column name, so DisplayName is never empty
			// when ColumnName is not.
			if (DisplayName.Length == 0)
			{
				DisplayName = ColumnName;
			}
			IsPrimary = (fieldItem.GetLongValue("isprimary") == 0) ? false : true;
			RelatedTypeID = fieldItem.GetLongValue("etrelatedtypenum");
			DataType = (EntityFieldType)(int)fieldItem.GetLongValue("etdatatypecode");
			Length = fieldItem.GetLongValue("etlength");
			Description = fieldItem.GetStringValue("etdescription");
			IsDependentRelation = (fieldItem.GetLongValue("dependentrelation") == 1);
			DataSetName = fieldItem.GetStringValue("etdatasetname");
			EnumerationName = fieldItem.GetStringValue("etenumeration");
			DefaultValue = fieldItem.GetStringValue("etdefaultvalue");
			// TransientFlags is read before SourceSpecification so the setter picks the right
			// manifest parser.
			TransientFlags = fieldItem.GetLongValue("istransient");
			Flags = fieldItem.GetLongValue("flags");
			SourceSpecification = fieldItem.GetStringValue("etsource");
			UsageType = (EntityFieldUsageType)fieldItem.GetLongValue("etusagetype");
			MaxNumKey = fieldItem.GetStringValue("etmaxnumkey");
			Visibility = (MetadataVisibility)fieldItem.GetLongValue("etvisibility");
			TrackChanges = fieldItem.GetBooleanValue("ettrackchanges");
			PublishedFieldNum = fieldItem.GetLongValue("etpublishedid");
			UIParameters = fieldItem.GetStringValue("etuiparameters");
			if (fieldItem.ContainsKey("etdisplayfiltertype"))
			{
				DisplayItemFilterType = (Meldanix.Common.Core.DisplayItemFilterType)(ulong)fieldItem.GetLongValue("etdisplayfiltertype");
			}
			if (fieldItem.ContainsKey("etmodulevisibility")) // this protects against when we create an EntityField before the database is updated.  e.g. entity engine core version, new Key CD
			{
				ModuleSuppressionMask = fieldItem.GetLongValue("etmodulevisibility");
			}
		}

		/// <summary>
		/// Builds a minimal in-memory field that is visible, editable and change-tracked, with no
		/// transient source.
		/// </summary>
		public EntityField(long id, string columnName, EntityFieldType dataType, long length)
		{
			ID = id;
			ColumnName = columnName;
			DisplayName = columnName;
			DataType = dataType;
			Length = length;
			Visibility = MetadataVisibility.VisibleAndEditable;
			TrackChanges = true;
		}

		/// <summary>
		/// Used only by FromResource, which fills every property itself.
		/// </summary>
		private EntityField()
		{
			TrackChanges = true;
		}

		public EntityField(Element fieldElement)
		{
			this.TrackChanges = true;
			UpdateFromElement(fieldElement);
		}

		public long TypeID { get; set; }

		public void UpdateFromElement(Element fieldElement)
		{
			ID = Convert.ToInt64(fieldElement["id"]);
			string displayName = "";
			if (fieldElement.ContainsProperty("etdisplayname"))
			{
				displayName = fieldElement["etdisplayname"].ToString();
			}
			ColumnName = (fieldElement["etcolumnname"]).ToString();
			DisplayName = displayName.Length == 0 ? ColumnName : displayName;

			// The textual type name is preferred; the numeric code is the fallback, and
			// FieldTypeFromLit accepts both forms. If both are empty, the type becomes ftInteger.
			string dataTypeLit = Utility.GetStringProperty(fieldElement, "datatypelit");
			if (dataTypeLit.Length == 0)
			{
				dataTypeLit = Utility.GetStringProperty(fieldElement, "etdatatypecode");
			}
			DataType = FieldTypeFromLit(dataTypeLit);
			Length = Convert.ToInt64(fieldElement["etlength"]);
			if (fieldElement.ContainsProperty("etrelatedtypenum"))
			{
				RelatedTypeID = Convert.ToInt64(fieldElement["etrelatedtypenum"]);
			}
			Flags = Convert.ToInt64(fieldElement["flags"]);
			if (fieldElement.ContainsProperty("istransient"))
			{
				TransientFlags = Convert.ToInt64(fieldElement["istransient"]);
				// The source text is only read here for transient fields, because the setter's
				// manifest build depends on the flags just read.
				if (TransientFlags != 0)
				{
					if (fieldElement.ContainsProperty("etsource"))
					{
						var source = fieldElement["etsource"];
						if (source != null)
							SourceSpecification = source.ToString();

					}
				}
			}
			else
				TransientFlags = 0;

			if (fieldElement.ContainsProperty("etusagetype"))
			{
				UsageType = (EntityFieldUsageType)(Convert.ToInt64(fieldElement["etusagetype"]));
			}

			if (fieldElement.ContainsProperty("etmaxnumkey"))
			{
				var etmaxnumkey = fieldElement["etmaxnumkey"];
				if (etmaxnumkey != null)
					MaxNumKey = etmaxnumkey.ToString();
			}

			if (fieldElement.ContainsProperty("etvisibility"))
			{
				Visibility = (MetadataVisibility)Convert.ToInt64(fieldElement["etvisibility"]);
			}

			if (fieldElement.ContainsProperty("etpublishedid"))
			{
				PublishedFieldNum = Convert.ToInt64(fieldElement["etpublishedid"]);
			}
			if (fieldElement.ContainsProperty("etuiparameters"))
			{
				var etuiparameters = fieldElement["etuiparameters"];
				if (etuiparameters != null)
					UIParameters = etuiparameters.ToString();
			}
			// Assigned again after TransientFlags is final, so the manifest reflects the current
			// flags even for non-transient fields.
			if (fieldElement.ContainsProperty("etsource"))
			{
				var etsource = fieldElement["etsource"];
				if (etsource != null)
					SourceSpecification = etsource.ToString();

			}
			if (fieldElement.ContainsProperty("etdefaultvalue"))
				DefaultValue = Utility.GetStringProperty(fieldElement, "etdefaultvalue");
			DataSetName = Utility.GetStringProperty(fieldElement, "etdatasetname");
			DisplayItemFilterType = (Meldanix.Common.Core.DisplayItemFilterType)Utility.GetNumericProperty(fieldElement, "etdisplayfiltertype");
			IsDependentRelation = Utility.GetBooleanProperty(fieldElement, "dependentrelation");
			if (fieldElement.ContainsProperty("etmodulevisibility"))
				ModuleSuppressionMask = Utility.GetNumericProperty(fieldElement, "etmodulevisibility");
			if (fieldElement.ContainsProperty("etdescription"))
				Description = Utility.GetStringProperty(fieldElement, "etdescription");
		}

		public string Description { get; private set; }

		public string UIParameters { get; set; }

		public string ColumnName { get; internal set; }

		/// <summary>
		/// A resource-string field (bit 0x80) stores its physical column name in
		/// SourceSpecification instead of ColumnName.
		/// </summary>
		internal string GetPhysicalColumnName()
		{
			if ((TransientFlags & ResourceStringFieldFlag) != 0)
			{
				return SourceSpecification;
			}
			return ColumnName;
		}

		public EntityFieldType DataType { get; private set; }

		public long Length { get; internal set; }

		/// <summary>
		/// The getter returns a translated string on every read, while the setter stores the raw
		/// text; ToResource uses the raw text.
		/// </summary>
		public string DisplayName { get { return Utility.CheckForStringTranslation(_displayName); } set { _displayName = value; } }

		public long ID { get; internal set; }

		public bool IsPrimary
		{
			get { return (UsageType == EntityFieldUsageType.Primary); }
			set { UsageType = EntityFieldUsageType.Primary; }
		}

		public bool IsRelatedTextKey
		{
			get { return (UsageType == EntityFieldUsageType.RelatedTextKey); }
			internal set { UsageType = EntityFieldUsageType.RelatedTextKey; }
		}

		public long TransientFlags { get; internal set; }

		/// <summary>
		/// True when bit 0x10000 is set; any transient field with this bit is also IsTransient.
		/// </summary>
		public bool IsPersistentTransient
		{
			get { return (TransientFlags & PersistentStoredFlag) != 0; }
		}

		public bool IsTransient
		{
			// True for any nonzero TransientFlags, including the persistence bit alone.
			get { return (TransientFlags != 0) ? true : false; }
		}

		public bool IsKey
		{
			get { return (UsageType == EntityFieldUsageType.Key); }
			internal set { UsageType = EntityFieldUsageType.Key; }
		}

		internal bool IsName
		{
			get { return (UsageType == EntityFieldUsageType.PrimaryTextualKey); }
			private set { UsageType = EntityFieldUsageType.PrimaryTextualKey; }
		}

		internal bool IsOptLock { get { return UsageType == EntityFieldUsageType.OptLockColumn; } }

		public string Name { get { return ColumnName; } }

		public long RelatedTypeID { get; set; }

		public string EnumerationName { get; set; }

		public bool IsDependentRelation { get; private set; }

		public string DataSetName { get; set; }

		public string DefaultValue { get; private set; }

		public long Flags { get; private set; }

		public long ModuleSuppressionMask { get; private set; }

		/// <summary>
		/// Bit 0x1 of Flags marks a non-nullable column; for example, Flags = 3 gives false and
		/// Flags = 2 gives true.
		/// </summary>
		public bool AllowNulls { get { return ((Flags & 0x0001) == 0); } }

		public string SourceSpecification
		{
			get { return _sourceSpecification; }
			private set
			{
				_sourceSpecification = value;
				// A null or empty source discards the manifest regardless of TransientFlags.
				if (!String.IsNullOrEmpty(_sourceSpecification))
				{
					populateTransientManifest();
				}
				else
				{
					_transientValueManifest = null;
				}
			}
		}

		public bool TrackChanges { get; set; }

		public long PublishedFieldNum { get; set; }

		/// <summary>
		/// Builds a hash from what's in UIParameters.  The format of the UIParameters is a string that begins
		/// with a token and a colon and contains keys and values separated by colons, and is parsed as follows:
		/// "[token]:[key]:[value];[key]:[value];..."  e.g. "NonIDOFieldHandling:AutodetectedEntityTypes:Folder;AutoFillFromIDOFields:AssociatedIDO;LoadNonIDOFieldLookupList:TRUE"
		/// </summary>
		/// <returns>A dictionary of the UIParameters for this field</returns>
		public Dictionary<string, string> GetUIParameterMap()
		{
			// The text is split on ';', and each term is split at its first ':' only. For
			// "NonIDOFieldHandling:AutodetectedEntityTypes:Folder", the key is
			// "NonIDOFieldHandling" and the value is "AutodetectedEntityTypes:Folder". Terms
			// without ':' are skipped, and a repeated key makes Dictionary.Add throw
			// ArgumentException.
			Dictionary<string, string> map = new Dictionary<string, string>();
			if (!StringUtils.IsNullOrEmpty(UIParameters))
			{
				string[] terms = UIParameters.Split(new char[] { ';' });
				foreach (string term in terms)
				{
					int i = term.IndexOf(':');
					if (i != -1)
					{
						string key = term.Substring(0, i);
						string value = term.Substring(i + 1);
						map.Add(key, value);
					}
				}
			}
			return map;
		}

		private System.Type _enumerationType; // needed for legacy dictionary utility
		private string _sourceSpecification;

		public System.Type Enumeration
		{
			get
			{
				// Resolved lazily and cached; Type.GetType returns null for an unknown name, so
				// the lookup is retried on the next read.
				if (_enumerationType == null && !(EnumerationName == null))
				{
					_enumerationType = System.Type.GetType(EnumerationName);
				}
				return _enumerationType;
			}
		}

		public bool IsEnumeration
		{
			get { return (EnumerationName != null && EnumerationName.Length > 0); }
		}

		public bool IsUserExtension { get; set; }

		public bool IsLocal { get; set; }

		public string MaxNumKey { get; private set; }

		public EntityFieldUsageType UsageType { get; private set; }

		public MetadataVisibility Visibility { get; private set; }

		public Meldanix.Common.Core.DisplayItemFilterType DisplayItemFilterType { get; private set; }

		internal enum FieldMaintenanceMode { None, Add, Update, Drop };
		internal FieldMaintenanceMode MaintenanceMode { get; set; }

		public List<object> TransientValueManifest
		{
			get { return _transientValueManifest; }
		}

		internal void ConvertToRelationship(long relatedTypeID)
		{
			RelatedTypeID = relatedTypeID;
		}

		internal string GetDataSetValue(TypeRepository repo, long valueid)
		{
			// A field without a data set yields an empty string instead of a lookup.
			if (string.IsNullOrEmpty(DataSetName))
				return "";

			string value = "";
			EntityItemList values = repo.GetDataSetValues(DataSetName);
			// Finds the data set row whose numeric value matches valueid and returns its name
			// column, or "" when no row matches.
			EntityItem item = values.FindByLongValue("etnumericvalue", valueid);
			if (item != null)
				value = item["etdatasetname"].ToString();
			return value;
		}

		internal DataType GetTranslatedDataType()
		{
			DataType dT = 0;
			// Maps field types to storage types: date and timestamp both become Timestamp, text
			// and memo become String, and bool is stored as Integer. Any other value throws.
			switch (this.DataType)
			{
				case EntityFieldType.ftInteger: dT = Meldanix.Data.DataType.Integer; break;
				case EntityFieldType.ftLong: dT = Meldanix.Data.DataType.Long; break;
				case EntityFieldType.ftNumeric: dT = Meldanix.Data.DataType.Numeric; break;
				case EntityFieldType.ftDate: dT = Meldanix.Data.DataType.Timestamp; break;
				case EntityFieldType.ftTimestamp: dT = Meldanix.Data.DataType.Timestamp; break;
				case EntityFieldType.ftText: dT = Meldanix.Data.DataType.String; break;
				case EntityFieldType.ftMemo: dT = Meldanix.Data.DataType.String; break;
				case EntityFieldType.ftBool: dT = Meldanix.Data.DataType.Integer; break;
				default:
					throw new Exception("Unknown EntityFieldType");
			}
			return dT;
		}

		public Element ToElement()
		{
			// ID is written under both "id" and "entityfieldnum", and the type is written as a
			// literal and twice as a number, so both UpdateFromElement and the item constructor
			// can read the result back.
			var retElement = new Element("Field")
			{
				["id"] = ID,
				["entityfieldnum"] = ID,
				["etdisplayname"] = DisplayName,
				["uidisplayname"] = Strings.GetString(DisplayName),
				["etcolumnname"] = ColumnName,
				["isprimary"] = IsPrimary,
				["etrelatedtypenum"] = RelatedTypeID,
				["datatypelit"] = DataType.ToString(),
				["datatype"] = (int)DataType,
				["etdatatypecode"] = (int)DataType,
				["etlength"] = Length,
				["etenumeration"] = EnumerationName,
				["isuserextension"] = IsUserExtension,
				["islocal"] = IsLocal,
				["etdescription"] = Description,
				["dependentrelation"] = (IsDependentRelation ? 1 : 0),
				["etdatasetname"] = DataSetName,
				["etdefaultvalue"] = DefaultValue,
				["istransient"] = TransientFlags,
				["etsource"] = SourceSpecification,
				["flags"] = Flags,
				["etvisibility"] = (int)Visibility,
				["etusagetype"] = (int)UsageType,
				["etmaxnumkey"] = MaxNumKey,
				["ettrackchanges"] = (TrackChanges ? 1 : 0),
				["etpublishedid"] = PublishedFieldNum,
				["etuiparameters"] = UIParameters,
				["etdisplayfiltertype"] = DisplayItemFilterType,
				["entitytypenum"] = TypeID,
				["etmodulevisibility"] = ModuleSuppressionMask
			};
			return retElement;
		}

		public string ToResource(TypeRepository repo)
		{
			// An unchanged display name is written as empty, so FromResource falls back to the
			// column name on reading.
			string displayName = (_displayName == ColumnName) ? "" : this._displayName;
			long id = 0;
			// Unpublished fields are written with id 0.
			if (PublishedFieldNum != 0)
			{
				id = PublishedFieldNum;
			}
			// The related type is written by name rather than id, so it can be resolved in another
			// repository; an unknown or missing type writes "".
			EntityType relTypeDef = repo.GetType(RelatedTypeID);
			string relType = (relTypeDef == null) ? "" : relTypeDef.Name;
			// Writes 21 pipe-separated positions after a leading '-', in the same order
			// FromResource reads them, ending with CRLF.
			return String.Format("-{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}|{12}|{13}|{14}|{15}|{16}|{17}|{18}|{19}|{20}\r\n",
				id,
				ColumnName,
				ResourceEntry.EscapeResourceData(displayName),
				((int)DataType),
				Length,
				relType,
				((int)UsageType),
				(IsDependentRelation ? 1 : 0),
				Flags,
				EnumerationName,
				ResourceEntry.EscapeResourceData(DataSetName),
				ResourceEntry.EscapeResourceData(DefaultValue),
				TransientFlags,
				ResourceEntry.EscapeResourceData(SourceSpecification),
				(int)Visibility,
				MaxNumKey,
				"", 	// was DisplayName prior to feb'08 (now fully stored in db)
				TrackChanges ? (long)1 : (long)0,
				(long)DisplayItemFilterType,
				ModuleSuppressionMask,
				UIParameters
			);
		}

		// this method deserializes fields that are plain strings (e.g. not template field strings like EntityField#.FieldName, hence the '-' prefixed ids)
		public static EntityField FromResource(TypeRepository repo, string resource)
		{
			// Positions 0 to 17 are required; positions 18 to 20 are optional and default when
			// absent.
			var ef = new EntityField();
			var se = new ResourceEntry(resource);
			var se_data = se.Data;
			ef.ID = se.GetLongAt(0);
			ef.ColumnName = se.GetStringAt(1);
			ef.DisplayName = se.GetStringAt(2);
			if (ef.DisplayName.Length == 0)
				ef.DisplayName = ef.ColumnName;
			string datatype = se.GetStringAt(3);
			// A type code that starts with a digit is numeric; otherwise it is a literal name
			// parsed by FieldTypeFromLit.
			if (Char.IsDigit(datatype[0]))
				ef.DataType = (EntityFieldType)(int)Convert.ToInt64(datatype);	// string(num) -> long -> type to be pre-compat with deprecated xml resource format
			else
				ef.DataType = FieldTypeFromLit(datatype);
			ef.Length = se.GetLongAt(4);
			string relType = se.GetStringAt(5);
			// NOTE: in Ascent, relations to bus objects aren't resolved until types are imported (Ascent capable clients always consume a whole package: importTypes.);  elsewhere, relations are OK to high/primary/business object types (which resolve immediately because they are part of first pass of types imported)
			if (relType.Length > 0)
			{
				// A value starting with a digit is taken as a type id; otherwise it is a type name
				// looked up in the repository.
				if (Char.IsDigit(relType[0]))
				{
					ef.RelatedTypeID = Convert.ToInt64(relType);
				}
				else
				{
					EntityType et = repo.GetType(relType);
					if (et == null)
					{
						ef._resourceReferencedTypeName = relType; // if et isn't known, tag it for update when it is
						ef.RelatedTypeID = -1; // because of datasets sometimes having ids of 0, this is notification to the series factory to reference it to the next available field
					}
					else
					{
						ef.RelatedTypeID = et.ID;
					}
				}
			}
			ef.UsageType = (EntityFieldUsageType)se.GetLongAt(6);
			ef.IsDependentRelation = se.GetBoolAt(7);
			ef.Flags = se.GetLongAt(8);
			ef.EnumerationName = se.GetStringAt(9);
			ef.DataSetName = se.GetStringAt(10);
			ef.DefaultValue = se.GetStringAt(11);
			// The flags come before the source text so the manifest parser is chosen correctly.
			ef.TransientFlags = se.GetLongAt(12);
			ef.SourceSpecification = se.GetStringAt(13);
			// Tabs in the stored source become carriage returns; the assignment runs the setter
			// again, so the manifest is rebuilt from the converted text.
			ef.SourceSpecification = ef.SourceSpecification.Replace('\t', '\r');
			ef.Visibility = (MetadataVisibility)se.GetLongAt(14);
			ef.MaxNumKey = se.GetStringAt(15);
			ef.Description = se.GetStringAt(16);
			ef.TrackChanges = se.GetBoolAt(17);
			ef.DisplayItemFilterType = (Meldanix.Common.Core.DisplayItemFilterType)se.GetOptionalLong(18, 0);
			// A data set name of exactly "0" means no data set.
			if ((ef.DataSetName.Length == 1) && ef.DataSetName[0] == '0')
				ef.DataSetName = "";
			ef.ModuleSuppressionMask = se.GetOptionalLong(19, 0);
			ef.UIParameters = se.GetOptionalString(20, "");
			return ef;
		}

		internal void postResolveReferencedTypeName(TypeRepository repo, long typeID)
		{
			// Acts only on a field left pending by FromResource: RelatedTypeID is not positive and
			// a type name is stored.
			if (RelatedTypeID > 0 || String.IsNullOrEmpty(_resourceReferencedTypeName))
				return;

			EntityType relEntityType = repo.GetType(_resourceReferencedTypeName);
			if (relEntityType == null) {
				// The pending name must now resolve; otherwise import stops with an exception
				// naming the type and the field.
				throw (new Exception(String.Format("Related type {0} not found for field {1}", _resourceReferencedTypeName, ColumnName)));
			}
			RelatedTypeID = relEntityType.ID;
			EntityType entityType = repo.GetType(typeID);
			// Records the related type as a dependency of the owning type identified by typeID.
			entityType.DependentTypes.Add(relEntityType);
		}

		public Element ToElement(TypeRepository tr, bool includeRelatedFields)
		{
			var retElement = ToElement();
			// Related fields are added one level deep using the parameterless ToElement, so nested
			// relations are not followed.
			if ((includeRelatedFields) && (RelatedTypeID != 0))
			{
				EntityType ett = tr.GetType(RelatedTypeID);
				ElementList el = new ElementList("RelatedFields");
				foreach (EntityField field in ett.Fields)
				{
					el.Add(field.ToElement());
				}
				retElement["relatedFields"] = el;
			}
			if (RelatedTypeID != 0)
			{
				retElement["etrelatedtypenum.etname"] = tr.GetType(RelatedTypeID).Name;
			}
			return retElement;
		}

		public static EntityFieldType FieldTypeFromLit(string lit)
		{
			// An empty literal defaults to ftInteger, and a leading digit is cast directly as a
			// numeric code.
			if (lit.Length == 0)
				return EntityFieldType.ftInteger;
			if (Char.IsDigit(lit[0]))
				return (EntityFieldType)(int)Convert.ToInt64(lit);

			// Matching ignores case; for example, "NVARCHAR" gives ftText and "money" gives
			// ftNumeric. Any unlisted name throws.
			switch (lit.ToLowerInvariant())
			{
				case "bigint":
				case "bit":
				case "smallint":
				case "tinyint":
				case "number":
				case "integer":
				case "int":
					return EntityFieldType.ftInteger;
				case "char":
				case "varchar":
				case "nchar":
				case "nvarchar":
					return EntityFieldType.ftText;
				case "ntext":
				case "text":
				case "clob":
				case "longvarchar":
					return EntityFieldType.ftMemo;
				case "time":
					return EntityFieldType.ftTimestamp;
				case "date":
					return EntityFieldType.ftDate;
				case "datetime":
				case "timestamp":
				case "timestamp(6)":
					return EntityFieldType.ftTimestamp;  // oracle's datetime and timestamp are both mapped to (toplevel entities' db fields to) DataType.Timestamp
				case "money":
				case "numeric":
				case "currency":
					return EntityFieldType.ftNumeric;
				case "bool":
				case "boolean":
					return EntityFieldType.ftBool;
				case "float":
					// "float" is mapped to ftLong rather than ftNumeric.
					return EntityFieldType.ftLong;
				case "identity":
					return EntityFieldType.ftInteger;
				default:
					throw new Exception("Unknown datatype: " + lit);
			}
		}

		public static EntityFieldUsageType UsageTypeFromLit(string lit)
		{
			// An empty literal means None, and a leading digit is cast as a numeric code. Names
			// match without regard to case; for example, "max num key" gives Primary.
			if (lit.Length == 0)
				return EntityFieldUsageType.None;
			if (Char.IsDigit(lit[0]))
				return (EntityFieldUsageType)Convert.ToInt64(lit);

			switch (lit.ToLowerInvariant())
			{
				case "none":
					return EntityFieldUsageType.None;
				case "max num key":
					return EntityFieldUsageType.Primary;
				case "name":
					return EntityFieldUsageType.PrimaryTextualKey;
				case "key":
					return EntityFieldUsageType.Key;
				default:
					throw new Exception("Unknown datatype: " + lit);
			}
		}

		internal void PersistAsNew(string dataSourceName)
		{
			EntityDataAccess eda = new EntityDataAccess(dataSourceName);
			TypeRepository repository = TypeRepository.GetRepository(dataSourceName);
			// ID is cleared before building the element so the insert carries id 0; the new key
			// returned by Insert becomes the field's ID.
			ID = 0;
			EntityType fieldType = repository.GetType("entityfield");
			Element element = ToElement();
			EntityItem item = fieldType.CreateItem(element);
			ID = eda.Insert(item);
		}

		/// <summary>
		/// This method converts an infix mathematical expression into a postfix expression.  Only
		/// long values and constant strings are currently supported as operands, but the
		/// operator set is extensive and the infix expression can take advantage of grouping,
		/// unary negation, etc.  Operators are as follows:
		/// "!=" - This produces an error if both operands are integers (long datatype) that convert
		/// from a well-formed integer string.  It produces a concatenation, otherwise.
		/// "&amp;" - Bitwise AND.
		/// "*" - multiply
		/// "+" - addition &amp; concatenation
		/// "-" - subtraction and unary negation
		/// "/" - division
		/// "^" - Bitwise XOR.
		/// "|" - Bitwise OR.
		/// </summary>
		private List<object> ToPostfix(string calculationString)
		{
			// Uses a shunting-yard pass: operands go straight to the output list, operators wait
			// on a stack until one of lower precedence or a '(' is reached. unaryNeg is true
			// wherever an operand is expected, so a '-' there starts a negative number instead of
			// subtracting. Tracing "2 + 3 * 4" gives [2, 3, 4, '*', '+'], and "3 - -2" gives [3,
			// -2, '-']. Each operator character is its own token, so "!=" yields '!' followed by
			// '='.
			Stack<char> opStack = new Stack<char>();
			StringBuilder atom = new StringBuilder(calculationString.Length);
			List<object> postfix = new List<object>();
			bool unaryNeg = true;
			foreach (char ch in calculationString)
			{
				switch (ch)
				{
					case '(':
						opStack.Push(ch);
						unaryNeg = true;
						break;
					case ')':
						// Flushes any pending operand, then moves operators to the output until
						// the matching '(' is reached, which is discarded; the parentheses must be
						// balanced.
						checkForOperandClose(postfix, atom);
						while (opStack.Peek() != '(')
							postfix.Add(opStack.Pop());
						opStack.Pop();
						unaryNeg = false;
						break;
					case '!':
					case '&':
					case '*':
					case '+':
					case '-':
					case '/':
					case '<':
					case '=':
					case '>':
					case '^':
					case '|':
						if ((ch == '-') && unaryNeg)
						{
							unaryNeg = false;
							atom.Append(ch);
						}
						else
						{
							checkForOperandClose(postfix, atom);
							char nextOp = ' ';
							while ((opStack.Count > 0) && ((nextOp = opStack.Peek()) != '('))
							{
								// Operators on the stack with higher or equal precedence are
								// popped, so operators of equal precedence group left to right.
								if (opPrecendence(nextOp) < opPrecendence(ch))
									break;
								postfix.Add(opStack.Pop());
							}
							opStack.Push(ch);
							unaryNeg = true;
						}
						break;
					case ' ':
						// A space only ends an operand; after an operand, a following '-' is
						// binary.
						if (checkForOperandClose(postfix, atom))
							unaryNeg = false;
						break;
					default:
						unaryNeg = false;
						atom.Append(ch);
						break;
				}
			}
			// The last operand is flushed and the remaining operators are emitted, innermost
			// first.
			checkForOperandClose(postfix, atom);
			while (opStack.Count > 0)
				postfix.Add(opStack.Pop());
			return postfix;
		}

		private long opPrecendence(char op)
		{
			// Higher numbers bind tighter: bitwise 1, '=' 2, comparisons 3, additive 4,
			// multiplicative 5, '!' 6. '(' and non-operators return 0.
			switch (op)
			{
				case '&':
				case '^':
				case '|': // bitwise, lowest priority
					return 1;
				case '=':
					return 2;
				case '<':
				case '>':
					return 3;
				case '+':
				case '-':
					return 4;
				case '*':
				case '/':
					return 5;
				case '!':
					return 6;
				default:
					break;
			}
			return 0;
		}

		private bool checkForOperandClose(List<object> postfix, StringBuilder operand)
		{
			if (operand.Length > 0)
			{
				string opString = operand.ToString();
				char firstCh = opString[0];
				// Tokens starting with a digit or '-' are tried first as long, then as double,
				// then kept as text; for example, "42" gives 42L, "1.5" gives 1.5, and "-x" stays
				// a string.
				if (char.IsDigit(firstCh) || (firstCh == '-'))
				{
					double opDouble = 0;
					long opInt = 0;
					if (Int64.TryParse(opString, out opInt))
						postfix.Add(opInt);
					else if (double.TryParse(opString, out opDouble))
						postfix.Add(opDouble);
					else
						postfix.Add(opString);
				}
				else
				{
					postfix.Add(opString);
				}
				// Clears the builder for the next operand; the return value tells the caller
				// whether an operand was emitted.
				operand.Length = 0;
				return true;
			}
			return false;
		}

		/// <summary>
		/// This method converts a simple concatenation string into a list of strings and constants,
		/// which will then be coalesced (with &amp; operator) by a special concatenation method.
		/// </summary>
		private List<object> ToConcatenationList(string source)
		{
			// Splits the source at '&' into literal and name tokens. Quoted text is kept with its
			// quotes, and spaces outside quotes are dropped, so "First Name" becomes "FirstName".
			// For example, "Name: " & FirstName gives ["\"Name: \"", "FirstName"].
			StringBuilder literal = new StringBuilder(source.Length);
			List<object> iL = new List<object>();
			int i = 0;
			while (i < source.Length)
			{
				char ch = source[i++];
				switch (ch)
				{
					case '\\':
						// Outside quotes, a backslash takes the next character literally, so "\&"
						// becomes part of the token instead of a separator.
						literal.Append(source[i++]);
						break;
					case '&':
						if (literal.Length > 0)
						{
							iL.Add(literal.ToString());
							literal.Length = 0;
						}
						break;
					case '"':
						if (literal.Length > 0)
						{
							iL.Add(literal.ToString());
							literal.Length = 0;
						}
						literal.Append(ch);
						// Inside quotes, a backslash is skipped and the character after it is
						// copied, which allows escaped quotes; the index then steps past the
						// closing quote.
						while ((i < source.Length) && (source[i] != '"'))
						{
							if (source[i] == '\\')
								i++;
							literal.Append(source[i++]);
						}
						i++;
						literal.Append(ch);
						iL.Add(literal.ToString());
						literal.Length = 0;
						break;
					case ' ':
						// Skip white space.
						break;
					default:
						literal.Append(ch);
						break;
				}
			}
			if (literal.Length > 0)
				iL.Add(literal.ToString());
			return iL;
		}

		public void Save(EntityDataAccess eda)
		{
			TypeRepository repository = TypeRepository.GetRepository(eda.DataSourceName);
			EntityType fieldType = repository.GetType("entityfield");
			Element element = ToElement();
			EntityItem item = fieldType.CreateItem(element);
			EntityType ownerType = repository.GetType(TypeID);
			EntityType contributorType = ownerType;
			// An existing field (positive ID) is updated in place; otherwise it is inserted and
			// registered with its owning type.
			if (ID > 0)
			{
				eda.Update(item);
			}
			else
			{
				eda.Insert(item);
				ID = item.ID;
				string columnName = item.GetStringValue("etcolumnname");
				// A '*' in the column name is replaced with the new ID and the item is saved
				// again; for example, "UDF*" with ID 1234 becomes "UDF1234".
				if (columnName.Contains("*"))
				{
					columnName = columnName.Replace("*", ID.ToString());
					item["etcolumnname"] = columnName;
					item.ID = ID;
					item.Save();
				}
				// Newly inserted fields are marked local and added to the owning type's field set
				// in the repository.
				IsLocal = true;
				repository.AddLocalFieldToType(contributorType, this);
			}
		}
	}
}
