namespace Meldanix.Configuration.Repository.Items
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.OnBaseStudio;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Repository.Items;
    using Meldanix.Common.Core.WorkView;
    using Meldanix.Configuration.Repository.Commands.WorkView;
    using Meldanix.Configuration.Repository.Events;
    using Meldanix.Configuration.Repository.Events.WorkView;
    using Meldanix.Configuration.Repository.Items.Interfaces;
    using Meldanix.Configuration.Repository.Items.WorkView.Components;
    using FenteLor;
    using ClassFlags = Meldanix.WorkView.ClassFlags;
    using Meldanix.Types;
    using Meldanix.Unity;
    using Meldanix.WorkView;
    using AttributeType = Meldanix.WorkView.AttributeType;

    public partial class WVClass :
        RepositoryItem<rmclass>,
        IWVClass,
        IUserGroupAccessWithRights<AccessRight>,
        IUserGroupAccessWithRights,
        IWVApplicationScope,
        IScope,
        IRepositoryItem,
        IComparable<IRepositoryItem>,
        ISupportWorkViewEvents,
        IScriptEventSource
    {
        /// <remarks>
        /// We perform a blocking wait purposefully here because this was how the
        /// method was written prior to its synchronous APIs being deprecated.
        /// </remarks>
        public System.Boolean TryFindAttributeByClassAttrID(System.Int64 classAttrID, out WVAttribute attrib)
        {
            attrib = AsyncUtils.RunSynchronously(() =>
                TryFindAttributeByClassAttrIDAsync(classAttrID, CancellationToken.None));
            return attrib is not null;
        }

        /// <summary>
        /// Finds an attribute by class attribute ID.
        /// </summary>
        /// <param name="classAttrID">The class attribute ID to search for.</param>
        /// <param name="cancellation">A cancellation token used to cancel the operation.</param>
        /// <returns>
        /// The attribute if there is a match; otherwise null.
        /// </returns>
        public Task<WVAttribute> TryFindAttributeByClassAttrIDAsync(
            Int64 classAttrID, CancellationToken cancellation)
        {
            // The class attribute ID is used as the attribute ID unless the mapping below says
            // otherwise.
            var id = classAttrID;

            // If we have a remote Imaging application and the attribute is an Unnamed Index attribute we need to use the
            // local Keyword Type ID
            if (HasNonMatchingAttrAndClassAttrIds
                && !ClassAttributeIDToAttributeIDMap.TryGetValue(key: classAttrID, value: out id))
            {
                id = classAttrID;
            }

            ItemID attribID = new(
                RepositoryItemType.WorkviewAttribute,
                id);
            return Repository.TryGetRepositoryItemAsync<WVAttribute>(
                attribID, cancellation);
        }

        /// <remarks>
        /// We perform a blocking wait purposefully here because this was how the
        /// method was written prior to its synchronous APIs being deprecated.
        /// </remarks>
        public System.Boolean TryFindAttributeByName(System.String name, out WVAttribute attrib)
        {
            attrib = AsyncUtils.RunSynchronously(() =>
                TryFindAttributeByNameAsync(name));
            return attrib is not null;
        }

        public async Task<WVAttribute> TryFindAttributeByNameAsync(System.String name)
        {
            // First looks only at attributes scoped to this class's ID. Inherited attributes are
            // reached only when none matches here.
            WVAttribute? result = await Repository.TryGetFirstItemAsync<WVAttribute>(
                name,
                RepositoryItemType.WorkviewAttribute,
                ID,
                CancellationToken.None);

            if (result is not null)
            {
                return result;
            }

            var baseClass = await GetExtendedClassAsync(CancellationToken.None);
            // Each base's own search also walks that base's ancestors, so the nearest class in the
            // chain that defines the name wins.
            while (baseClass != null)
            {
                result = await baseClass.TryFindAttributeByNameAsync(name);
                if (result != null)
                {
                    return result;
                }

                baseClass = baseClass.ExtendedClass;
            }

            return null;
        }

        public static System.Boolean TryFindByID(
            Repository repository,
            ItemID id,
            out WVClass cls)
        {
            cls = AsyncUtils.RunSynchronously(() =>
                TryFindByIDAsync(repository, id, CancellationToken.None));
            return cls is not null;
        }

        public static Task<WVClass> TryFindByIDAsync(
            Repository repository,
            ItemID id,
            CancellationToken cancellation = default)
        {
            return repository.TryGetRepositoryItemAsync<WVClass>(
                id, cancellation);
        }

        public static async Task<Boolean> IsNameInUseAsync(
            Repository repository,
            IEnumerable<ItemID> appIDList,
            RepositoryItem ignoreItem,
            System.String name,
            CancellationToken cancellation)
        {
            var foundClasses = await repository.TryGetItemsAsync<RepositoryItem>(
                name,
                RepositoryItemType.WorkviewClass,
                appIDList,
                cancellation);
            // With no ignoreItem, any match means the name is in use. With one, the name counts as
            // in use only if some match has a different ID, so renaming an item to its own name is
            // allowed.
            return (foundClasses.Length != 0)
                   && ((ignoreItem == null) || foundClasses.Any(o => o.ID != ignoreItem.ID));
        }

        public Int32 GetActionIndex(WVAction action)
        {
            return Repository.RelationshipManager.IndexOf(
                this, // Parent
                action, // Child
                RelationshipKeys.WorkView.Class.Action);
        }

        /// <summary>
        /// Gets the enumeration of classes.
        /// </summary>
        /// <param name="repository">The repository used to get the classes</param>
        /// <param name="cancellation">A cancellation token used to cancel the operation.</param>
        /// <returns>The enumeration of classes.</returns>
        public static Task<RepositoryItemList<WVClass>> GetClassesAsync(
            Repository repository,
            CancellationToken cancellation)
        {
            return repository.GetAllItemsAsync<WVClass>(RepositoryItemType.WorkviewClass, cancellation);
        }

        public static WVClass FromID(
            Repository repository,
            ItemID id)
        {
            if (repository.TryGetRepositoryItem(id, out WVClass foundClass))
            {
                return foundClass;
            }

            return null;
        }

        public static Task<WVClass> FromIDAsync(
            Repository repository,
            ItemID id,
            CancellationToken cancellation)
        {
            return repository.TryGetRepositoryItemAsync<WVClass>(id, cancellation);
        }

        /// <remarks>
        /// We deliberately return the first class matching this name irrespective of application
        /// </remarks>
        public static WVClass FromName(Repository repository, System.String name)
        {
            if (repository.TryGetFirstItem(name, RepositoryItemType.WorkviewClass, out WVClass foundClass))
            {
                return foundClass;
            }

            return null;
        }

        /// <summary>
        /// Internal call to move the doc type association within the doc type list
        /// </summary>
        /// <param name="dta">the doc type association to move</param>
        /// <param name="newIndex">the new index in the list</param>
        internal void MoveClassDTAToIndex(WVDocTypeAssociation dta, Int64 newIndex)
        {
            List<WVDocTypeAssociation> list;

            // Form and annotation associations are sequenced in their own list, separate from
            // every other association type, so a move only renumbers the list the association
            // belongs to.
            if (dta.Type == AssociationType.Form || dta.Type == AssociationType.Annotation)
            {
                list = FormDocTypeAssociations.ToList();
            }
            else
            {
                list = DocTypeAssociations.ToList();
            }

            // The lists are copies, so reordering them changes nothing by itself; only the
            // SetSequence calls below write the new order back to the associations.
            Int32 oldIndex = list.IndexOf(dta);
            if (oldIndex == -1)
            {
                // Throws when the association is not in the list chosen for its type, even if it
                // sits in the other list.
                throw new Exception("DTA is not in this class");
            }

            if (oldIndex == newIndex)
            {
                return;
            }

            list.RemoveAt(oldIndex);
            // newIndex is taken after the removal. For example, moving A from 0 to 2 in [A, B, C]
            // gives [B, C, A].
            list.Insert((Int32)newIndex, dta);
            // Sequences are renumbered from 1 across the whole list, so after the move above they
            // are B=1, C=2, A=3. Positions that did not move may get new numbers too.
            for (Int64 y = 0; y < list.Count; y++)
            {
                list[(Int32)y].SetSequence(y + 1);
            }
        }

        /// <summary>
        /// Internal call to move the docment class folder association within the folder list.
        /// </summary>
        /// <param name="assoc">the class folder association to move.</param>
        /// <param name="newIndex">the new index in the list.</param>
        internal async Task MoveClassFolderToIndexAsync(
            WVClassFolderAssociation assoc,
            Int64 newIndex)
        {
            // The local copy is used only to check that the association is present and to find its
            // old index; the stored order is changed by the relationship manager call below.
            var list = (await GetClassFolderTypesAsync(CancellationToken.None)).ToList();

            Int32 oldIndex = list.IndexOf(assoc);
            if (oldIndex == -1)
            {
                throw new Exception("Class folder is not in this class");
            }

            if (oldIndex == newIndex)
            {
                return;
            }

            list.RemoveAt(oldIndex);
            list.Insert((Int32)newIndex, assoc);

            // Moving toward the end passes an index one higher than the target. For example,
            // moving from 0 to 2 passes 3 to MoveToIndexAsync, while moving from 2 to 0 passes 0
            // unchanged.
            if (oldIndex < newIndex)
            {
                newIndex += 1;
            }

            await Repository.RelationshipManager.MoveToIndexAsync(
                this,
                assoc,
                (Int32)newIndex,
                RelationshipKeys.WorkView.Class.ClassFolderAssociation,
                CancellationToken.None);
        }

        /// <summary>
        /// For a given class, gets class filters that are related to that class from
        /// any other relationships in other classes.  Use this when deleting a class.
        /// </summary>
        /// <param name="skipCurrentClassRelation"> optional to skip over the current class relationship</param>
        /// <returns>An enumerable of all filters in the repository related to any
        /// other relationship to this class.</returns>
        public async Task<IEnumerable<WVFilter>> GetClassFiltersRelatedToThisClassAsync(
            Boolean skipCurrentClassRelation = true)
        {
            // A HashSet, so a class whose several relationship attributes all point here adds its
            // filters only once.
            HashSet<WVFilter> foundFilters = new HashSet<WVFilter>();
            var allClasses = await Repository.GetAllItemsAsync<WVClass>(RepositoryItemType.WorkviewClass);
            foreach (WVClass currentClass in allClasses)
            {
                if (skipCurrentClassRelation && ReferenceEquals(objA: currentClass, objB: this))
                {
                    // skip the current class relationship
                    continue;
                }

                foreach (WVAttribute attrib in await currentClass.GetAttributesAsync(CancellationToken.None))
                {
                    if (attrib.DataType == AttributeType.Relationship)
                    {
                        // Matching is by reference, so the related class has to be the same loaded
                        // instance as this one.
                        if (ReferenceEquals(
                            objA: await attrib.GetRelatedClassAsync(CancellationToken.None),
                            objB: this))
                        {
                            // Every filter of the referring class is collected, not only filters
                            // that use the relationship attribute.
                            foundFilters.AddRange(await currentClass.GetFiltersAsync(CancellationToken.None));
                        }
                    }
                }
            }

            return foundFilters;
        }

        public async Task SetUploadDocumentTypesAsync(
            IEnumerable<DocumentType> documentTypes,
            CancellationToken cancellation)
        {
            // Both sequences are copied to arrays so they can be compared position by position.
            var currentDocTypes = UploadDocumentTypes.ToArray();
            var newDocTypes = documentTypes.ToArray();

            // see if there's a change
            Boolean identical = false;

            // if the counts are the same, check to see if each doc type at the sequence is identical
            if (currentDocTypes.Length == newDocTypes.Length)
            {
                for (Int32 x = 0; x < documentTypes.Count(); x++)
                {
                    if (currentDocTypes[x].DatabaseID != newDocTypes[x].DatabaseID)
                    {
                        identical = true;
                        break;
                    }
                }
            }
            else
            {
                identical = true; // different counts
            }

            // Returns early when the lists match, so no command is queued and no change event is
            // raised.
            if (!identical)
            {
                // no change, continue on without doing anything
                return;
            }

            // change, so clear all doc types relationships
            await Repository.RelationshipManager.RemoveAllChildrenAsync(
                this,
                RelationshipKeys.WorkView.Class.DocumentType_Upload,
                CancellationToken.None);
            foreach (DocumentType dt in documentTypes)
            {
                // set the relationship between the class and the doc types
                await Repository.RelationshipManager.AddChildAsync(
                    this,
                    dt,
                    RelationshipKeys.WorkView.Class.DocumentType_Upload,
                    CancellationToken.None);
            }

            // The command is queued after the relationships are rewritten; then the modified and
            // property-changed notifications follow.
            await Repository.AddCommandAsync(
                new SetClassUploadDocumentTypesCommand(this),
                cancellation)
                .ConfigureAwait(continueOnCapturedContext: false);

            await OnModifiedAsync(
                    ChangeType.Unknown,
                    BindingEventArgs.UploadDocumentTypes.PropertyName,
                    cancellation)
                .ConfigureAwait(continueOnCapturedContext: false);

            OnPropertyChanged(BindingEventArgs.UploadDocumentTypes);
        }

        public async Task<Boolean> MoveFolderAsync(
            WVDocFolder folder,
            Int32 toIndex)
        {
            // Throws rather than returning false when the folder belongs to another class; false
            // can come only from the move itself.
            if (!(await GetDocFoldersAsync(CancellationToken.None)).Contains(folder))
            {
                throw new InvalidOperationException(
                    "The class does not contain the folder");
            }

            var moveResult = await Repository.RelationshipManager.MoveToIndexAsync(
                this,
                folder,
                toIndex,
                RelationshipKeys.WorkView.Class.DocFolder,
                CancellationToken.None);
            OnPropertyChanged(BindingEventArgs.DocFolders);

            // The sequence command is queued even when moveResult is false.
            await Repository.AddCommandAsync(
                new UpdateDocFolderSequenceCommand(this),
                CancellationToken.None);

            return moveResult;
        }

        public IEnumerable<Tuple<String, Int64, Int64>> SecurityAttributeTitles
        {
            get
            {
                HashSet<Tuple<String, Int64, Int64>> returnList =
                    new HashSet<Tuple<String, Int64, Int64>>();
                foreach (rmclasssecurityattribute obj in GetDataObjects<rmclasssecurityattribute>())
                {
                    Tuple<String, Int64, Int64> newTuple = new Tuple<String, Int64, Int64>(
                        obj.tokenname,
                        obj.sequenceid,
                        obj.classsecurityattributeid);
                    returnList.Add(newTuple);
                }

                // The rows are rebuilt from an ordering by sequenceid and then by row ID only when
                // there is more than one. The tuple includes the row ID, so rows with the same
                // token name and sequence still appear separately.
                if (returnList.Count > 1)
                {
                    returnList = new HashSet<Tuple<String, Int64, Int64>>(
                        returnList.OrderBy(o => o.Item2)
                            .ThenBy(o => o.Item3));
                }

                return returnList;
            }
        }

        public IEnumerable<String> GetSecurityAttributeRelationships(String titleName)
        {
            foreach (rmclasssecurityattribute obj in GetDataObjects<rmclasssecurityattribute>())
            {
                // The token name is compared with the current culture and is case sensitive. All
                // matching rows are yielded, not only the first.
                if (String.Equals(
                    obj.tokenname,
                    titleName,
                    StringComparison.CurrentCulture))
                {
                    yield return obj.dataaddress;
                }
            }
        }

        /// <summary>
        /// Sets the IsDelete property before removing the rows, and then raises a modified
        /// notification with no property name.
        /// </summary>
        public Task DeleteSecurityAttributeRelationshipsAsync(CancellationToken cancellation)
        {
            RepositoryItemData.SetProperty("IsDelete", value: true);
            RemoveDataObjectsOfType<rmclasssecurityattribute>();
            return OnModifiedAsync(ChangeType.Unknown, propertyName: null, cancellation);
        }

        /// <summary>
        /// This method is used to re-set the security attribute rows of the class based on the
        /// 'titleAndSourceList' param and also update the column 'sequenceid'.
        /// It 1st loads all rmclasssecurityattribute rows into a dictionary and then based on the 'titleAndSourceList',
        /// it loops each of it, matches it in the loaded dictionary (or creates a new row), replaces the value for
        /// column 'dataaddress', re-sets the column 'sequenceid' and renames the token if needed. Then it removes
        /// all rows, adds the new rows and calls 'OnModifiedAsync()' method to save in the database.
        /// </summary>
        /// <remarks>
        /// This method assumes that the 'titleAndSourceList' contains all attributes that need to set in class, it
        /// will not work with a single new attribute.
        /// </remarks>
        /// <param name="titleAndSourceList">List of Source Details to be added to the attribute</param>
        /// <param name="cancellation">A cancellation token used to cancel the operation.</param>
        public async Task SetSecurityAttributeRelationshipsAsync(
            IEnumerable<Tuple<Int64, String, String, String>> titleAndSourceList,
            CancellationToken cancellation)
        {
            // List will hold all new items to be added after removing other
            var newRows = new List<rmclasssecurityattribute>();
            // Map will hold all the loaded items
            var map = GetDataObjects<rmclasssecurityattribute>().ToDictionary(o => o.tokenname);

            //Get the new sequence values here
            foreach (var (sequenceID, existingTokenName, newTokenName, dataAddress) in titleAndSourceList)
            {
                // When the old token name is not found, a new row is created. Its tokenname is
                // already newTokenName, so the rename step below is skipped for it.
                if (!map.TryGetValue(existingTokenName, out var existingObj))
                {
                    existingObj = new rmclasssecurityattribute
                    {
                        sequenceid = sequenceID,
                        classid = DatabaseID,
                        tokenname = newTokenName
                    };
                }

                existingObj.dataaddress = dataAddress;

                existingObj.sequenceid = sequenceID;

                // A rename also renames every user group security attribute whose name matches the
                // old token, so group grants keep pointing at the row.
                if (existingObj.tokenname != newTokenName)
                {
                    // find any existing and change accordingly
                    foreach (WVUserGroupSecurityAttribute securityAttribute in await Repository.TryGetItemsAsync<WVUserGroupSecurityAttribute>(
                        existingObj.tokenname,
                        RepositoryItemType.UserGroupSecurityAttribute,
                        cancellation))
                    {
                        securityAttribute.Name = newTokenName;
                    }

                    existingObj.tokenname = newTokenName; // save new token
                }

                newRows.Add(existingObj);

                //clear the reference
                existingObj = null;
            }

            // Every existing row is removed and only the rows built from the input are added back.
            // Any token not in titleAndSourceList is dropped, which is why the list has to hold
            // the complete set.
            RemoveDataObjectsOfType<rmclasssecurityattribute>();
            AddDataObjects(newRows); //save the row

            await OnModifiedAsync(ChangeType.Unknown, propertyName: null, cancellation);
        }

        public void SetLocalOrLinkedServerExternalClassInformation(
            String server,
            String database,
            String tableName,
            Boolean truncateTimeStamp)
        {
            // Clearing first keeps only one external source type set on the class; the same order
            // is followed in each setter below.
            ClearExternalClassInformation();
            ClassFlags flag = ClassFlags.ExternalSQLClass;
            if (truncateTimeStamp)
            {
                // The timestamp-truncation flag is set together with the SQL flag, and
                // TruncateTimestamp is also stored as a property below.
                flag |= ClassFlags.TruncateODBCTimestamp;
            }

            dataObject.flags = dataObject.flags.SetFlag(
                flag,
                true);

            LinkedServerName = server;
            LinkedServerDBName = database;
            ExtTableName = tableName;
            TruncateTimestamp = truncateTimeStamp;
        }

        public void SetODBCExternalClassInformation(
            System.String dataSource,
            System.String tableName,
            System.String userName,
            System.String password,
            System.Boolean containsUnicodeData,
            System.Boolean forceCaseInsensitivity,
            Boolean updatePassword)
        {
            ClearExternalClassInformation();
            dataObject.flags = dataObject.flags.SetFlag(
                ClassFlags.ExternalODBCClass,
                true);

            // In the system calls only update the password if it's different than what we have now.
            //		otherwise the system calls cause us to lose the saved database password.
            if (updatePassword)
            {
                // When updatePassword is false the stored password stays as it is, and the
                // password argument is ignored.
                ODBCPassword = password;
            }

            ODBCSourceName = dataSource;
            ODBCUserName = userName;
            ExtTableName = tableName;
            ContainsUnicodeDataForExternalClass = containsUnicodeData;
            ForceCaseInsensitivity = forceCaseInsensitivity;
        }

        public void SetExternalClassTypeAsUnityScriptFilled()
        {
            ClearExternalClassInformation();
            dataObject.flags = dataObject.flags.SetFlag(
                ClassFlags.ClassContentsFromDEF,
                true);
        }

        public void SetExternalClassTypeAsEISFilled()
        {
            ClearExternalClassInformation();
            dataObject.flags = dataObject.flags.SetFlag(
                ClassFlags.ExternalEISClass,
                true);
        }

        public void SetClassScreenInformation(
            System.String name,
            System.String displayName)
        {
            _defaultScreen.Name = name;
            _defaultScreen.ScreenTitle = displayName;
        }

        public IEnumerable<WVClass> GetExtendedClasses()
        {
            var returnList = new List<WVClass>();
            foreach (WVApplication app in WVApplication.GetApplications(Repository))
            {
                // Direct children only: a class is matched when its ExtendsClassID has the same
                // DatabaseID as this class, in any application.
                returnList.AddRange(app.Classes.Where(o => o.ExtendsClassID.DatabaseID == DatabaseID));
            }

            return returnList;
        }

        /// <summary>
        /// Gets all classes in the system extending this class.
        /// </summary>
        /// <param name="includeDescendantClasses">if true list contains class which are extending
        /// extended classes by this class as well.</param>
        /// <returns>Collection of Classes extending this class.</returns>
        public async Task<IEnumerable<WVClass>> GetExtendedClassesAsync(
            Boolean includeDescendantClasses = false)
        {
            var returnList = new List<WVClass>();
            foreach (WVApplication app in await WVApplication.GetApplicationsAsync(
                Repository,
                CancellationToken.None))
            {
                var classes = await app.GetClassesAsync();
                foreach (WVClass cls in classes)
                {
                    if (cls.ExtendsClassID.DatabaseID == DatabaseID)
                    {
                        returnList.Add(cls);
                        // Each child's descendants are added right after that child, so the list
                        // is depth-first.
                        if (includeDescendantClasses)
                        {
                            returnList.AddRange(await cls.GetExtendedClassesAsync(true));
                        }
                    }
                }
            }

            return returnList;
        }

        public async Task<Boolean> CanExtendAsync(ItemID classID)
        {
            // True when classID is this class itself or any class in its base chain.
            Boolean canExtend = ID == classID
                                || (await GetBaseClassesAsync()).Any(o => o.ID == classID);
            return canExtend;
        }

        /// <summary>
        /// Get all base classes of the class, this would include it's parent classes in the application scope
        /// as well as it's parent for it's application. This list will return ordered with the most base class first
        /// and immediate parent last.
        /// </summary>
        public IEnumerable<WVClass> GetBaseClasses()
        {
            var returnList = new List<WVClass>();
            // A class that extends nothing returns an empty list without walking.
            if (!ExtendsClassID.Equals(ItemID.None))
            {
                WVClass currentClass = this;
                // Walks parent by parent, adding the immediate parent first, until a class is
                // reached that does not extend another. It throws if any link in the chain cannot
                // be loaded.
                do
                {
                    currentClass = currentClass.ExtendedClass;
                    if (currentClass == null)
                    {
                        throw new Exception(
                            $"Cannot find class with ID {ExtendsClassID}");
                    }

                    returnList.Add(currentClass);
                } while (currentClass.IsExtendedClass);
            }

            return returnList;
        }

        public async Task<IEnumerable<WVClass>> GetBaseClassesAsync()
        {
            var returnList = new List<WVClass>();
            if (!ExtendsClassID.Equals(ItemID.None))
            {
                WVClass currentClass = this;
                do
                {
                    currentClass = await currentClass.GetExtendedClassAsync(CancellationToken.None);
                    if (currentClass == null)
                    {
                        throw new Exception(
                            $"Cannot find class with ID {ExtendsClassID}");
                    }

                    returnList.Add(currentClass);
                } while (currentClass.IsExtendedClass);
            }

            return returnList;
        }

        public IEnumerable<WVAttribute> GetAncestorAttributesOfIndexType(
            AttributeIndexType typeToLookFor)
        {
            var foundAttributes = new List<WVAttribute>();
            // Starts at the parent, so this class's own attributes are never included.
            var currentClass = ExtendedClass;
            while (currentClass is not null)
            {
                foundAttributes.AddRange(
                    currentClass.NativeAttributes.Where(o =>
                        o.IndexType == typeToLookFor));
                currentClass = currentClass.ExtendedClass;
            }

            return foundAttributes;
        }

        public IEnumerable<WVAttribute> GetDescendantAttributesOfIndexType(
            AttributeIndexType typeToLookFor)
        {
            var foundAttributes = new List<WVAttribute>();

            // Covers children and, through recursion, all of their descendants; this class's own
            // attributes are excluded.
            foreach (var child in GetExtendedClasses())
            {
                foundAttributes.AddRange(child.NativeAttributes.Where(o =>
                                             o.IndexType == typeToLookFor));
                foundAttributes.AddRange(child.GetDescendantAttributesOfIndexType(typeToLookFor));
            }

            return foundAttributes;
        }

        public Boolean IsStockAttributeValid(
            StockAttributeID stockAttribute,
            Boolean displayColumn)
        {
            // Non-external classes accept every stock attribute.
            if (!IsExternalClass)
            {
                return true;
            }

            // External classes accept only Keyword, and only when the class is unique indexed or
            // has a composite key. For ODBC classes with a composite key, it is accepted only as a
            // display column.
            return stockAttribute == StockAttributeID.Keyword
                   && (IsUniqueIndexed || (HasCompositeKey && (!IsODBCExternal || displayColumn)));
        }

        public Boolean AllowStockAttributeType(
            SystemAttributeType type,
            Boolean forDisplay)
        {
            switch (type)
            {
                case SystemAttributeType.Keyword:
                    if (!IsExternalClass)
                    {
                        return true;
                    }

                    if (IsUniqueIndexed)
                    {
                        return true;
                    }

                    // Same rule as IsStockAttributeValid: for an external class without a unique
                    // index, a composite key is needed, and an ODBC class is allowed it only for
                    // display.
                    return HasCompositeKey && (!IsODBCExternal || forDisplay);
                case SystemAttributeType.Institution:
                    if (IsExternalClass)
                    {
                        return false;
                    }

                    return SupportsInstitutions;
                case SystemAttributeType.KeywordType:
                case SystemAttributeType.Timestamp:
                case SystemAttributeType.Creator:
                case SystemAttributeType.DocDate:
                case SystemAttributeType.StreamHandle:
                case SystemAttributeType.CacheFileName:
                case SystemAttributeType.ObjectFormat:
                    // These attributes are available only on classes that are not external.
                    return !IsExternalClass;
                default:
                    return true;
            }
        }

        public async Task<Int64> GetTableWidthBytesAsync()
        {
            // width of rmclass row plus width of nativeattrs
            Int64 nativeAttributeWidthBytes =
                WVAttribute.GetColumnsWidthInBytes(
                    await GetNativeAttributesAsync(CancellationToken.None));
            // An extended class adds 8 bytes to its native columns and any other class adds 75.
            // For example, 100 bytes of native columns give 108 or 175.
            return nativeAttributeWidthBytes + (IsExtendedClass ? 8 : 75);
        }

        public DisplayObjectProp GetDisplayObjectPropForContext(ContextType contextType, ItemID contextItemId)
        {
            DisplayObjectProp result = null;
            // Matches on both context type and context item; returns null when no row matches.
            var displayObjectProps = GetDataObjects<rmdisplayobjprops>()
                .FirstOrDefault(o => o.contexttype == (long)contextType && o.contextid == contextItemId.DatabaseID);
            if (displayObjectProps != null)
            {
                result = new DisplayObjectProp(displayObjectProps);
            }

            return result;
        }

        public void SetDisplayObjectPropForContext(
            ContextType contextType,
            ItemID contextItemID,
            ItemID screenItemID,
            CancellationToken cancellationToken,
            RepositoryItem relatedRepositoryItem = null)
        {
            // The row holds the context, the class and the screen by their IDs, as the server's
            // class handler reads them (rmdisplayobjprops has no name, title or data address).
            // SingleOrDefault throws if more than one row exists for the same context.
            var displayObjectProps = GetDataObjects<rmdisplayobjprops>()
                .SingleOrDefault(o => o.contexttype == (long)contextType
                                      && o.contextid == contextItemID.DatabaseID);
            if (displayObjectProps == null)
            {
                displayObjectProps = new rmdisplayobjprops
                {
                    contexttype = (long)contextType,
                    contextid = contextItemID.DatabaseID,
                    classid = DatabaseID,
                    screenid = screenItemID.DatabaseID
                };
                AddDataObject(displayObjectProps);
            }
            else
            {
                displayObjectProps.screenid = screenItemID.DatabaseID;
            }

            // add it here so we can tell it's handled, it would be better if we checked for the existence of this
            // property somehow more elegantly, but we'll have to wait until we are able to not use ItemData
            //      and can refactor this out of the code
            RepositoryItemData.SetProperty(Meldanix.Configuration.Repository.RepositoryConstants.SetProperty_ClassDisplayObjectAdded, value: true);
        }

        internal async Task OnViewComponentAddedToClass(WVViewComponent view)
        {
            await ViewAttachedOrDetachedEvent.FireEventAsync(
                 this,
                 new WVViewEventArgs(this, view));
        }

        internal async Task OnViewComponentRemovedFromClass(WVViewComponent view)
        {
            await ViewAttachedOrDetachedEvent.FireEventAsync(
                this,
                new WVViewEventArgs(this, view));
        }

        internal Task OnScreenComponentAddedToClassAsync(WVScreenComponent screen)
        {
            return ScreenAttachedOrDetachedEvent.FireEventAsync(this, EventArgs.Empty);
        }

        internal async Task OnScreenComponentRemovedFromClass(WVScreenComponent screen)
        {
            await ScreenAttachedOrDetachedEvent.FireEventAsync(this, EventArgs.Empty);
        }

        internal async Task OnMoveViewToIndexAsync(WVViewComponent view, Int32 toIndex)
        {
            await ViewSequenceChangedEvent.FireEventAsync(this, EventArgs.Empty);
        }

        internal async Task OnDocFolderAddedAsync(WVDocFolder folder)
        {
            await Repository.RelationshipManager.AddChildAsync(
                this,
                folder,
                RelationshipKeys.WorkView.Class.DocFolder,
                CancellationToken.None);
            OnPropertyChanged(BindingEventArgs.DocFolders);
        }

        internal async Task OnDocFolderDeletedAsync(WVDocFolder folder)
        {
            await Repository.RelationshipManager.RemoveChildAsync(
                this,
                folder,
                RelationshipKeys.WorkView.Class.DocFolder,
                CancellationToken.None);
            OnPropertyChanged(BindingEventArgs.DocFolders);
        }

        internal async Task AttachAggregateAsync(WVClassAggregate classAggregate)
        {
            // The repository is compared by reference, so the aggregate must come from this same
            // repository instance.
            if (classAggregate.Repository != Repository)
            {
                throw new Exception(
                    $"Class aggregate {classAggregate.Name} is not in the same repository as Class {Name}");
            }

            // A false result from TryAddChildAsync is treated as a duplicate and turned into an
            // exception.
            if (!await Repository.RelationshipManager.TryAddChildAsync(
                this,
                classAggregate,
                RelationshipKeys.WorkView.Class.ClassAggregate,
                CancellationToken.None))
            {
                throw new Exception(
                    $"Cannot insert duplicate class aggregate {classAggregate.Name} in Class {Name} ");
            }

            OnPropertyChanged(BindingEventArgs.Aggregates.PropertyName);
        }

        internal async Task DetachAggregateAsync(WVClassAggregate classAggregate)
        {
            // A false result from removal means the aggregate was not attached, which is treated
            // as an error.
            if (!await Repository.RelationshipManager.RemoveChildAsync(
                this,
                classAggregate,
                RelationshipKeys.WorkView.Class.ClassAggregate,
                CancellationToken.None))
            {
                throw new Exception(
                    $"Class {Name} does not contain the class aggregate {classAggregate.Name}");
            }

            OnPropertyChanged(BindingEventArgs.Aggregates.PropertyName);
        }

        internal async Task AttachObjectHeadFoot(WVObjectHeadFoot objectHeadFoot)
        {
            if (objectHeadFoot.Repository != Repository)
            {
                throw new Exception(
                    $"ObjectHeadFoot {objectHeadFoot.Name} is not in the same repository as Class {Name}");
            }

            // A false result from TryAddChildAsync is treated as a duplicate. No property-changed
            // notification is raised for heads and foots.
            if (!await Repository.RelationshipManager.TryAddChildAsync(
                this,
                objectHeadFoot,
                RelationshipKeys.WorkView.Class.ObjectHeadFoot,
                CancellationToken.None))
            {
                throw new Exception(
                    $"Cannot insert duplicate objectHeadFoot {objectHeadFoot.Name} in Class {Name} ");
            }
        }

        internal async Task DetachObjectHeadFoot(WVObjectHeadFoot objectHeadFoot)
        {
            if (!await Repository.RelationshipManager.RemoveChildAsync(
                this,
                objectHeadFoot,
                RelationshipKeys.WorkView.Class.ObjectHeadFoot,
                CancellationToken.None))
            {
                throw new Exception(
                    $"Class {Name} does not contain the objectHeadFoot {objectHeadFoot.Name}");
            }
        }
    }
}
