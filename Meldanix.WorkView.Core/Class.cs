/*
 * Exposes one stored class record as an IClass: column values are read straight from the record
 * handed to the base class, and related lists such as attributes, triggers, folders and extensions
 * are fetched from providers on every property read, with nothing cached here. Inheritance is
 * followed by repeatedly looking up ExtendsClassID until a class with no parent is reached.
 * Creation and transform choices are built from extension and sibling classes, narrowed by the
 * user's Create rights, optionally replaced by a Unity script's result, and can be rendered as an
 * options XML string. Full-text queuing maps changed attribute IDs to catalogs and inserts pending
 * index items, including items for dependent objects found through a filter query.
 */
namespace Meldanix.WorkView.Core
{
    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Core;
    using Meldanix.Core.FullText;
    using Meldanix.Core.Security.CryptoFactory;
    using Meldanix.Logging;
    using Meldanix.Providers;
    using FenteLor;
    using Meldanix.Types;
    using Meldanix.WorkView;
    using Meldanix.WorkView.Attributes;
    using Meldanix.WorkView.Core.FilterQuery;
    using Meldanix.WorkView.Core.Unity.ScriptDescriptors;
    using Meldanix.WorkView.Data;
    using Meldanix.WorkView.Extensions;
    using Meldanix.WorkView.FilterQuery;
    using Meldanix.WorkView.Internal;
    using Meldanix.WorkView.Providers;
    using Meldanix.WorkView.Services;
    using Meldanix.WorkView.Solutions;
    using Meldanix.Workflow.PropertyBags;
    using Meldanix.Workflow.Unity;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Guard = Meldanix.Common.Guard;
    using AttributeType = Meldanix.WorkView.AttributeType;

    /// <summary>
    /// Members used here without a declaration, such as ID, Name, Flags, IsExternal and
    /// AllowUpdateForExternalClass, come through ClassProperties, which receives the record passed
    /// to the constructor.
    /// </summary>
    internal class Class : ClassProperties, IClass
    {
        /// <summary>
        /// Only GetAttributesForUserDefinedFilter uses this factory, building a resolver for the
        /// session's data source on each call.
        /// </summary>
        private readonly ISecurityResolverFactory _securityResolverFactory;

        /// <summary>
        /// The guards throw before any state is assigned, so a constructed instance always has a
        /// non-blank data source name and non-null helper, factory and object data access;
        /// dataObject itself is handed to the base constructor without a check here.
        /// </summary>
        public Class(string dataSourceName, rmclass dataObject, IDataObjectHelper dataObjectHelper, ISecurityResolverFactory securityResolverFactory, IObjectDataAccess objectDataAccess) : base(dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            Guard.VerifyArgumentNotNull(securityResolverFactory, nameof(securityResolverFactory));
            Guard.VerifyArgumentNotNull(objectDataAccess, nameof(objectDataAccess));

            DataSourceName = dataSourceName;
            DataObjectHelper = dataObjectHelper;
            _securityResolverFactory = securityResolverFactory;
            ObjectDataAccess = objectDataAccess;
        }

        /// <summary>
        /// Every provider and service below is re-resolved through DataObjectHelper on each access,
        /// so the helper passed to the constructor is the single route to all of them.
        /// </summary>
        private IApplicationProvider ApplicationProvider => ProviderAccess.ApplicationProvider;
        private IAttributeProvider AttributeProvider => ProviderAccess.AttributeProvider;
        private IClassDocTypeProvider ClassDocTypeProvider => ProviderAccess.ClassDocTypeProvider;
        private IClassProvider ClassProvider => ProviderAccess.ClassProvider;
        private IClassSecurityAttributeProvider ClassSecurityAttributeProvider => ProviderAccess.ClassSecurityAttributeProvider;
        private IClassTriggerProvider ClassTriggerProvider => ProviderAccess.ClassTriggerProvider;
        private IDataObjectHelper DataObjectHelper { get; }
        private IDocFolderProvider DocFolderProvider => ProviderAccess.DocFolderProvider;
        private IDocTypeAssociationProvider DocTypeAssociationProvider => ProviderAccess.DocTypeAssociationProvider;
        private IFilterProvider FilterProvider => ProviderAccess.FilterProvider;
        private IFilterQueryService FilterQueryService => ServiceAccess.FilterQueryService;
        private IFullTextAttributeProvider FullTextAttributeProvider => ProviderAccess.FullTextAttributeProvider;
        private ILegacyWorkView LegacyWorkView => DataObjectHelper.LegacyWorkView;
        private ILocalizedConfigItemProvider LocalizedConfigItemProvider => DataObjectHelper.LocalizedConfigItemProvider;
        private IObjectDataAccess ObjectDataAccess { get; }
        private IPropertyBagProvider PropertyBagProvider => DataObjectHelper.WorkflowProviderAccess.PropertyBagProvider;
        private IProviderAccess ProviderAccess => DataObjectHelper.ProviderAccess;
        private IResourceProvider ResourceProvider => ProviderAccess.ResourceProvider;
        private IServiceAccess ServiceAccess => DataObjectHelper.ServiceAccess;
        private IUnityScriptProvider UnityScriptProvider => ProviderAccess.UnityScriptProvider;
        private IUnityScriptService UnityScriptService => ServiceAccess.UnityScriptService;
        private IUserSecurityService UserSecurityService => DataObjectHelper.ServiceAccess.UserSecurityService;

        // ----- IClass Interface -----
        public string DataSourceName { get; private set; }

        public ICoreObjectList<IClassTrigger> Aggregates
        {
            // A new provider call on each read; callers that iterate the triggers several times
            // should keep the returned list.
            get { return ClassTriggerProvider.GetClassTriggersByClassID(DataSourceName, ID); }
        }

        public ICoreObjectList<IApplication> Applications
        {
            get { return ApplicationProvider.GetApplicationsThatShareClass(DataSourceName, ID); }
        }

        public ICoreObjectList<IAttribute> Attributes
        {
            // Each read asks the provider again, and many members below (HasCalculatedAttributes,
            // UniqueIndexAttribute, CreateAttributeValueList and more) read this property, so each
            // of them pays for a fresh lookup; GetAttributes(bool) passes false instead and adds
            // the extended class's list itself.
            get { return AttributeProvider.GetAttributesForClass(DataSourceName, ID, true); }
        }

        public IClass BaseClass
        {
            get
            {
                // Walks up the ExtendsClassID chain one lookup per level: for class 30 extending
                // 20, which extends 10 with ExtendsClassID 0, the loop loads 20, then 10, and
                // returns class 10; a class with no parent returns itself.
                IClass rootClass = this;

                while (rootClass.ExtendsClassID > 0)
                {
                    rootClass = ClassProvider.FromID(DataSourceName, rootClass.ExtendsClassID);
                    // A parent ID that the provider cannot resolve stops the walk with an
                    // exception naming this class, not the missing parent.
                    if (rootClass is null)
                    {
                        throw new Exception($"Could not find the 'Base' Class of Class: {this.Name} ({this.ID})");
                    }
                }

                return rootClass;
            }
        }

        [DatabaseColumn("bcacheodbc")]
        public long CacheODBC => DataObject.bcacheodbc;

        public long CacheDuration
        {
            get
            {
                // Clamps the stored value into 50..2880000 inclusive: a stored 0 or 30 returns 50,
                // 100 returns 100, and 3000000 returns 2880000.
                long newCacheDuration = DataObject.cacheduration;
                if (newCacheDuration <= 50)
                {
                    newCacheDuration = 50; // Lowest possible value in minutes
                }
                else if (newCacheDuration >= 2880000)
                {
                    newCacheDuration = 2880000; // Largest possible value in minutes, ~ 5 years
                }

                return newCacheDuration;
            }
        }

        public ICoreObjectList<IClassSecurityAttribute> ClassSecurityAttributes
        {
            get { return ClassSecurityAttributeProvider.GetClassSecurityAttributes(DataSourceName, ID); }
        }

        /// <summary>
        /// The property masks Flags down to the six external-source bits, so a class flagged
        /// ODBCExternal and AbstractBaseClass returns just ODBCExternal, and a non-external class
        /// returns an empty flag value; the attribute repeats the same mask as a long.
        /// </summary>
        [DatabaseColumn("flags", (long)(ClassFlags.ODBCExternal | ClassFlags.LinkedExternal | ClassFlags.EISSourced | ClassFlags.UnityScriptSourced | ClassFlags.WCFExternal | ClassFlags.LOBBrokerExternal))]
        public ClassFlags ClassType => (Flags & (ClassFlags.ODBCExternal | ClassFlags.LinkedExternal | ClassFlags.EISSourced | ClassFlags.UnityScriptSourced | ClassFlags.WCFExternal | ClassFlags.LOBBrokerExternal));

        public ICoreObjectList<IClass> ComponentClasses => ClassProvider.GetComponentClasses(DataSourceName, ID);

        public ICoreObjectList<IAttribute> CompositeKeyComponents => AttributeProvider.GetCompositeKeyAttributesForClass(DataSourceName, ID);

        [DatabaseColumn("attrkeytypeid")]
        public long DefaultAttributeKeyTypeMap => DataObject.attrkeytypeid;

        [DatabaseColumn("rmdescription")]
        public string Description => DataObject.rmdescription;

        [DatabaseColumn("fallowdirectcreate")]
        public ClassDirectCreationType DirectCreationType => (ClassDirectCreationType)DataObject.fallowdirectcreate;

        [DatabaseColumn("classdisplayname")]
        public string DisplayName => DataObject.classdisplayname;

        public string DisplayNameLocalized
        {
            get
            {
                // A found localized item wins even when its TranslatedValue is null or empty;
                // DisplayName is used only when the provider returns no item.
                ILocalizedConfigItem locItem = LocalizedConfigItemProvider.GetLocalizedName(DataSourceName, ConfigurationItemType.WorkViewClass, ID);
                return locItem != null ? locItem.TranslatedValue : DisplayName;
            }
        }

        [DatabaseColumn("dynamicobjectnames")]
        public long DynamicObjectNames => DataObject.dynamicobjectnames;

        [DatabaseColumn("encryptiontype")]
        public long EncryptionType => DataObject.encryptiontype;

        /// <summary>
        /// Only a positive script ID counts; zero or negative means no event script.
        /// </summary>
        public bool EventScriptExists => EventScriptID > 0;

        [DatabaseColumn("eventscriptid")]
        public long EventScriptID => DataObject.eventscriptid;

        [DatabaseColumn("extendsclassid")]
        public long ExtendsClassID => DataObject.extendsclassid;

        public bool ExternalClassIsUnicode => Flags.IsFlagSet(ClassFlags.ExternalTableIsUnicode);

        [DatabaseColumn("exextendedclassid")]
        public long ExternalExtensionClassID => DataObject.exextendedclassid;

        [DatabaseColumn("exttablename")]
        public string ExtTableName => DataObject.exttablename;

        /// <summary>
        /// Both lists pass the parent class ID and flags along with this ID so the provider can
        /// take in items of the classes this one inherits from.
        /// </summary>
        public ICoreObjectList<IDocFolder> Folders => DocFolderProvider.GetDocFoldersForClassAndInheritedClasses(DataSourceName, ID, ExtendsClassID, Flags);

        public ICoreObjectList<IDocTypeAssociation> Forms => DocTypeAssociationProvider.GetInheritedFormDocTypeAssociationsForClass(DataSourceName, ID, ExtendsClassID, Flags);

        /// <summary>
        /// The 0 argument is passed as is; GetFullTextAttributes(long) narrows this list to one
        /// catalog in memory.
        /// </summary>
        public ICoreObjectList<IFullTextAttribute> FullTextAttributes => FullTextAttributeProvider.GetFullTextAttributes(DataSourceName, ID, 0);

        /// <summary>
        /// Keyed by attribute ID; QueueObjectForFullText looks changed attribute IDs up in this
        /// map, and IsFullTextIndexed is true only when it has at least one entry.
        /// </summary>
        public IDictionary<long, ICoreObjectList<IFullTextAttribute>> FullTextAttributesMap => FullTextAttributeProvider.GetAttribute2FullTextAttributeMapForClass(DataSourceName, ID);

        [DatabaseColumn("globalid")]
        public string GlobalID => DataObject.globalid;

        /// <summary>
        /// Loads the full attribute list on every call just to test IsTransient.
        /// </summary>
        public bool HasCalculatedAttributes => Attributes.Any(a => a.IsTransient);

        public bool HasCompositeKey => CompositeKeyComponents.Count > 0;

        /// <summary>
        /// Only a stored 1 is true; 0 and any other value read as false.
        /// </summary>
        [DatabaseColumn("bmismatchedids", 1)]
        public bool HasNonMatchingAttrAndClassAttrIds => DataObject.bmismatchedids == 1;

        [DatabaseColumn("initvectordata")]
        public string InitializationVector => DataObject.initvectordata == null ? null : DataObject.initvectordata;

        [DatabaseColumn("flags", (long)ClassFlags.AbstractBaseClass)]
        public bool IsAbstract => Flags.IsFlagSet(ClassFlags.AbstractBaseClass);

        [DatabaseColumn("flags", (long)ClassFlags.Association)]
        public bool IsAssociation => Flags.IsFlagSet(ClassFlags.Association);

        [DatabaseColumn("flags", (long)ClassFlags.ExtendableOnCreate)]
        public bool IsExtendableOnCreate => Flags.IsFlagSet(ClassFlags.ExtendableOnCreate);

        /// <summary>
        /// Runs the IsExtendedBy provider query each time just to test the count.
        /// </summary>
        public bool IsExtended => IsExtendedBy.Count > 0;

        /// <summary>
        /// The external extension ID is passed too, so the list may hold classes whose
        /// ExtendsClassID is not this ID; both GetExtensionClasses overloads therefore re-check
        /// ExtendsClassID == ID before keeping a class.
        /// </summary>
        public ICoreObjectList<IClass> IsExtendedBy => ClassProvider.GetExtendedBy(DataSourceName, ID, ExternalExtensionClassID);

        public bool IsFullTextIndexed => FullTextAttributesMap.Count > 0;

        [DatabaseColumn("flags", (long)ClassFlags.LinkedExternal)]
        public bool IsLinkedExternal => Flags.IsFlagSet(ClassFlags.LinkedExternal);

        [DatabaseColumn("flags", (long)ClassFlags.LOBBrokerExternal)]
        public bool IsLOBExternal => Flags.IsFlagSet(ClassFlags.LOBBrokerExternal);

        [DatabaseColumn("flags", (long)ClassFlags.ODBCExternal)]
        public bool IsODBCExternal => Flags.IsFlagSet(ClassFlags.ODBCExternal);

        /// <summary>
        /// Scans the attribute list through UniqueIndexAttribute on each call.
        /// </summary>
        public bool IsUniqueIndexed => UniqueIndexAttribute != null;

        [DatabaseColumn("flags", (long)ClassFlags.WCFExternal)]
        public bool IsWCFExternal => Flags.IsFlagSet(ClassFlags.WCFExternal);

        [DatabaseColumn("itemtypenum")]
        public long Itemtypenum => DataObject.itemtypenum;

        [DatabaseColumn("linkedserverdbname")]
        public string LinkedServerDBName => DataObject.linkedserverdbname;

        [DatabaseColumn("linkedservername")]
        public string LinkedServerName => DataObject.linkedservername;

        public string NormalizedODBCPassword
        {
            get
            {
                // Returns an empty string, not null, when no password is stored or the class is
                // not flagged ODBCExternal, so a leftover password on a non-ODBC class is never
                // decrypted.
                if (string.IsNullOrWhiteSpace(DataObject.rmextodbcpassword) || !IsODBCExternal)
                {
                    return string.Empty;
                }

                // Decryption runs on each read: the stored ciphertext, the init vector column as
                // entropy and the encryption type column as algorithm ID are handed to a crypto
                // helper built for this data source and the external ODBC context.
                CryptoProperties properties = new CryptoProperties();
                properties.EncryptedValue = DataObject.rmextodbcpassword;
                properties.Entropy = DataObject.initvectordata;
                properties.AlgorithmID = DataObject.encryptiontype;
                return CryptoHelper.CreateCryptoHelper(DataSourceName, Meldanix.CryptoContext.WorkView_EXTODBC).Decrypt(properties);
            }
        }

        /// <summary>
        /// Passes this class object itself, not just its ID, to the notification provider.
        /// </summary>
        public ICoreObjectList<ISystemNotification> Notifications => DataObjectHelper.ProviderAccess
                .NotificationProvider.GetNotifications(DataSourceName, this);

        /// <summary>
        /// The raw ObjNamePattern is passed along with the class identity so the legacy layer can
        /// build the localized auto name.
        /// </summary>
        public string ObjectNamePatternLocalized => DataObjectHelper.LegacyWorkView
                .GetLocalizedAutoName(DataSourceName, ConfigurationItemType.WorkViewClass, ID, ObjNamePattern);

        [DatabaseColumn("objnamepattern")]
        public string ObjNamePattern => DataObject.objnamepattern;

        [DatabaseColumn("rmextodbcpassword")]
        public string ODBCPassword => DataObject.rmextodbcpassword;

        [DatabaseColumn("rmextodbcsourcename")]
        public string ODBCSourceName => DataObject.rmextodbcsourcename;

        [DatabaseColumn("rmextodbcusername")]
        public string ODBCUserName => DataObject.rmextodbcusername;

        public long RootClassID
        {
            get
            {
                // Same upward walk as BaseClass but returns only the ID: with 30 extending 20
                // extending 10, the result is 10; a class with ExtendsClassID 0 returns its own
                // ID.
                IClass rootClass = this;

                while (rootClass.ExtendsClassID > 0)
                {
                    rootClass = ClassProvider.FromID(DataSourceName, rootClass.ExtendsClassID);
                    // An unresolvable parent ID throws rather than returning a partial root.
                    if (rootClass is null)
                    {
                        throw new Exception($"Could not find the 'Root' ClassID of Class: {this.Name} ({this.ID})");
                    }
                }

                return rootClass.ID;
            }
        }

        public ICoreObjectList<IClass> SiblingClasses => ClassProvider.GetSiblingClasses(DataSourceName, ID, ExtendsClassID);

        [DatabaseColumn("storerevisions")]
        public long StoreRevisions => DataObject.storerevisions;

        [DatabaseColumn("flags", (long)ClassFlags.SupportsInstitutions)]
        public bool SupportsInstitutions => Flags.IsFlagSet(ClassFlags.SupportsInstitutions);

        [DatabaseColumn("btrackchanges")]
        public long TrackChanges => DataObject.btrackchanges;

        [DatabaseColumn("btrackmemochanges")]
        public long TrackMemoChanges => DataObject.btrackmemochanges;

        public IAttribute UniqueIndexAttribute
        {
            get
            {
                // Returns the first attribute, in Attributes order, whose IndexType equals 2, or
                // null when none matches; later matches are ignored.
                IAttribute rv = null;

                foreach (IAttribute attribute in Attributes)
                {
                    if (attribute.IndexType == 2)
                    {
                        rv = attribute;
                        break;
                    }
                }

                return rv;
            }
        }

        public ICoreObjectList<IUnityScript> UnityScripts => UnityScriptProvider.GetUnityScripts(DataSourceName, ObjectType.Class, ID);

        public ICoreObjectList<IClassTrigger> ValidationAggregates
        {
            get { return ClassTriggerProvider.GetValidationClassTriggersByClassID(DataSourceName, ID); }
        }

        public bool IsAnyFlagSet(ClassFlags flag)
        {
            // Tests the raw flags column with a bitwise AND, so a combined mask is true when any
            // one bit matches: asking for ODBCExternal | WCFExternal returns true for a class
            // flagged only WCFExternal.
            return ((DataObject.flags & Convert.ToInt64(flag)) != 0);
        }

        public bool CanExtend(long classId)
        {
            // True only when classId is among this class's component classes, which are fetched
            // again on each call.
            return (ComponentClasses.Find(classId) != null);
        }

        public bool CheckForRelationship(IClass relatedClass)
        {
            // The related class's component list is fetched once before the loop; only Relation
            // attributes are considered, and the scan stops at the first one pointing at
            // relatedClass or any of its component classes.
            Guard.VerifyArgumentNotNull(relatedClass, nameof(relatedClass));

            var componentClasses = relatedClass.ComponentClasses;
            bool rv = false;
            foreach (IAttribute attr in this.Attributes)
            {
                if (attr.Type == AttributeType.Relation)
                {
                    if ((attr.RelatedClassID == relatedClass.ID) || (componentClasses.Find(attr.RelatedClassID) != null))
                    {
                        rv = true;
                        break;
                    }
                }
            }

            return rv;
        }

        public IAttributeValueList CreateAttributeValueList(ISession session)
        {
            // Produces one blank value per attribute, built with an empty string, 0 and null, so
            // the list length equals the attribute count.
            IAttributeValueList attrValues = new AttributeValueList();

            foreach (IAttribute attribute in this.Attributes)
            {
                attrValues.Add(AttributeValue.CreateAttributeValue(session, attribute, "", 0, null));
            }

            return attrValues;
        }

        public IAttributeValueList CreateDefaultAttributeValues(ISession session, IAttributeValueList pendingAttributeValues = null, bool leaveBaseClassAttributesAlone = true)
        {
            // By default only attributes declared on this class (ClassID equal to ID) get
            // defaults; passing false for leaveBaseClassAttributesAlone includes inherited ones,
            // and attributes for which the utility returns null are left out, so the result may be
            // shorter than the attribute list.
            IAttributeValueList retVal = new AttributeValueList();
            foreach (IAttribute attribute in this.Attributes)
            {
                if (!leaveBaseClassAttributesAlone || attribute.ClassID == this.ID)
                {
                    IAttributeValue value = DataObjectHelper.WorkViewUtility.CreateDefaultAttributeValue(session, ObjectDataAccess, attribute, pendingAttributeValues);
                    if (value != null)
                    {
                        retVal.Add(value);
                    }
                }
            }
            return retVal;
        }

        public string CreationOptions(ISession session, IObject parentObject)
        {
            // The abstract flag decides whether this class itself is written first in the XML; an
            // abstract class is never offered as a choice.
            bool thisIsExtendable = IsAnyFlagSet(ClassFlags.AbstractBaseClass);
            // GetCreationOptions throws for an abstract class that is not extendable on create, so
            // this method throws in that case too.
            ICoreObjectList<IClass> classes = GetCreationOptions(session, parentObject);
            return createOptionsXML(session, classes, !thisIsExtendable);
        }

        /// <summary>
        /// Expects an association class and a base class ID; a positive baseClassId must resolve,
        /// otherwise the guard throws an argument exception naming baseClassId.
        /// </summary>
        public long GetAssociatedClassId(long baseClassId)
        {
            // Only call this function on an Extended Class.
            IClass baseClass = null;
            if (baseClassId > 0)
            {
                baseClass = ClassProvider.FromID(DataSourceName, baseClassId);
                Guard.VerifyArgumentNotNull(baseClass, nameof(baseClassId));
            }

            long relatedClassId = 0;
            var attributes = Attributes;

            // Find the Related Class that is not the Base Class.
            foreach (IAttribute attr in attributes)
            {
                if (attr.RelatedClassID > 0)
                {
                    if ((baseClassId == 0) || !baseClass.CanExtend(attr.RelatedClassID))
                    {
                        relatedClassId = attr.RelatedClassID;
                        break;
                    }
                }
            }

            // No other related class was found, so the association is taken to point at the base
            // class on both sides, for example two attributes both relating to class 10 with
            // baseClassId 10 return 10.
            if (relatedClassId == 0)
            {
                // Find all of the Classes with Reference Attributes to BaseClass
                List<IAttribute> extendingAttributes = new List<IAttribute>();
                foreach (IAttribute attr in attributes)
                {
                    if (attr.RelatedClassID == baseClassId)
                    {
                        extendingAttributes.Add(attr);
                    }
                }

                if (extendingAttributes.Count < 2)
                {
                    // Fewer than two attributes referencing the base is only logged; the method
                    // still returns baseClassId below, and with baseClassId 0 and no related
                    // attributes the result is 0.
                    ErrorViewerWriter.WriteMessage("Failed to find complimentary ClassId in assocation Class.");
                }

                relatedClassId = baseClassId;
            }

            return relatedClassId;
        }

        public ICoreObjectList<IDocTypeAssociation> GetAssociations(AssociationType associationType)
        {
            // Provider lookup per call, filtered by both class ID and association type.
            return DocTypeAssociationProvider.GetDocTypeAssociationsForClassAndType(DataSourceName, ID, associationType);
        }

        public ICoreObjectList<IAttribute> GetAttributes()
        {
            // Same as passing true: the extended class's attributes first, then this class's own.
            return GetAttributes(true);
        }

        public ICoreObjectList<IAttribute> GetAttributes(bool includeClassAttributesThisClassExtends)
        {
            CoreObjectList<IAttribute> attributes = new CoreObjectList<IAttribute>();
            // The parent's full Attributes list is added before this class's own attributes, so
            // callers see inherited attributes first; with ExtendsClassID 0 or the flag false only
            // this class's list is returned.
            if (includeClassAttributesThisClassExtends && this.ExtendsClassID > 0)
            {
                IClass classThisClassExtends = ClassProvider.FromID(DataSourceName, ExtendsClassID);
                attributes.AddRange(classThisClassExtends.Attributes);
            }
            attributes.AddRange(AttributeProvider.GetAttributesForClass(DataSourceName, ID, false));
            return attributes;
        }

        public IList<IAttribute> GetAttributesForUserDefinedFilter(ISession session)
        {
            return GetAttributesForUserDefinedFilter(session, true);
        }

        public IList<IAttribute> GetAttributesForUserDefinedFilter(ISession session, bool includeStockAttributes)
        {
            List<IAttribute> filterAttributes = new List<IAttribute>();
            // The resolver and viewable list come from the session's data source, not from
            // DataSourceName, and viewableAttributes is searched once per attribute.
            ISecurityResolver resolver = _securityResolverFactory.CreateSecurityResolver(session.DataSourceName);
            IList<long> viewableAttributes = resolver.GetViewableAttributes(session.User, this);

            // Return addviewable attributes that are not config data type. Include this class and inherited attributes.
            foreach (IAttribute a in Attributes)
            {
                // Config attributes are always excluded, and so is any attribute whose ID the
                // resolver did not list; the original attribute order is kept.
                if ((a.Type != AttributeType.Config) && viewableAttributes.Contains(a.ID))
                {
                    filterAttributes.Add(a);
                }
            }

            // Stock attributes are appended after the regular ones and are not checked against the
            // viewable list.
            if (includeStockAttributes)
            {
                // Add Stock Attributes
                filterAttributes.AddRange(AttributeProvider.GetAvailableStockAttributesForClass(this));
            }

            return filterAttributes;
        }

        public bool GetCanUserAllowUpdateForExternalClass(ISession session)
        {
            bool bRV = false;
            // Both the class setting and the user's Write right are required; because GetRights
            // cuts Read-holding users of Unity-sourced, WCF, LOB broker and linked classes down to
            // Read, those users get false here, while service accounts always pass the rights
            // check.
            if (AllowUpdateForExternalClass)
            {
                var rights = GetRights(session, false);
                if (Meldanix.Common.FlagUtility.IsFlagSet(rights, AccessRight.Write))
                {
                    bRV = true;
                }
            }

            return bRV;
        }

        public bool GetCanUserDirectCreate(ISession session)
        {
            bool rV = false;

            // Any external class whose extension root matches this class's root makes direct
            // creation unavailable, whatever the user's rights.
            if (GetExternalClassThatThisExtends(session.DataSourceName) == null)  // must not be a component class of an external class
            {  // must not be a component class of an external class
                // Uses the raw class rights from the security service, without the service-account
                // or external-class adjustments that GetRights applies.
                if ((UserSecurityService.AccessRightsForUserAndTypeAndID(session, ObjectType.Class, ID) & AccessRight.Create) > 0)
                {  // need create rights
                    // A direct creation type matching none of these cases leaves the result false.
                    switch (DirectCreationType)  //Direct creation check
                    {
                        case ClassDirectCreationType.All:
                            rV = true;
                            break;
                        case ClassDirectCreationType.None:
                            rV = false;
                            break;
                        // Group mode defers to the direct-create allowed list for this class ID.
                        case ClassDirectCreationType.Group:
                            {
                                rV = UserSecurityService.AccessAllowedForUserAndTypeAndID(session, ObjectType.DirectCreateAllowedList, ID);
                                break;
                            }
                    }
                }
            }
            return rV;
        }

        public IResource GetCARSResource()
        {
            // Returns the first child resource of this class flagged IsCARSResource, or null when
            // there is none.
            return ResourceProvider.GetResourcesForParentResource(DataSourceName, ObjectType.Class, ID).FirstOrDefault(o => o.IsCARSResource);
        }

        public IDocTypeAssociation GetContactDocTypeAssociation()
        {
            return GetDocTypeAssociationForOutlookClass(OutlookDocumentType.ContactType);
        }

        public ICoreObjectList<IClass> GetCreationOptions(ISession session, IObject parentObject)
        {
            ICoreObjectList<IClass> classList = new CoreObjectList<IClass>();

            // The variable holds the AbstractBaseClass flag; when it is set this class itself is
            // not added as a creation choice.
            bool thisIsExtendable = IsAnyFlagSet(ClassFlags.AbstractBaseClass);

            // Candidates are the direct extension classes flagged AllowTransform (from
            // GetTransformClasses) plus this class unless abstract, narrowed to those the user may
            // create under parentObject.
            if (IsAnyFlagSet(ClassFlags.ExtendableOnCreate))
            {
                CoreObjectList<IClass> optionsToFilter = new CoreObjectList<IClass>();

                optionsToFilter.AddRange(GetTransformClasses(TransformTypes.ExtensionClasses));

                if (!thisIsExtendable)
                {
                    optionsToFilter.Add(this);
                }

                ICoreObjectList<IClass> options = FilterClassesForRights(session, optionsToFilter, parentObject, null);
                IUnityScript unityScript = UnityScripts.FindBy(UnityScriptType.Get_Extend_On_Create_Classes);
                // A null result from the script step means no script ran, it had no operation ID,
                // or it cancelled, and the filtered list is used instead.
                classList = attemptExecuteCreationClassesUnityScript(session, unityScript, parentObject, options);
                if (classList == null)
                {
                    classList = options;
                }
            }
            else
            {
                // A non-abstract class that is not extendable on create returns an empty list; an
                // abstract one has no valid way to be created and throws.
                if (thisIsExtendable)
                {
                    throw new Exception("Class is marked as abstract and can't extend on create - no create options");
                }
            }

            return classList;
        }

        public ICoreObjectList<IClass> GetDependentClasses(bool parentMustExist)
        {
            CoreObjectList<IClass> depClasses = new CoreObjectList<IClass>();
            // Scans every attribute in the data source, not just this class's, looking for
            // Relation attributes that point at this class or at one of its component classes.
            foreach (IAttribute attr in AttributeProvider.GetAttributes(DataSourceName))
            {
                if (attr.RelatedClassID != 0)
                {
                    bool attrIsDep = false;

                    if (attr.RelatedClassID == ID)
                    {
                        attrIsDep = true;
                    }
                    else
                    {
                        attrIsDep = CanExtend(attr.RelatedClassID);
                    }

                    if (attrIsDep && (attr.Type == AttributeType.Relation))
                    {
                        // With parentMustExist true only attributes whose ParentMustExist is
                        // positive count; the owning class is added once per qualifying attribute,
                        // so a class with two such attributes appears twice.
                        if (parentMustExist == false || attr.ParentMustExist > 0)
                        {
                            depClasses.Add(attr.Class);
                        }
                    }
                }
            }

            return depClasses;
        }

        public ICoreObjectList<IClass> GetEligibleOpenAsClasses(ISession session)
        {
            var classes = new CoreObjectList<IClass>();

            // Collects each related class once (per Contains) and only when the user's rights on
            // it include Read; attributes without a related class are skipped.
            foreach (IAttribute attr in this.Attributes)
            {
                var attributeClass = attr.RelatedClass;
                if (attributeClass != null)
                {
                    var usersRights = DataObjectHelper.WorkViewUtility.GetUsersObjectRights(session, attributeClass, null);

                    if (
                        (!classes.Contains(attributeClass)) &&
                        (usersRights & AccessRight.Read) == AccessRight.Read)
                    {
                        classes.Add(attr.RelatedClass);
                    }
                }
            }

            return classes;
        }

        public IDocTypeAssociation GetEmailDocTypeAssociation()
        {
            return GetDocTypeAssociationForOutlookClass(OutlookDocumentType.EMail);
        }

        public ICoreObjectList<IClass> GetExtensionClasses(ClassFlags classFlags)
        {
            CoreObjectList<IClass> extensionClassesWithFlags = new CoreObjectList<IClass>();
            // Every requested bit must be set on the extension (equal-mask test), unlike
            // IsAnyFlagSet; passing no flags matches each class that directly extends this one.
            foreach (IClass extendedClass in IsExtendedBy)
            {
                if ((extendedClass.Flags & classFlags) == classFlags)
                {
                    if (extendedClass.ExtendsClassID == ID)
                    {
                        extensionClassesWithFlags.Add(extendedClass);
                    }
                }
            }

            return extensionClassesWithFlags;
        }

        public ICoreObjectList<IClass> GetExtensionClasses(ISession session)
        {
            // Keeps only direct extensions whose ID also appears among the classes the session can
            // reach.
            ICoreObjectList<IClass> sessionAccessibleClasses = ClassProvider.GetClasses(session);
            CoreObjectList<IClass> extendedClasses = new CoreObjectList<IClass>();

            foreach (IClass extClass in IsExtendedBy)
            {
                if (extClass.ExtendsClassID == ID)
                {
                    if (sessionAccessibleClasses.Find(extClass.ID) != null)
                    {
                        extendedClasses.Add(extClass);
                    }
                }
            }

            return extendedClasses;
        }

        public IClass GetExternalClassThatThisExtends(string dataSourceName)
        {
            // The root is computed in this class's own data source, while the scan uses the given
            // one; the first class whose ExternalExtensionClassID equals the root ID is returned,
            // or null when none does.
            long classRootID = this.RootClassID;
            IClass rootExternalClass = null;
            foreach (IClass extClass in ClassProvider.GetClasses(dataSourceName))
            {
                if (extClass.ExternalExtensionClassID == classRootID)
                {
                    rootExternalClass = extClass;
                    break;
                }
            }

            return rootExternalClass;
        }

        public IAttribute GetExternalExtensionLinkAttribute(string dataSourceName)
        {
            IAttribute rootExtensionClassLinkAttribute = null;
            var externalClassRoot = GetExternalClassThatThisExtends(dataSourceName);

            // When several system-required attributes relate to the external root, the loop does
            // not stop early, so the last one in attribute order is returned.
            if (externalClassRoot != null)
            {
                foreach (IAttribute attr in this.Attributes)
                {
                    if (attr.RelatedClassID == externalClassRoot.ID && attr.IsSystemRequired)
                    {
                        rootExtensionClassLinkAttribute = attr;
                    }
                }
            }

            return rootExtensionClassLinkAttribute;
        }

        public ICoreObjectList<IFilter> GetFilters(ISession session)
        {
            var upq = new CoreObjectList<IFilter>();
            // Loads every filter in the session's data source and keeps those whose ClassID equals
            // this ID.
            var filters = FilterProvider.GetFilters(session.DataSourceName);

            foreach (IFilter f in filters)
            {
                if (f.ClassID == this.ID)
                {
                    upq.Add(f);
                }
            }

            return upq;
        }

        public ICoreObjectList<IDocTypeAssociation> GetForms(ISession session)
        {
            return LegacyWorkView.GetFormsForClass(session, this);
        }

        public ICoreObjectList<IFullTextAttribute> GetFullTextAttributes(long catalogID)
        {
            var fullTextAttributes = new CoreObjectList<IFullTextAttribute>();

            // Filters the catalog-independent list in memory; a catalog with no attributes of this
            // class yields an empty list.
            foreach (IFullTextAttribute ftAttr in this.FullTextAttributes)
            {
                if (ftAttr.CatalogID == catalogID)
                {
                    fullTextAttributes.Add(ftAttr);
                }
            }

            return fullTextAttributes;
        }

        public AccessRight GetRights(ISession session)
        {
            // Same as passing false, so service accounts and the external-class reduction still
            // apply.
            return GetRights(session, false);
        }

        public AccessRight GetRights(ISession session, bool fromAppCloning)
        {
            AccessRight rights = 0;

            // Service accounts and application cloning both receive Read, Write, Create, Delete
            // and Control with no security lookup.
            if (session.User.IsServiceAccount)
            {
                rights = AccessRight.Read | AccessRight.Write | AccessRight.Create | AccessRight.Delete | AccessRight.Control;
            }
            else if (fromAppCloning)
            {
                rights = AccessRight.Read | AccessRight.Write | AccessRight.Create | AccessRight.Delete | AccessRight.Control;
            }
            else
            {
                rights = getRights(session);
                // ODBC external classes are not in this test and keep the user's full rights; for
                // the four listed kinds, Read | Write | Delete becomes Read, while rights without
                // Read (for example Write alone) are left unchanged.
                if (IsAnyFlagSet(ClassFlags.UnityScriptSourced) || IsAnyFlagSet(ClassFlags.WCFExternal) || IsAnyFlagSet(ClassFlags.LOBBrokerExternal) || IsAnyFlagSet(ClassFlags.LinkedExternal))
                {
                    if ((rights & AccessRight.Read) > 0)
                    {
                        rights = AccessRight.Read; // Only Read is allowed on all external Classes
                    }
                }
            }

            return rights;
        }

        public ICoreObjectList<IClass> GetTransformClasses(TransformTypes transformTypes)
        {
            var options = new CoreObjectList<IClass>();

            // For an external class the only extension choice is the class at
            // ExternalExtensionClassID when that ID is non-zero and resolves; for other classes it
            // is the direct extensions flagged AllowTransform.
            if ((transformTypes & TransformTypes.ExtensionClasses) > 0)
            {
                IClass classRoot = null;

                if (IsExternal)
                {
                    long extendingClassID = this.ExternalExtensionClassID;
                    if (ExternalExtensionClassID != 0)
                    {
                        classRoot = ClassProvider.FromID(DataSourceName, extendingClassID);
                        if (classRoot != null)
                        {
                            options.Add(classRoot);
                        }
                    }
                }
                else
                {
                    options.AddRange(GetExtensionClasses(ClassFlags.AllowTransform));
                }
            }
            // With both bits set, siblings are appended after the extension classes and no
            // duplicates are removed.
            if ((transformTypes & TransformTypes.SiblingClasses) > 0)
            {
                options.AddRange(SiblingClasses);
            }

            return options;
        }

        public ICoreObjectList<IClass> GetTransformOptions(ISession session, IObject wvObject)
        {
            ICoreObjectList<IClass> availableClasses = GetTransformClasses(TransformTypes.ExtensionClasses | TransformTypes.SiblingClasses);
            // Unlike creation, the filter receives the existing object and no parent, which
            // switches it to the object-based rights checks.
            availableClasses = FilterClassesForRights(session, availableClasses, null, wvObject);

            ICoreObjectList<IClass> options = new CoreObjectList<IClass>();
            IUnityScript unityScript = UnityScripts.FindBy(UnityScriptType.Get_Transform_Classes);

            // The script result replaces the filtered list; null means no script ran or it
            // cancelled, and the filtered list is returned.
            options = attemptExecuteTransformClassesUnityScript(session, unityScript, wvObject, availableClasses);
            if (options == null)
            {
                options = availableClasses;
            }

            return options;
        }

        public ICoreObjectList<IClassDocType> GetUploadDocumentTypesForUser(ISession session)
        {
            return ClassDocTypeProvider.GetUploadDocumentTypesForUser(session, DataSourceName, ID);
        }

        public bool QueueObjectForFullText(ISession session, long objectID, IList<long> modifiedAttributeIDs)
        {
            bool anyAdded = false;
            IDictionary<long, ICoreObjectList<IFullTextAttribute>> attributeMap = FullTextAttributesMap;
            // A class with no full-text attributes queues nothing and reports false without
            // touching any catalog.
            if (attributeMap.Count == 0)
            {
                return false;
            }

            // With no list of changed attributes the object is queued once in every catalog of
            // this class, and the method reports true even if the class has no catalogs.
            if (modifiedAttributeIDs == null)
            {
                // Queue the whole thing.
                foreach (long catalogID in FullTextAttributeProvider.GetFullTextCatalogsForClass(DataSourceName, ID))
                {
                    queueToFullText(catalogID, ID, objectID);
                }
                anyAdded = true;
            }
            else
            {
                var allCatalogs = FtCatalog.GetCatalogs(DataSourceName);
                // Tracks, per catalog ID, which object IDs were already queued so one object is
                // queued at most once per catalog even when several of its changed attributes map
                // to that catalog.
                var catalogVisited = new Dictionary<long, List<long>>();
                foreach (long changedAttrID in modifiedAttributeIDs)
                {
                    ICoreObjectList<IFullTextAttribute> fullTextAttributes = null;
                    if (attributeMap.TryGetValue(changedAttrID, out fullTextAttributes))
                    {
                        foreach (FullTextAttribute fullTextAttribute in fullTextAttributes)
                        {
                            long catalogID = fullTextAttribute.CatalogID;
                            var catalog = allCatalogs.Find(catalogID);
                            List<long> visitedInThisCatalog = null;
                            if (!catalogVisited.TryGetValue(catalogID, out visitedInThisCatalog))
                            {
                                visitedInThisCatalog = new List<long>();
                                catalogVisited[catalogID] = visitedInThisCatalog;
                            }

                            // IndexOfAttributeID gives the position of the changed attribute
                            // inside the full-text attribute's dotted data address; 0 means the
                            // address starts at the changed attribute itself.
                            long idx = WorkViewUtility.IndexOfAttributeID(fullTextAttribute.DataAddress, changedAttrID);
                            // Only this branch sets anyAdded, so a call that queues nothing but
                            // dependent objects returns false.
                            if (idx == 0)
                            {
                                // This is the changed attribute. Queue this object.
                                if (!visitedInThisCatalog.Contains(objectID))
                                {
                                    queueToFullText(catalog, ID, objectID);
                                    visitedInThisCatalog.Add(objectID);
                                    anyAdded = true;
                                }
                            }
                            else
                            {
                                // This attribute the target is a dependent attribute. Queue all the peers in the dependent class
                                // that have a reference to that attribute this the objectID

                                string[] parts = fullTextAttribute.DataAddress.Split('.');
                                // Builds the address prefix in front of the changed attribute: for
                                // DataAddress "12.34.56" and idx 2, Split gives 12, 34 and 56, the
                                // loop builds ".12.34", and Substring(1) leaves "12.34".
                                string relatedAttr = "";
                                for (int i = 0; i < idx; i++)
                                {
                                    relatedAttr += "." + parts[i];
                                }
                                relatedAttr = relatedAttr.Substring(1);
                                // Objects of the full-text attribute's class whose prefix
                                // attribute equals this object ID are queued in the same catalog.
                                queueDependentsToFullText(session, catalog, relatedAttr, fullTextAttribute.ClassID, objectID, visitedInThisCatalog);
                            }
                        }
                    }
                }
            }
            return anyAdded;
        }

        public string TransformOptions(ISession session, IObject wvObject)
        {
            // Transform options never list this class itself, unlike CreationOptions for a
            // non-abstract class.
            return createOptionsXML(session, GetTransformOptions(session, wvObject), false);
        }


        // ---------- Unity ----------

        private ICoreObjectList<IClass> attemptExecuteCreationClassesUnityScript(ISession session, IUnityScript script, IObject parentObject, ICoreObjectList<IClass> defaultClasses)
        {
            // Returns null, meaning use the defaults, when there is no script, its operation ID is
            // not positive, or the script sets CancelAction; otherwise the script's
            // CreationOptions, which may itself be null.
            ICoreObjectList<IClass> classList = null;

            if (script != null)
            {
                long scriptId = script.GetUnityOperationID(session.DataSourceName);
                if (scriptId > 0)
                {
                    var app = UnityScriptService.GetApplication(session, this);
                    var sessionPropertyBag = PropertyBagProvider.GetSessionPropertyBag(session, Meldanix.Workflow.PropertyBags.PropertyBagCachePolicy.AllowGet);
                    var descriptor = new WorkViewGetExtendOnCreateClassesScriptDescriptor(session, DataObjectHelper.LegacyWorkView);
                    // The script property bag wraps the session bag and is disposed right after
                    // execution; the descriptor's outputs are read after the using block ends.
                    using (var scriptPropertyBag = new UnityScriptPropertyBag(sessionPropertyBag))
                    {
                        descriptor.Application = app;
                        descriptor.ParentObject = parentObject;
                        descriptor.Class = this;
                        descriptor.DefaultClasses = defaultClasses;
                        descriptor.SessionPropertyBag = scriptPropertyBag;
                        UnityScriptService.ExecuteUnityScript(session, scriptId, descriptor, UnityScriptType.Get_Extend_On_Create_Classes);
                    }

                    if (!descriptor.CancelAction)
                    {
                        classList = descriptor.CreationOptions;
                    }
                }
            }

            return classList;
        }

        private ICoreObjectList<IClass> attemptExecuteTransformClassesUnityScript(ISession session, IUnityScript script, IObject wvObject, ICoreObjectList<IClass> defaultClasses)
        {
            // Same contract as the creation variant: null when no script runs or it cancels,
            // otherwise the descriptor's TransformClasses.
            if (script != null)
            {
                long scriptId = script.GetUnityOperationID(session.DataSourceName);
                if (scriptId > 0)
                {
                    ICoreObjectList<IClass> classList = null;
                    var app = UnityScriptService.GetApplication(session, this);
                    var sessionPropertyBag = PropertyBagProvider.GetSessionPropertyBag(session, Meldanix.Workflow.PropertyBags.PropertyBagCachePolicy.AllowGet);
                    var descriptor = new WorkViewGetTransformClassesScriptDescriptor(session, DataObjectHelper.LegacyWorkView);
                    using (var scriptPropertyBag = new UnityScriptPropertyBag(sessionPropertyBag))
                    {
                        descriptor.Application = app;
                        descriptor.Object = wvObject;
                        descriptor.DefaultClasses = defaultClasses;
                        descriptor.Class = this;
                        descriptor.SessionPropertyBag = scriptPropertyBag;
                        UnityScriptService.ExecuteUnityScript(session, scriptId, descriptor, UnityScriptType.Get_Transform_Classes);
                    }

                    if (!descriptor.CancelAction)
                    {
                        classList = descriptor.TransformClasses;
                    }

                    return classList;
                }
            }

            return null;
        }

        // ----- Private functions -----

        private ICoreObjectList<IClass> FilterClassesForRights(ISession session, ICoreObjectList<IClass> classes, IObject parentObject, IObject wvObject)
        {
            // An empty input list is returned as given; otherwise a new list is built holding only
            // candidates whose computed rights include Create.
            if (classes.Count > 0)
            {
                bool isExternal = false;
                bool prereqExists = false;

                // No existing object means creation: each candidate's rights are taken from the
                // object-rights utility with the parent object.
                if (wvObject == null)
                {
                    prereqExists = true;
                }
                else if (!IsExternal && (DataObjectHelper.WorkViewUtility.GetUsersObjectRights(session, this, wvObject, parentObject, false) & AccessRight.Write) == 0)
                {
                    // Despite its name, this flag marks the case where a non-external class's
                    // existing object is not writable by the user; every candidate then keeps
                    // rights of 0 and the result is empty.
                    isExternal = true;
                }

                var classOptions = new CoreObjectList<IClass>(classes);
                var finalClassOptions = new CoreObjectList<IClass>();

                // Candidates are cast to the concrete Class type; with an existing object that the
                // user may write, or on an external class, each candidate's own GetRights decides.
                foreach (Class classOption in classOptions)
                {
                    AccessRight optionRights = 0;

                    if (!isExternal)
                    {
                        if (prereqExists)
                        {
                            optionRights = DataObjectHelper.WorkViewUtility.GetUsersObjectRights(session, classOption, null, parentObject, false);
                        }
                        else
                        {
                            optionRights = classOption.GetRights(session);
                        }
                    }
                    if ((optionRights & AccessRight.Create) != 0)
                    {
                        finalClassOptions.Add(classOption);
                    }
                }

                return finalClassOptions;
            }

            return classes;
        }

        private IDocTypeAssociation GetDocTypeAssociationForOutlookClass(OutlookDocumentType docType)
        {
            // Compares each Form association's DocTypeID with the enum's integer value and returns
            // the first match or null.
            return GetAssociations(AssociationType.Form).FirstOrDefault(d => d.DocTypeID == (int)docType);
        }

        private AccessRight getRights(ISession session)
        {
            // Raw class rights for the user, without the service-account, cloning or
            // external-class adjustments of GetRights.
            return this.UserSecurityService.AccessRightsForUserAndTypeAndID(session, ObjectType.Class, ID);
        }

        private void queueDependentsToFullText(ISession session, FtCatalog catalog, string relatedAttr, long dependentClassID, long objectID, List<long> handledObjectIDs)
        {
            // Queries the dependent class for objects whose related attribute path equals objectID
            // as text and queues each hit in the given catalog under the dependent class's ID.
            var depClass = ClassProvider.FromID(DataSourceName, dependentClassID);
            var options = new CreateClassFilterQueryProps(session, depClass);
            var fq = FilterQueryService.CreateFilterQuery(options);

            var cons = new FilterQueryConstraintProps(relatedAttr, wvOperator.Equals, Convert.ToString(objectID));
            fq.AddConstraint(cons);

            IQueryResults rslts = fq.Execute((-1), false);

            IViewData result = rslts.GetNextViewData();
            // Results are read until GetNextViewData returns null, so an empty result queues
            // nothing.
            while (result != null)
            {
                queueToFullText(catalog, depClass.ID, result.ID);
                result = rslts.GetNextViewData();
            }
        }

        private void queueToFullText(FtCatalog catalog, long classID, long objectID)
        {
            // Each pending item is marked new and pending with workstation 0, and the class ID is
            // stored as the handler's auxiliary ID alongside the catalog's handler type.
            FtPendingItem item = new FtPendingItem();
            item.CatalogId = catalog.ID;
            item.HandlerAuxID = classID;
            item.HandlerType = catalog.HandlerType;
            item.ProviderType = Meldanix.Common.Core.FullText.ProviderType.DtSearch;
            item.IsNew = true;
            item.Status = Meldanix.Common.Core.FullText.IndexStatus.Pending;
            item.WorkstationId = 0;
            item.ObjectId = objectID;
            // An insert failure only writes the message to the console; the caller carries on and
            // still counts the object as queued.
            try
            {
                LegacyWorkView.FullText_Insert(DataSourceName, item);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private void queueToFullText(long catalogID, long classID, long objectID)
        {
            // Reloads the catalog list for this data source on every call just to find one catalog
            // by ID.
            FtCatalog catalog = FtCatalog.GetCatalogs(DataSourceName).Find(catalogID);

            queueToFullText(catalog, classID, objectID);
        }

        private string createOptionsXML(ISession session, ICoreObjectList<IClass> classes, bool includeThisClass)
        {
            // Capacity is sized at 64 characters per class; an empty class list returns an empty
            // string, even when includeThisClass is true.
            StringBuilder xml = new StringBuilder(classes.Count * 64);

            if (classes.Count > 0)
            {
                xml.AppendLine("<Options><OptionList>");

                if (includeThisClass)
                {
                    // When requested, this class is written before the others; IDs are written raw
                    // and names inside CDATA, for example "
                    // <Option><ID>7</ID><Name><![CDATA[Orders]]></Name></Option>".
                    xml.AppendFormat(" <Option><ID>{0}</ID><Name><![CDATA[{1}]]></Name></Option>", ID, DisplayNameLocalized).AppendLine();
                }

                // Each entry is cast to the concrete Class type to read its localized display
                // name.
                foreach (Class optionClass in classes)
                {
                    xml.AppendFormat(" <Option><ID>{0}</ID><Name><![CDATA[{1}]]></Name></Option>", optionClass.ID, optionClass.DisplayNameLocalized).AppendLine();
                }

                xml.AppendLine("</OptionList></Options>");
            }

            return xml.ToString();
        }

        public static long GetRootClassID(ISession session, long classID)
        {
            // Class ID 0 returns 0 at once, without resolving a provider or loading any class.
            if (classID == 0)
            {
                return 0;
            }
            // Needs no Class instance: the provider comes from the service container and the class
            // is loaded from the session's data source before its root is walked.
            var classProvider = ServiceProvider.GetRequiredService<IClassProvider>();
            var dataSourceName = session.DataSourceName;
            var classById = classProvider.FromID(dataSourceName, classID);

            return classById.RootClassID;
        }
    }
}
