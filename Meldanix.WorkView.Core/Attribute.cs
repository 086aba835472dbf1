/*
 * Wraps one rmattribute data row and exposes its columns, together with derived values such as the
 * storage column name, database type, data length and instance table name, while resolving related
 * objects through providers reached from the injected data-object helper under the given data
 * source name. Most getters read the wrapped row on every call, so they follow later changes to
 * it. Aggregate-target status, the read-only flag and the two lists of recalculation trigger
 * attributes are computed lazily and cached in private fields, so they reflect the class triggers
 * and transient manifest as they were on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    public class Attribute : BasicDataObjectContainer<rmattribute>, IAttribute, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        /// <summary>
        /// Left null until GetIsAggregateTarget runs; it sets this together with
        /// _isReadOnlyAggregateTarget, so the two are filled as a pair.
        /// </summary>
        private bool? _isAggregateTarget;
        private bool? _isReadOnlyAggregateTarget;
        /// <summary>
        /// Each array is filled once by its Get method and kept for the object's lifetime; null
        /// means not yet computed.
        /// </summary>
        private long[] _attributesCausingRecalculateForTransient;
        private long[] _attributesCausingRecalculateForTrigger;

        /// <summary>
        /// Both arguments are checked before anything is stored, because every provider lookup
        /// below goes through DataObjectHelper and is scoped by DataSourceName.
        /// </summary>
        public Attribute(string dataSourceName, rmattribute dataObject, IDataObjectHelper dataObjectHelper)
            : base(dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
            DataSourceName = dataSourceName;
            DataObjectHelper = dataObjectHelper;
        }

        private IDataObjectHelper DataObjectHelper { get; }

        private IProviderAccess ProviderAccess
        {
            get { return DataObjectHelper.ProviderAccess; }
        }

        private ILocalizedConfigItemProvider LocalizedConfigItemProvider
        {
            get { return DataObjectHelper.LocalizedConfigItemProvider; }
        }

        private IClassProvider ClassProvider
        {
            get { return ProviderAccess.ClassProvider; }
        }

        private IClassTriggerProvider ClassTriggerProvider
        {
            get { return ProviderAccess.ClassTriggerProvider; }
        }

        private IHelperObjectFactory HelperObjectFactory
        {
            get { return DataObjectHelper.HelperObjectFactory; }
        }

        private IAttributeService AttributeService
        {
            get { return DataObjectHelper.ServiceAccess.AttributeService; }
        }

        public string DataSourceName { get; private set; }

        public new rmattribute DataObject
        {
            get { return base.DataObject; }
        }

        [DatabaseColumn("attributeid")]
        public long ID
        {
            get { return DataObject.attributeid; }
            set { DataObject.attributeid = value; }
        }

        [DatabaseColumn("attributename")]
        public string Name
        {
            get { return DataObject.attributename; }
        }

        public string DisplayNameLocalized
        {
            get
            {
                // Asks for a translation of this attribute's ID and falls back to the stored
                // DisplayName when none exists.
                ILocalizedConfigItem localizedName = LocalizedConfigItemProvider.GetLocalizedName(DataSourceName, ConfigurationItemType.WorkViewAttribute, ID);
                if (localizedName == null)
                    return DisplayName;
                return localizedName.TranslatedValue;
            }
        }

        /// <summary>
        /// Built only from the ID, for example ID 42 gives "_42".
        /// </summary>
        public string Alias
        {
            get { return "_" + ID.ToString(); }
        }

        /// <summary>
        /// Resolved through the class provider on each access, so it depends on ClassID having been
        /// assigned.
        /// </summary>
        public IClass Class
        {
            get { return ClassProvider.FromID(DataSourceName, ClassID); }
        }

        /// <summary>
        /// Held on this instance rather than read from the wrapped row; it defaults to 0 until set,
        /// and Class, TableName and IsLongCharAttribute all depend on it.
        /// </summary>
        public long ClassID { get; set; }

        /// <summary>
        /// The prefix depends on both Type and IsLongCharAttribute, so an alphanumeric attribute
        /// can change column prefix when its length or class changes.
        /// </summary>
        public string ColumnName
        {
            get { return Meldanix.WorkView.Extensions.Extensions.AttributePrefix(Type, IsLongCharAttribute) + ID.ToString(); }
        }

        [DatabaseColumn("datalength")]
        public long DataLen
        {
            // Boolean always reports 2 and Float reports 6 unless the SpecifyFloatPrecision flag
            // is set; every other type uses the stored datalength.
            get
            {
                switch (Type)
                {
                    case AttributeType.Boolean:
                        return 2;
                    case AttributeType.Float:
                        if (!SpecifyFloatPrecision)
                            return 6;
                        return DataObject.datalength;
                    default:
                        return DataObject.datalength;
                }
            }
        }

        [DatabaseColumn("datasetid")]
        public long DataID
        {
            get { return DataObject.datasetid; }
        }

        public DataType DBType
        {
            // Alphanumeric maps to DataType.Long instead of String when IsLongCharAttribute holds;
            // unlisted types fall through to DataType.Long.
            get
            {
                switch (Type)
                {
                    case AttributeType.Boolean:
                        return DataType.Boolean;
                    case AttributeType.Float:
                        return DataType.Double;
                    case AttributeType.Date:
                    case AttributeType.DateTime:
                        return DataType.DateTime;
                    case AttributeType.Alphanumeric:
                        if (IsLongCharAttribute)
                            return DataType.Long;
                        return DataType.String;
                    case AttributeType.Currency:
                        return DataType.Decimal;
                    default:
                        return DataType.Long;
                }
            }
        }

        [DatabaseColumn("defaultvalue")]
        public string DefaultValue
        {
            get { return DataObject.defaultvalue; }
        }

        [DatabaseColumn("displayname")]
        public string DisplayName
        {
            get { return DataObject.displayname; }
        }

        [DatabaseColumn("extcolumnname")]
        public string ExtColumnName
        {
            get { return DataObject.extcolumnname; }
        }

        public bool FromObjectTable
        {
            get { return false; }
        }

        [DatabaseColumn("indextype")]
        public long IndexType
        {
            get { return DataObject.indextype; }
            set { DataObject.indextype = value; }
        }

        public bool IsStockAttribute
        {
            // Decided purely by ID, so any attribute whose ID is 100 or lower counts as stock.
            get { return ID <= 100; }
        }

        [DatabaseColumn("flags", 4L)]
        public bool IsSystemRequired
        {
            get { return FlagUtility.IsFlagSet(Flags, AttributeFlags.SystemRequired); }
        }

        [DatabaseColumn("rmmaskid")]
        public long AttributeMaskId
        {
            get { return DataObject.rmmaskid; }
        }

        [DatabaseColumn("maskflags")]
        public AttributeMaskFlags MaskFlags
        {
            get { return (AttributeMaskFlags)DataObject.maskflags; }
        }

        [DatabaseColumn("flags")]
        public AttributeFlags Flags
        {
            get { return (AttributeFlags)DataObject.flags; }
        }

        public IClass RelatedClass
        {
            get { return ClassProvider.FromID(DataSourceName, RelatedClassID); }
        }

        [DatabaseColumn("relatedclassid")]
        public long RelatedClassID
        {
            get { return DataObject.relatedclassid; }
        }

        public string TableName
        {
            // Instance table named per class, e.g. class 12 gives "dranerel.rmobjectinstance12".
            get { return "dranerel.rmobjectinstance" + ClassID.ToString(); }
        }

        [DatabaseColumn("btrackchanges")]
        public long TrackChanges
        {
            get { return DataObject.btrackchanges; }
        }

        [DatabaseColumn("datatype")]
        public AttributeType Type
        {
            get { return (AttributeType)DataObject.datatype; }
            set { DataObject.datatype = (long)value; }
        }

        [DatabaseColumn("transienttype", -1L)]
        public bool IsTransient
        {
            // Any nonzero transienttype counts as transient.
            get { return DataObject.transienttype != 0; }
        }

        [DatabaseColumn("transienttype", 1L)]
        public bool IsCalculation
        {
            // Only the low two bits are tested, for example transienttype 5 gives 5 & 3 = 1 and
            // counts as a calculation, while 3 does not.
            get { return (DataObject.transienttype & 3) == 1; }
        }

        [DatabaseColumn("initvectordata")]
        public string InitializationVector
        {
            get { return DataObject.initvectordata; }
        }

        public AttributeDataEncryptionType EncryptionType
        {
            get { return (AttributeDataEncryptionType)DataObject.encryptiontype; }
        }

        [DatabaseColumn("transienttype")]
        public TransientType TransientType
        {
            get { return (TransientType)DataObject.transienttype; }
        }

        public bool IsAggregateTarget
        {
            // The first read runs GetIsAggregateTarget and caches the result.
            get
            {
                if (!_isAggregateTarget.HasValue)
                    _isAggregateTarget = GetIsAggregateTarget();
                return _isAggregateTarget.Value;
            }
        }

        public bool IsReadOnlyAggregateTarget
        {
            // Goes through the same lazy path as IsAggregateTarget, which also fills
            // _isReadOnlyAggregateTarget, so .Value on both nullable fields is read only after the
            // shared initialisation.
            get
            {
                if (!_isAggregateTarget.HasValue)
                    _isAggregateTarget = GetIsAggregateTarget();
                return _isAggregateTarget.Value && _isReadOnlyAggregateTarget.Value;
            }
        }

        public bool IsLongCharAttribute
        {
            // Needs the owning Class lookup to check whether the class is external; for example an
            // alphanumeric attribute of length 300 on an internal class is long char, but the same
            // attribute on an external class is not.
            get { return Type == AttributeType.Alphanumeric && DataLen > 256 && !((IClassProperties)Class).IsExternal; }
        }

        public bool IsLongTextAttribute
        {
            get { return Meldanix.WorkView.Extensions.Extensions.IsLongTextAttribute(Type, DataLen); }
        }

        public bool IsEncrypted
        {
            get { return Meldanix.WorkView.Extensions.Extensions.IsEncrypted(Type); }
        }

        public long[] AttributesCausingRecalculate
        {
            // Transient attributes are checked first, so an attribute that is both transient and
            // an aggregate target reports its manifest dependencies, not its trigger dependencies.
            get
            {
                if (IsTransient)
                {
                    if (_attributesCausingRecalculateForTransient == null)
                        GetAttributesCausingTransientRecalculation();
                    return _attributesCausingRecalculateForTransient;
                }

                if (IsAggregateTarget)
                {
                    if (_attributesCausingRecalculateForTrigger == null)
                        GetIsAggregateTarget();
                    return _attributesCausingRecalculateForTrigger;
                }

                // Returns a new empty array when the attribute is neither transient nor an
                // aggregate target.
                return new List<long>().ToArray();
            }
        }

        public bool IsPersisted
        {
            // Non-transient attributes are persisted; transient ones are persisted only when the
            // Persisted flag is set.
            get { return TransientType == TransientType.None || FlagUtility.IsFlagSet(TransientType, TransientType.Persisted); }
        }

        [DatabaseColumn("flags", 2L)]
        public bool SpecifyFloatPrecision
        {
            get { return FlagUtility.IsFlagSet(Flags, AttributeFlags.SpecifyFloatPrecision); }
        }

        public long MinimumFloatPrecision
        {
            // Both precision bounds are looked up by Type through the attribute service on every
            // access.
            get { return AttributeService.GetMinPrecisionForType(Type); }
        }

        public long MaximumFloatPrecision
        {
            get { return AttributeService.GetMaxPrecisionForType(Type); }
        }

        [DatabaseColumn("bparentmustexist")]
        public long ParentMustExist
        {
            get { return DataObject.bparentmustexist; }
        }

        [DatabaseColumn("sourcespec")]
        public string SourceSpecification
        {
            get { return DataObject.sourcespec; }
        }

        public bool IsRelatedToClass(long classId)
        {
            // Only relation attributes can be related to a class.
            if (Type != AttributeType.Relation)
                return false;

            bool isRelated = false;
            // Checks in three steps: the related class itself, then the classes that extend it,
            // then each ancestor up its base class chain.
            if (RelatedClassID == classId)
            {
                isRelated = true;
            }
            else if (RelatedClassID > 0)
            {
                IClass relatedClass = ClassProvider.FromID(DataSourceName, RelatedClassID);
                // A match among the classes extending the related class also counts as related.
                if (relatedClass.IsExtendedBy.Find(classId) != null)
                    isRelated = true;

                if (!isRelated)
                {
                    while (relatedClass.BaseClass != null)
                    {
                        // Stops the walk when a class names itself as its base, which would
                        // otherwise loop forever.
                        if (relatedClass == relatedClass.BaseClass)
                            break;

                        relatedClass = relatedClass.BaseClass;
                        if (((ICoreObjectIndexedById)relatedClass).ID == classId)
                        {
                            isRelated = true;
                            break;
                        }
                    }
                }
            }
            return isRelated;
        }

        private bool GetIsAggregateTarget()
        {
            // The trigger list doubles as the computed marker, so the scan below runs at most once
            // per instance.
            if (_attributesCausingRecalculateForTrigger == null)
            {
                _isAggregateTarget = false;
                // Read-only starts as true and is cleared by any contributing trigger that allows
                // user edits.
                _isReadOnlyAggregateTarget = true;
                List<long> attributeIds = new List<long>();
                ICoreObjectList<IClassTrigger> classTriggers = ClassTriggerProvider.GetClassTriggers(DataSourceName);
                // Triggers used for attribute maintenance are skipped; non-bucketed triggers match
                // on their single target attribute ID, and bucketed ones match when this ID
                // appears among their bucket targets.
                IEnumerable<IClassTrigger> directTriggers = classTriggers.Where(x => !x.IsForAttributeMaintenance && !x.IsBucketed && x.TargetAddressAttributeID == DataObject.attributeid);
                IEnumerable<IClassTrigger> bucketedTriggers = classTriggers.Where(x => !x.IsForAttributeMaintenance && x.IsBucketed && x.BucketTargetAddressAttributeIDs.Any(y => y == DataObject.attributeid));

                foreach (IClassTrigger trigger in directTriggers.Concat(bucketedTriggers))
                {
                    _isAggregateTarget = true;
                    if (trigger.AllowUserEdits)
                        _isReadOnlyAggregateTarget = false;

                    // Recalculation IDs from all matching triggers are merged into one list
                    // without removing duplicates.
                    foreach (long attributeId in trigger.AttributesCausingRecalculate)
                        attributeIds.Add(attributeId);
                }

                // With no matching trigger the attribute is neither an aggregate target nor
                // read-only.
                if (!_isAggregateTarget.Value)
                    _isReadOnlyAggregateTarget = false;

                _attributesCausingRecalculateForTrigger = attributeIds.ToArray();
            }
            return _isAggregateTarget.Value;
        }

        public ITransientInfo TransientInfo { get; set; }

        private long[] GetAttributesCausingTransientRecalculation()
        {
            // The cache is assigned only after the whole manifest has been walked, so if an
            // exception is thrown the field stays null and the next access retries.
            if (_attributesCausingRecalculateForTransient == null)
            {
                List<long> attributeIds = new List<long>();
                try
                {
                    if (DataObject.transienttype != 0)
                    {
                        // Transient info is loaded from the helper factory on first need and kept
                        // in the public TransientInfo property.
                        if (TransientInfo == null)
                            TransientInfo = HelperObjectFactory.GetTransientInfo(this);

                        if (TransientInfo != null && TransientInfo.Manifest != null)
                        {
                            // Each manifest entry is read as a dotted address relative to this
                            // attribute's class, and every attribute along that address is
                            // collected; null entries are skipped.
                            foreach (object manifestEntry in TransientInfo.Manifest.AttributeManifest)
                            {
                                string address = manifestEntry.ToString();
                                DottedAddress dottedAddress = new DottedAddress(DataSourceName, Class, address, ProviderAccess);
                                foreach (IAttribute attribute in dottedAddress.GetAllDottedAddressAttributes())
                                {
                                    if (attribute != null)
                                        attributeIds.Add(attribute.ID);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is rethrown with this attribute's name and ID added to the
                    // message, and the original exception is kept as the inner exception.
                    throw new Exception(string.Format("Unable to determine attributes that cause recalculation for attribute {0} ({1}). Reason: {2}", Name, ID, ex.Message), ex);
                }
                _attributesCausingRecalculateForTransient = attributeIds.ToArray();
            }
            return _attributesCausingRecalculateForTransient;
        }
    }
}
