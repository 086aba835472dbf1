/*
 * Extends the WorkView class item with factory methods for each kind of class, a cascading delete,
 * and conversions between dotted attribute addresses. A symbolic address such as "Customer.Name"
 * maps to a numeric one such as "12.34". Each hop after the first is resolved against the class
 * that the previous hop's RelationTo attribute points to. Creating an extension of an external
 * class records the pair in the static _mapPendinExtensions map. GetExternalClassThisExtends and
 * DeleteAsync later read and clear that map. Many public methods have synchronous twins that run
 * the async version through AsyncUtils.RunSynchronously and otherwise share its logic.
 */
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Events.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.WorkView.Components;
using Meldanix.Logging;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using FenteLor;
using ClassFlags = Meldanix.WorkView.ClassFlags;
using Meldanix.WorkView;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.OnBaseStudio;

#pragma warning disable 1591

namespace Meldanix.Configuration.Repository.Items
{
    using AttributeType = Meldanix.WorkView.AttributeType;
    public partial class WVClass : RepositoryItem<rmclass>, IWVClass, IUserGroupAccessWithRights<AccessRight>
    {
        #region Properties

        /// <summary>
        /// Each event property returns the manager that GetEventManager holds for one
        /// WVClass.EventTypes key, so subscribers attach through the same manager every time they
        /// read the property.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WVActionEventArgs> ActionAttachedOrDetachedEvent
        {
            get
            {
                return GetEventManager<WVActionEventArgs>(WVClass.EventTypes.ActionAttachedOrDetached);
            }
        }

        /// <summary>
        /// Uses plain EventArgs, so handlers learn only that the action order changed, not which
        /// action moved.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<EventArgs> ActionSequenceChangedEvent
        {
            get
            {
                return GetEventManager<EventArgs>(WVClass.EventTypes.ActionSequenceChanged);
            }
        }

        public RepositoryItemWeakAsyncEventManager<WVViewEventArgs> ViewAttachedOrDetachedEvent
        {
            get
            {
                return GetEventManager<WVViewEventArgs>(WVClass.EventTypes.ViewAttachedOrDetached);
            }
        }

        public RepositoryItemWeakAsyncEventManager<EventArgs> ViewSequenceChangedEvent
        {
            get
            {
                return GetEventManager<EventArgs>(WVClass.EventTypes.ViewSequenceChanged);
            }
        }

        public RepositoryItemWeakAsyncEventManager<EventArgs> ScreenAttachedOrDetachedEvent
        {
            get
            {
                return GetEventManager<EventArgs>(WVClass.EventTypes.ScreenAttachedOrDetached);
            }
        }

        /// <summary>
        /// Builds the key by prefixing the class's database id, so a class with DatabaseID 42
        /// yields "CAR42".
        /// </summary>
        public string CARKey => "CAR" + DatabaseID.ToString();

        #endregion Properties

        #region Methods

        #region Initialization

        protected async override internal Task InitializeAsync(CancellationToken cancellation)
        {
            _passwordSavedInDB = RepositoryItemData.GetProperty(nameof(HasPassword), false);
            var mapItemData = new RepositoryItemData();
            mapItemData.AddDataObject(new rmattributekeytypemap
            {
                keymapid = 0,
                rmname = Strings.GetString("STR_NONE"),
                classid = this.DatabaseID
            });
            _noneKeyTypeMap = await RepositoryItemFactory.CreateAsync<WVAttributeKeyTypeMap>(this.Repository, RepositoryItemType.WVAttributeKeyTypeMap, mapItemData, cancellation); 

            await base.InitializeAsync(cancellation);
        }

        /// <summary>
        /// Re-reads the HasPassword flag from the incoming data before the base refresh, so
        /// _passwordSavedInDB follows the refreshed record rather than the one loaded at
        /// initialization.
        /// </summary>
        internal override async Task RefreshDataObjectAsync(RepositoryItemData itemData)
        {
            _passwordSavedInDB = itemData.GetProperty(nameof(HasPassword), false);

            await base.RefreshDataObjectAsync(itemData);
        }
        

        #endregion Initialization


        #region Root Class, Extend Class and ClassAggregate Section

        /// <summary>
        /// Gets a list (bottom up) of classes from this class to its root.
        /// </summary>
        public List<WVClass> GetClassesToRoot()
        {
            // The list starts with this class and then follows ExtendedClass until it is null. If
            // C extends B and B extends A, the result is [C, B, A].
            var list = new List<WVClass>();
            WVClass thisClass = this;

            //first iterage through and find all extended classes

            //add 'this' to the list
            list.Add(this);

            while (thisClass.ExtendedClass != null)
            {
                thisClass = thisClass.ExtendedClass;
                list.Add(thisClass);
            }

            return list;
        }

        /// <summary>
        /// Returns the index of the agg in the class aggregate list. The index represents the order the
        /// aggregate will execute when objects of the class are being aggregated.
        /// </summary>
        public int GetAggregateIndex(WVClassAggregate aggregate)
        {
            // The order comes from the relationship manager's position for the aggregate under the
            // ClassAggregate key, not from any field on the aggregate itself.
            return Repository.RelationshipManager.IndexOf(this, aggregate, RelationshipKeys.WorkView.Class.ClassAggregate);
        }

        /// <summary>
        /// Returns the index of a constraint set from the class constraints
        /// </summary>
        /// <param name="constraintSet"></param>
        /// <returns></returns>
        public int GetConstraintSetIndex(WVConstraintSet constraintSet)
        {
            // Same lookup as GetAggregateIndex but under the ConstraintSet relationship key.
            return Repository.RelationshipManager.IndexOf(this, constraintSet, RelationshipKeys.WorkView.Class.ConstraintSet);
        }

        #endregion Root Class, Extend Class and ClassAggregate Section

        #region IWVClass Creates

        /// <summary>
        /// Creates a standard class that allows objects to be created directly.
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="name"></param>
        /// <param name="cancellation"></param>
        public static async Task<WVClass> CreateStandardClassAsync(Repository repository, string name, CancellationToken cancellation)
        {
            // The delegate receives the new class's item data during creation and sets
            // fallowdirectcreate to 1; this is the only difference from a class created with no
            // flags.
            return await WVClass.CreateAsync(repository, name, ClassFlags.NoFlags, delegate (RepositoryItemData itemData)
            {
                itemData.GetDataObject<rmclass>().fallowdirectcreate = 1;
            }, cancellation);
        }

        /// <summary>
        /// Creates an extension class
        /// </summary>
        /// <param name="name"></param>
        /// <param name="extendClass"></param>
        /// <param name="cancellation"></param>
        /// <returns></returns>
        public static async Task<WVClass> CreateExtensionClassAsync(Repository repository, string name,
             WVClass extendClass, CancellationToken cancellation)
        {
            // Only the PartitionRefCountMisMatch bit is copied from the base class; its other
            // flags are not inherited.
            ClassFlags flags = ClassFlags.NoFlags;
            //if the class we are extending is in maintenance mode we should extend in this mode as well. 
            if ((extendClass.dataObject.flags & (long)ClassFlags.PartitionRefCountMisMatch) != 0)
            {
                flags = ClassFlags.PartitionRefCountMisMatch;
            }
            // An external base is not linked through extendsclassid. Instead the base is marked
            // IsPendingExtension and the pair (new class → base) goes into the static pending map.
            // The link is then made with a RelationTo attribute named after the base and pointing
            // at its ID.
            if (extendClass.IsExternalClass)
            {
                WVClass newClass = await WVClass.CreateAsync(repository, name, flags, delegate (RepositoryItemData itemData)
                {
                    var clsData = itemData.GetDataObject<rmclass>();
                }, cancellation);
                extendClass.IsPendingExtension = true;
                _mapPendinExtensions.Add(newClass, extendClass);

                WVAttribute newAttribute = await WVAttribute.CreateAsync(repository, extendClass.Name, AttributeType.RelationTo, 0,
                    extendClass.ID, 0, "", "", 0, 0);
                newAttribute.dataObject.bparentmustexist = 1;
                // The assignment replaces, not combines, whatever flags WVAttribute.CreateAsync
                // put on the attribute, leaving exactly FindOnInsert and
                // AlwaysLookupFailsIfNoMatches.
                newAttribute.dataObject.flags = (long)AttributeFlags.FindOnInsert | (long)AttributeFlags.AlwaysLookupFailsIfNoMatches;
                newAttribute.dataObject.indextype = (long)ImportFieldType.FieldAndRecordOccurance;
                // The attribute is attached before the pending-refresh flag is set, so the class
                // returned to the caller already carries the relation to its external base.
                await newClass.AttachAttributeAsync(newAttribute, cancellation);
                //because we are havnig an issue getting the class id for the extended external class 
                //we need to make a pass after the fact once we can ensure this already exists
                //if it is a new external class.
                newClass.IsPendingRefreshToUpdateExtendedExternalClassID = true;
                return newClass;
            }
            // For a non-external base the link is stored directly, and a base whose ID is
            // ItemID.None gives extendsclassid 0.
            return await WVClass.CreateAsync(repository, name, flags, delegate (RepositoryItemData itemData)
            {
                var clsData = itemData.GetDataObject<rmclass>();
                clsData.extendsclassid = extendClass.ID == ItemID.None ? 0 : extendClass.ID.DatabaseID;
            }, cancellation);
        }

        /// <summary>
        /// Create a new association class relating two classes
        /// </summary>
        /// <param name="name"></param>
        /// <param name="firstClass"></param>
        /// <param name="secondClass"></param>
        /// <param name="cancellation"></param>
        /// <returns></returns>
        public static async Task<WVClass> CreateAssociationClassAsync(Repository repository, string name,
            WVClass firstClass, WVClass secondClass, CancellationToken cancellation)
        {
            //if the first class or second class is in maintenance mode we should also 
            // create this class in that mode
            var inMaintenanceMode = (firstClass.dataObject.flags &
                (long)ClassFlags.PartitionRefCountMisMatch) != 0 ||
                (secondClass.dataObject.flags & (long)ClassFlags.PartitionRefCountMisMatch) != 0;
            // IsRelationship is always set, and PartitionRefCountMisMatch is added when either
            // side class carries it.
            ClassFlags flags = ClassFlags.IsRelationship;
            if (inMaintenanceMode) flags |= ClassFlags.PartitionRefCountMisMatch;
            // No delegate is passed, so the rmclass record keeps its creation defaults; the class
            // is shaped entirely by the attributes attached below.
            WVClass cls = await WVClass.CreateAsync(repository, name, flags, null, cancellation);

            // Each side becomes a RelationTo attribute named after that class, with
            // bparentmustexist set, so an association object points to one object of each class.
            WVAttribute attr = await Meldanix.Configuration.Repository.Items.WVAttribute.CreateAsync(repository, firstClass.Name, AttributeType.RelationTo, 0,
                firstClass.ID, 0, "", "", 0, 0);
            attr.dataObject.bparentmustexist = 1;
            await cls.AttachAttributeAsync(attr, cancellation).ConfigureAwait(false);

            attr = await Meldanix.Configuration.Repository.Items.WVAttribute.CreateAsync(repository, secondClass.Name, AttributeType.RelationTo, 0,
                secondClass.ID, 0, "", "", 0, 0);
            attr.dataObject.bparentmustexist = 1;
            await cls.AttachAttributeAsync(attr, cancellation).ConfigureAwait(false);

            // Two Number attributes, "sequence1ID" and "sequence2ID", follow the two relation
            // attributes; they are created with ItemID.None as their related class.
            attr = await Meldanix.Configuration.Repository.Items.WVAttribute.CreateAsync(repository, "sequence1ID", AttributeType.Number, 0,
                ItemID.None, 0, "", "", 0, 0);
            await cls.AttachAttributeAsync(attr, cancellation).ConfigureAwait(false);

            attr = await Meldanix.Configuration.Repository.Items.WVAttribute.CreateAsync(repository, "sequence2ID", AttributeType.Number, 0,
                ItemID.None, 0, "", "", 0, 0);
            await cls.AttachAttributeAsync(attr, cancellation).ConfigureAwait(false);

            return cls;
        }

        /// <summary>
        /// Create a new external class options based on odbc configuration
        /// </summary>
        /// <param name="name"></param>
        /// <param name="containsUnicodeData"></param>
        /// <param name="forceCaseInsensitivity"></param>
        /// <param name="cancellation"></param>
        /// <returns></returns>
        public static async Task<WVClass> CreateExternalClassODBCAsync(Repository repository, string name,
            string dataSource, string tableName,
            string userName, string password, bool containsUnicodeData, bool forceCaseInsensitivity, CancellationToken cancellation)
        {
            // Options add to ClassIsOdbc, so with both booleans true the flags are ClassIsOdbc |
            // ODBCUnicodeCompatible | ODBCForceInsensitivity.
            ClassFlags flags = ClassFlags.ClassIsOdbc;
            if (containsUnicodeData) flags |= ClassFlags.ODBCUnicodeCompatible;
            if (forceCaseInsensitivity) flags |= ClassFlags.ODBCForceInsensitivity;
            // The delegate copies data source, table, user name and password into the rmclass
            // record before the item is finished. Once creation returns, the class is marked as
            // having a changed ODBC password.
            WVClass cls = await WVClass.CreateAsync(repository, name, flags, delegate (RepositoryItemData itemData)
                {
                    var data = itemData.GetDataObject<rmclass>();
                    data.rmextodbcsourcename = dataSource;
                    data.exttablename = tableName;
                    data.rmextodbcusername = userName;
                    data.rmextodbcpassword = password;
                }, cancellation).ConfigureAwait(false);

            //this needs to be the last thing that we call here to make sure that
            // the update command is properly saved.
            cls._odbcPasswordChanged = true;

            return cls;
        }

        /// <summary>
        /// Create a new external class for a local or linked server ODBC connection
        /// </summary>
        /// <param name="name"></param>
        /// <param name="server"></param>
        /// <param name="database"></param>
        /// <param name="tableName"></param>
        /// <param name="truncateTimeStamp"></param>
        /// <param name="cancellation"></param>
        /// <returns></returns>
        public static async Task<WVClass> CreateExternalClassLocalOrLinkedServerAsync(Repository repository, string name, string server, string database, string tableName,
            bool truncateTimeStamp, CancellationToken cancellation)
        {
            // TimeStampTruncate is added only when requested; the class is otherwise identified by
            // ClassIsLocalOdbc alone.
            ClassFlags flags = ClassFlags.ClassIsLocalOdbc;
            if (truncateTimeStamp) flags |= ClassFlags.TimeStampTruncate;
            return await WVClass.CreateAsync(repository, name, flags, delegate (RepositoryItemData itemData)
            {
                // Server, database and table are stored in separate rmclass fields, unlike the
                // ODBC variant, which stores a data source name and credentials.
                var data = itemData.GetDataObject<rmclass>();
                data.linkedservername = server;
                data.linkedserverdbname = database;
                data.exttablename = tableName;
            }, cancellation);
        }

        public static async Task<WVClass> CreateExternalUnityScriptFilledAsync(Repository repository, string name,
            CancellationToken cancellation)
        {
            // The class is marked only by ClassIsUnityScript; no connection fields are filled in
            // here.
            ClassFlags flags = ClassFlags.ClassIsUnityScript;
            WVClass cls = await WVClass.CreateAsync(repository, name, flags, delegate (RepositoryItemData itemData)
            {
                var date = itemData.GetDataObject<rmclass>();
            }, cancellation);
            return cls;
        }

        /// <summary>
        /// Creates a class that executes external class information from a wsdl
        /// </summary>
        /// <param name="name"></param>
        /// <param name="cancellation"></param>
        /// <returns></returns>
        public static async Task<WVClass> CreateExternalWSDLFilledAsync(Repository repository, string name, CancellationToken cancellation)
        {
            ClassFlags flags = ClassFlags.WSDL;

            // The class must be created first because the info object is keyed by the new class's
            // database id.
            WVClass cls = await WVClass.CreateAsync(repository, name, flags, null, cancellation);

            // The info is created for ObjectType.WorkView with this class's id and then added as a
            // child under the WsdlInfo relationship key, which is the same object DeleteAsync
            // later removes through WSDLInfo.
            WVWSDLInfo info = await WVWSDLInfo.CreateAsync(cls.Repository, null, ObjectType.WorkView, cls.ID.DatabaseID, cancellation);
            await cls.Repository.RelationshipManager.AddChildAsync(cls, info, RelationshipKeys.WorkView.Class.WsdlInfo, cancellation);

            return cls;
        }

        /// <summary>
        /// Creates a class that executes external class information from a lob broker
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="name"></param>
        /// <param name="cancellation"></param>
        /// <returns></returns>
        public static async Task<WVClass> CreateExternalLOBBrokerFilledAsync(Repository repository, string name, CancellationToken cancellation)
        {
            //LOB's are another external source for a class
            ClassFlags flags = ClassFlags.LOB;

            // Follows the same two-step pattern as the WSDL variant: create the class, then create
            // and attach the info keyed by its database id.
            WVClass cls = await WVClass.CreateAsync(repository, name, flags, null, cancellation);

            // The info is attached under the LobInfo relationship key, which is where DeleteAsync
            // finds it through LOBInfo.
            WVLOBInfo info = await WVLOBInfo.CreateAsync(cls.Repository, ObjectType.WorkView, cls.ID.DatabaseID, cancellation);
            await cls.Repository.RelationshipManager.AddChildAsync(cls, info, RelationshipKeys.WorkView.Class.LobInfo, cancellation);

            return cls;
        }



        /// <summary>
        /// Creates an external class that points to an EIS
        /// </summary>
        /// <param name="name"></param>
        /// <param name="cancellation"></param>
        /// <returns></returns>
        public static async Task<WVClass> CreateExternalEISFilledAsync(Repository repository, string name, CancellationToken cancellation)
        {
            // Only the EISDefined flag sets this class apart; no extra fields are stored at
            // creation.
            ClassFlags flags = ClassFlags.EISDefined;

            WVClass cls = await WVClass.CreateAsync(repository, name, flags, delegate (RepositoryItemData itemData)
            {
                var date = itemData.GetDataObject<rmclass>();
            }, cancellation);
            return cls;
        }

        #endregion IWVClass Creates

        /// <summary>
        /// Get a list of attributes that are the other class
        /// </summary>
        /// <param name="filter">filter to check against </param>
        /// <param name="classRelatingTo">the class on other side of relationship </param>
        /// <returns>Found Attribute list of attributes from the filter that are a relationship between the classRelatingTo (could be base class of the found property)  </returns>
        public static async Task<List<WVAttribute>> GetRelationshipsToClassFromFilterAsync(WVFilter filter, WVClass classRelatingTo, CancellationToken cancellation = default)
        {
            // A null filter or null class yields an empty list rather than an exception.
            var relationshipAttributes = new List<WVAttribute>();
            if (filter == null || classRelatingTo == null)
            {
                return relationshipAttributes;
            }

            var idsOfClassAndBaseClasses = new HashSet<ItemID>();
            var filterClass = await filter.GetClassAsync(cancellation);
            var classToCheck = classRelatingTo;
            // Collects the ids of classRelatingTo and all its ancestors; the Contains check also
            // ends the walk if an id repeats. If PremiumCustomer extends Customer, the set is
            // {PremiumCustomer, Customer}.
            while (classToCheck != null && !idsOfClassAndBaseClasses.Contains(classToCheck.ID))
            {
                idsOfClassAndBaseClasses.Add(classToCheck.ID);
                classToCheck = await classToCheck.GetExtendedClassAsync(cancellation);
            }

            // Only RelationTo attributes of the filter's class whose related class is in that set
            // are kept, so an attribute relating to Customer matches when PremiumCustomer was
            // passed.
            foreach (var attrib in await filterClass.GetAttributesAsync(cancellation))
            {
                if (attrib.DataType != AttributeType.RelationTo)
                {
                    continue;
                }

                if (idsOfClassAndBaseClasses.Contains(attrib.RelatedClassID))
                {
                    relationshipAttributes.Add(attrib);
                }
            }

            return relationshipAttributes;
        }

        /// <summary>
        /// Detaching from the given application always happens. The full cascade below runs only
        /// when the class then belongs to no application at all; otherwise the class survives in
        /// its other applications.
        /// </summary>
        internal static async Task DeleteAsync(WVApplication application, WVClass wvClass)
        {
            Repository repository = wvClass.Repository;

            await application.DetachClassAsync(wvClass);

            // Every step in the cascade passes CancellationToken.None, so once started the delete
            // cannot be cancelled part way.
            if (!(await wvClass.GetApplicationsAsync(CancellationToken.None)).HasItems())
            {
                // IsDeleting is set before any dependents are removed, so code reached from those
                // removals can see that the class is going away.
                wvClass.IsDeleting = true;
                //this section is used to clean up linked calsses in the 'classes to export' table
                WVClass extendThis = wvClass.GetExternalClassThisExtends();

                // When an external class is linked to this one, the pending-map entry is dropped
                // and that external class's extension id and both pending flags are reset. This
                // stops it from pointing at a class that no longer exists.
                if (extendThis != null)
                {
                    _mapPendinExtensions.Remove(wvClass);
                    extendThis.ExtendedExternalClassID = 0;
                    extendThis.IsPendingExtension = false;
                    extendThis.IsPendingRefreshToUpdateExtendedExternalClassID = false;
                }

                foreach (WVAttribute attr in await wvClass.GetAttributesAsync(CancellationToken.None))
                {
                    // Association classes lose every attribute. Other classes lose only those
                    // returned by GetNativeAttributesAsync, so attributes it does not return are
                    // not deleted here.
                    if (wvClass.IsAssociationClass || (await wvClass.GetNativeAttributesAsync(CancellationToken.None)).Contains(attr))
                    {
                        // Attributes go through DeleteAttributeCommand executed by the repository,
                        // not through a direct removal.
                        DeleteAttributeCommand command = new DeleteAttributeCommand(wvClass, attr);
                        await wvClass.Repository.ExecuteCommandAsync(command, CancellationToken.None);
                    }
                }


                // delete Actions 
                foreach (WVAction attachedAction in await wvClass.GetActionsAsync(CancellationToken.None))
                {
                    await WVAction.DeleteAsync(wvClass, attachedAction);
                }

                // delete Resources
                foreach (WVResource resource in await wvClass.GetResourcesAsync(CancellationToken.None))
                {
                    await WVResource.DeleteAsync(resource, CancellationToken.None);
                }

                // delete Notifications
                foreach (WVNotification notification in await wvClass.GetNotificationsAsync(CancellationToken.None))
                {
                    await repository.RemoveRepositoryItemAsync(notification);
                }

                // delete KeytypeMaps
                foreach (WVAttributeKeyTypeMap keyTypeMap in await wvClass.GetKeyTypeMapsAsync(CancellationToken.None))
                {
                    await repository.RemoveRepositoryItemAsync(keyTypeMap);
                }

                // delete filters
                foreach (WVFilter filter in await wvClass.GetFiltersAsync(CancellationToken.None))
                {
                    await WVFilter.DeleteAsync(filter);
                }

                // delete screens
                foreach (WVScreenComponent screen in await wvClass.GetScreensAsync(CancellationToken.None))
                {
                    await screen.DeleteAsync();
                }

                // delete default screen Views
                foreach (var view in await wvClass.GetDefaultScreenViewsAsync(CancellationToken.None))
                {
                    await view.DeleteAsync();
                }

                //delete templates
                foreach (WVTemplateComponent template in await wvClass.GetTemplatesForClassAsync(CancellationToken.None))
                {
                    // A template whose deletion is already under way or finished is skipped, so it
                    // is not deleted a second time.
                    if (!template.IsDeleting && !template.IsDeleted)
                    {
                        await template.DeleteAsync();
                    }
                }

                // delete DocType Associations
                foreach (var docTypeAssociation in await wvClass.GetDocTypeAssociationsAsync(CancellationToken.None))
                {
                    await WVDocTypeAssociation.DeleteAsync(docTypeAssociation);
                }

                // delete DocType Form Associations
                foreach (WVDocTypeAssociation formDocTypeAssociation in await wvClass.GetFormDocTypeAssociationsAsync(CancellationToken.None))
                {
                    await repository.RemoveRepositoryItemAsync(formDocTypeAssociation);
                }

                // delete Class/Folder/State Types
                foreach (WVClassFolderAssociation classFolderTypes in await wvClass.GetClassFolderTypesAsync(CancellationToken.None))
                {
                    await repository.RemoveRepositoryItemAsync(classFolderTypes);
                }

                // delete DocFolder
                foreach (WVDocFolder docFolder in await wvClass.GetDocFoldersAsync(CancellationToken.None))
                {
                    await repository.RemoveRepositoryItemAsync(docFolder);
                }

                //delete HeaderFooters
                foreach (WVObjectHeadFoot headerFooter in await wvClass.GetObjectHeadFootsAsync(CancellationToken.None))
                {
                    await WVObjectHeadFoot.DeleteAsync(headerFooter);
                }

                // delete Aggregates
                foreach (WVClassAggregate clsAggregate in await wvClass.GetAggregatesAsync(CancellationToken.None))
                {
                    await repository.RemoveRepositoryItemAsync(clsAggregate);
                }

                // Remove Constraint sets
                foreach (WVConstraintSet constraintSet in await wvClass.GetConstraintSetsAsync(CancellationToken.None))
                {
                    // The second argument is passed as true for every constraint set removed here.
                    await WVConstraintSet.DeleteAsync(constraintSet, true);
                }

                // delete WSDL Info
                if (wvClass.WSDLInfo != null)
                {
                    // WSDL and LOB info are removed through repository commands rather than
                    // RemoveRepositoryItemAsync, matching how they were attached as relationship
                    // children at creation.
                    DeleteWSDLInfoCommand command = new DeleteWSDLInfoCommand(wvClass.WSDLInfo);
                    await wvClass.Repository.ExecuteCommandAsync(command, CancellationToken.None);
                }

                // delete LOB Info
                if (wvClass.LOBInfo != null)
                {
                    DeleteLOBInfoCommand command = new DeleteLOBInfoCommand(wvClass.LOBInfo);
                    await wvClass.Repository.ExecuteCommandAsync(command, CancellationToken.None);
                }

                // finally remove the class itself
                await repository.RemoveRepositoryItemAsync(wvClass);
            }
        }


        /// <summary>
        /// if this class is an extension of an external class(or another extension of another extended class),  we need to look it up.
        /// we need the extended class to verify if the external class ID and name are equal.
        /// </summary>
        public WVClass GetExternalClassThisExtends()
        {
            //to validate this we need to check to make sure that 'this' extends a class that is external
            //we should verify that each class extends the class rather than using the Class ID
            WVClass external = null;
            // Loads every class in the repository synchronously and takes the first whose
            // ExtendedExternalClassID equals this class's database id.
            RepositoryItemList<WVClass> classList = AsyncUtils.RunSynchronously(() => GetClassesAsync(Repository, CancellationToken.None));
            foreach (WVClass cls in classList)
            {
                if (cls.ExtendedExternalClassID == ID.DatabaseID)
                {
                    external = cls;
                    break;
                }
            }

            // Falls back to the pending map, which covers extensions created in this session whose
            // id link has not been filled in yet. The result is null when neither source has an
            // entry.
            if (external == null)
            {
                _mapPendinExtensions.TryGetValue(this, out external);
            }
            return external;
        }

        public string ToNumericAddress(string dataAddress)
        {
            // Synchronous form with emptyIfInvalid left false, so unresolved trailing segments do
            // not blank the result.
            return AsyncUtils.RunSynchronously(() => ToNumericAddressAsync(dataAddress));
        }

        public async Task<string> ToNumericAddressAsync(string dataAddress, bool emptyIfInvalid = false)
        {
            // Null, empty or whitespace input is returned unchanged rather than converted.
            if (string.IsNullOrWhiteSpace(dataAddress))
            {
                return dataAddress;
            }

            try
            {
                int indx = dataAddress.IndexOf('.');
                if (indx == -1)
                {
                    //single element, resolve down
                    long attribID;
                    // Only the single-element form checks stock attribute names; in a dotted
                    // address the first segment is resolved only through
                    // resolveAttributeFromString.
                    if (!WVAttribute.StockAttributes.TryGetID(dataAddress, out attribID))
                    {
                        WVAttribute attrib = await this.resolveAttributeFromString(dataAddress);
                        if (attrib == null)
                        {
                            // A single unresolved name returns null, whereas an unresolved first
                            // segment of a dotted address ends in string.Empty below.
                            return null;
                        }

                        // HasNonMatchingAttrAndClassAttrIds picks which id is emitted:
                        // ClassAttributeID when it is set, DatabaseID otherwise. The same choice
                        // is made for the first segment of a dotted address.
                        if (this.HasNonMatchingAttrAndClassAttrIds)
                        {
                            attribID = attrib.ClassAttributeID;
                        }
                        else
                        {
                            attribID = attrib.ID.DatabaseID;
                        }
                    }
                    return Convert.ToString(attribID);
                }

                // Splits at the first dot only; "A.B.C" becomes "A" and "B.C", and the remainder
                // is handed whole to the next class.
                string firstElement = dataAddress.Substring(0, indx);
                string remainder = dataAddress.Substring(indx + 1);

                WVAttribute attrib1 = await this.resolveAttributeFromString(firstElement);
                if (attrib1 != null)
                {
                    StringBuilder sb = new StringBuilder();
                    if (this.HasNonMatchingAttrAndClassAttrIds)
                    {
                        sb.Append(attrib1.ClassAttributeID);
                    }
                    else
                    {
                        sb.Append(attrib1.ID.DatabaseID);
                    }
                    sb.Append(".");

                    // The remainder is resolved against the class the first attribute relates to.
                    // If Customer has id 12 and its related class has Name with id 34,
                    // "Customer.Name" becomes "12.34".
                    WVClass cls = await attrib1.GetRelatedClassAsync(CancellationToken.None);
                    // When the attribute has no related class the remainder is dropped, so the
                    // result ends with a trailing dot, such as "12.".
                    if (cls != null)
                    {
                        string remainingElements = await cls.ToNumericAddressAsync(remainder, emptyIfInvalid);
                        // With emptyIfInvalid set, an empty or null result from any deeper segment
                        // blanks the whole address. Without it, the null or empty text is
                        // appended, leaving for example "12.".
                        if (string.IsNullOrEmpty(remainingElements) && emptyIfInvalid)
                        {
                            return string.Empty;
                        }
                        sb.Append(remainingElements);
                    }

                    return sb.ToString();
                }
            }
            catch { }

            // Reached when the first segment does not resolve or when any exception is caught
            // above.
            return string.Empty;
        }

        public string ToNumericAddress(IEnumerable<long> attribIdList)
        {
            // The id list is turned into its string form by RepositoryUtils alone; this class's
            // attributes are not consulted.
            return RepositoryUtils.ConvertDataAddressToString(attribIdList);
        }

        /// <summary>
        /// Every id is looked up in this class; unlike the string overload, later ids are not
        /// resolved against a related class.
        /// </summary>
        public string ToSymbolicAddress(IEnumerable<long> attribIdList)
        {
            var sb = new StringBuilder();
            foreach (var id in attribIdList)
            {
                if (sb.Length > 0)
                {
                    sb.Append(".");
                }

                string name;
                WVAttribute attrib;
                // A stock name wins. Otherwise the attribute found by class-attribute id supplies
                // the name.
                if (!WVAttribute.StockAttributes.TryGetName(id, out name) && (TryFindAttributeByClassAttrID(id, out attrib)))
                {
                    name = attrib.Name;
                }

                // If no usable name was found, the id's own digits are written, so an unknown 999
                // appears as "999" in the output.
                if (string.IsNullOrWhiteSpace(name))
                {
                    name = id.ToString();
                }

                sb.Append(name);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Works by first converting the symbolic form to a numeric string and then parsing it into
        /// ids. An address that fails to convert therefore produces no ids and returns false.
        /// </summary>
        public bool GetAttributesFromSymbolicAddress(string symbolicAddress,
            out WVClass.AttributeInfo[] attributeList)
        {
            //translate to numeric address then get from that
            IEnumerable<long> dataAddress = RepositoryUtils.ConvertStringToDataAddress(this.ToNumericAddress(symbolicAddress), false);
            this.GetAttributesForDataAddress(dataAddress, out attributeList);
            return attributeList.Length != 0;
        }


        public bool GetAttributesForDataAddress(IEnumerable<long> dataAddress, out WVClass.AttributeInfo[] attributeList)
        {
            // Blocks on the async version; the return value is true when at least one segment
            // resolved.
            attributeList = AsyncUtils.RunSynchronously(() => GetAttributesForDataAddressAsync(dataAddress, CancellationToken.None));
            return attributeList.Length != 0;
        }

        public async Task<WVClass.AttributeInfo[]> GetAttributesForDataAddressAsync(IEnumerable<long> dataAddress, CancellationToken cancellation)
        {
            var retVal = new List<WVClass.AttributeInfo>();

            // Ids are processed in order, and the first id that is neither stock nor an attribute
            // of this class stops the loop. For [12, 777, 34] with 777 unknown, only the entry for
            // 12 is returned.
            foreach (long attribID in dataAddress)
            {
                WVClass.AttributeInfo aInfo = null;

                //1 Template and WorkView session data stores the dataset ref number in the attribid list, so if the attribid
                //is not a real attribute we need to get out of here
                //2 every attribute is required to have a positive id, so this is a safe check to make
                string stockAttributeName;
                // Stock ids produce an entry flagged true with no WVAttribute behind it.
                if (WVAttribute.StockAttributes.TryGetName(attribID, out stockAttributeName))
                {
                    aInfo = new AttributeInfo(true, attribID, stockAttributeName, null);
                }
                else
                {
                    WVAttribute attrib = await TryFindAttributeByClassAttrIDAsync(attribID, cancellation).ConfigureAwait(false);
                    if (attrib != null)
                    {
                        // The entry records the attribute's DatabaseID, which can differ from the
                        // class-attribute id that was looked up.
                        long id = attrib.DatabaseID;
                        string name = await attrib.GetNameAsync();
                        aInfo = new AttributeInfo(false, id, name, attrib);
                    }
                }

                if (aInfo == null)
                {
                    break;
                }

                retVal.Add(aInfo);
                aInfo = null;
            }

            return retVal.ToArray();
        }

        public string GetAttributeDisplayName(IEnumerable<long> attribIdList)
        {
            // Count() enumerates the sequence; an empty list gives an empty string.
            if (attribIdList.Count() == 0)
            {
                return string.Empty;
            }

            string displayName = string.Empty;
            foreach (var id in attribIdList)
            {
                string d = string.Empty;
                WVAttribute attrib;
                if (!WVAttribute.StockAttributes.TryGetDisplayName(id, out d) && (TryFindAttributeByClassAttrID(id, out attrib)))
                {
                    d = attrib.DisplayName;
                }
                // Each name is added after a space, so "Customer" then "Name" builds " Customer
                // Name", which Trim turns into "Customer Name".
                displayName = string.Format("{0} {1}", displayName, d);
            }

            return displayName.Trim();
        }

        public async Task<string> GetAttributeDisplayNameAsync(IEnumerable<long> attribIdList,
            CancellationToken cancellation = default(CancellationToken))
        {
            if (attribIdList.Count() == 0)
            {
                return string.Empty;
            }

            string displayName = string.Empty;
            foreach (var id in attribIdList)
            {
                string d = string.Empty;
                // A stock display name takes precedence; only otherwise is the attribute looked up
                // by class-attribute id.
                if (!WVAttribute.StockAttributes.TryGetDisplayName(id, out d))
                {
                    WVAttribute attrib = await TryFindAttributeByClassAttrIDAsync(id, cancellation);
                    if (attrib != null)
                    {
                        d = attrib.DisplayName;
                    }
                }

                displayName = string.Format("{0} {1}", displayName, d);
            }

            return displayName.Trim();
        }

        public AttributeType GetLastAttributeDataType(IEnumerable<long> attribIdList)
        {
            if (attribIdList.Count() == 0)
            {
                return AttributeType.Unknown;
            }

            // Only the last id matters, and it is looked up in this class, not in the class
            // reached through earlier segments.
            long id = attribIdList.Last();
            WVAttribute attrib;
            if (TryFindAttributeByClassAttrID(id, out attrib))
            {
                return attrib.DataType;
            }


            // When no attribute matches, ids from 1 to 100 are cast to SystemAttributeType and its
            // data type is used; any other id gives Unknown.
            if ((id > 0) && (id <= 100))
            {
                return ((SystemAttributeType)id).GetDataType();
            }

            return AttributeType.Unknown;
        }


        public async Task<AttributeType> GetLastAttributeDataTypeAsync(IEnumerable<long> attribIdList, CancellationToken cancellation)
        {
            if (attribIdList.Count() == 0)
            {
                return AttributeType.Unknown;
            }

            long attribId = attribIdList.Last();

            // Same order as the synchronous version: attribute lookup first, then the 1-to-100
            // system range, then Unknown.
            WVAttribute attrib = await TryFindAttributeByClassAttrIDAsync(attribId, cancellation);
            if (attrib != null)
            {
                return attrib.DataType;
            }

            if ((attribId > 0) && (attribId <= 100))
            {
                return ((SystemAttributeType)attribId).GetDataType();
            }

            return AttributeType.Unknown;
        }

        public long GetLastAttributeDataLength(IEnumerable<long> attribIdList)
        {
            if (attribIdList.Count() == 0)
            {
                return 0;
            }

            long id = attribIdList.Last();
            WVAttribute attrib;
            if (TryFindAttributeByClassAttrID(id, out attrib))
            {
                return attrib.DataLength;
            }

            // For ids from 1 to 100 the stock attribute list is searched by ID. The result is 0
            // when no stock entry matches, and also for an empty list or an unknown id.
            if ((id > 0) && (id <= 100))
            {
                WVAttribute.StockAttribute sa = WVAttribute.StockAttributes.StockAttributeList.FirstOrDefault(o => o.ID == id);
                if (sa != null)
                {
                    return sa.DataLength;
                }
            }

            return 0;
        }

        public bool DoesAttributeHaveAssocatedDataset(IEnumerable<long> attribIdList)
        {
            if (attribIdList.Count() == 0)
            {
                return false;
            }

            long id = attribIdList.Last();
            WVAttribute attrib;
            // True only when the last id resolves to an attribute of this class and that attribute
            // has a dataset; stock ids always give false.
            return (TryFindAttributeByClassAttrID(id, out attrib) && attrib.HasDataset);
        }


        public string ToSymbolicAddress(string dataAddress)
        {
            if (string.IsNullOrWhiteSpace(dataAddress))
            {
                return dataAddress;
            }

            // Input not starting with a digit or '-' is treated as already symbolic and returned
            // as is, so the method can be applied to either form.
            if (!char.IsDigit(dataAddress[0]) && dataAddress[0] != '-')
            {
                return dataAddress;
            }

            try
            {
                int indx = dataAddress.IndexOf('.');
                if (indx == -1)
                {
                    //single element, resolve down
                    long attribID = Convert.ToInt64(dataAddress);

                    string name;
                    // A stock name is checked before class attributes for a single id. The dotted
                    // form checks only class attributes for its first id.
                    if (WVAttribute.StockAttributes.TryGetName(attribID, out name))
                    {
                        return name;
                    }

                    WVAttribute attrib;
                    if (TryFindAttributeByClassAttrID(attribID, out attrib))
                    {
                        return attrib.Name;
                    }
                }
                else
                {
                    long attribID = Convert.ToInt64(dataAddress.Substring(0, indx));
                    string remainder = dataAddress.Substring(indx + 1);

                    WVAttribute attrib;
                    if (TryFindAttributeByClassAttrID(attribID, out attrib))
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append(attrib.Name);

                        // "12.34" becomes "Customer.Name" when 12 relates to a class whose
                        // attribute 34 is Name. If the attribute has no related class, only its
                        // name is returned and the remainder is dropped.
                        WVClass cls = attrib.RelatedClass;
                        if (cls != null)
                        {
                            sb.Append(".");
                            sb.Append(cls.ToSymbolicAddress(remainder));
                        }
                        return sb.ToString();
                    }
                }
            }
            catch { }

            // Reached for ids that match nothing and for any exception caught above.
            return string.Empty;
        }


        // determine if this class is orphaned
        public bool IsOrphaned()
        {
            // A class is orphaned when GetParents yields no entries at all.
            return !GetParents().Any();
        }


        #endregion Methods
    }
}
