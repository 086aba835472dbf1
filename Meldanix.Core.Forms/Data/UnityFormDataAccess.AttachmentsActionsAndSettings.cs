/*
 * Reads and writes the database rows behind a form's translations, attachments, custom actions and
 * global settings. Translation and read methods run a static query for a form number and revision,
 * then unwrap each joined row into the domain object or tuple the caller needs. The insert methods
 * work parent first: each parent gets a legacy key before it is inserted, and that key is pushed
 * onto the in-memory model so the child rows written next can point back to it. StoreSettingsInDB
 * splits settings into inserts and updates, writes them in one transaction, and records the change
 * event after the commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.UnityForms.Data;
using Meldanix.Common;
using Meldanix.Common.Forms;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.UnityForms.Attachments;
using Meldanix.Common.Core.UnityForms.CustomActions;
using Meldanix.Common.Core.UnityForms.Translations;
using Meldanix.Configuration.ChangeRecorder;
using AttachedDocumentData = Meldanix.Core.UnityForms.Data.AttachedDocumentData;
using MeldanixConvert = Meldanix.Common.Utility.Convert;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Forms.Data
{
    public partial class UnityFormDataAccess : DataAccessBase, IUnityFormDataAccess
    {
        #region Translation Stuff

        public IList<TranslationLocale> GetTranslatedLanguagesForForm(long formNum, long revNum,
            IEnumerable<long> localeIDs)
        {
            // Only the locales in localeIDs are returned, limited to this form number and
            // revision. Each uflocale row becomes one TranslationLocale in the order the query
            // returns them.
            IList<TranslationLocale> returnList = new List<TranslationLocale>();
            IList<uflocale> ufLocaleList = GetTranslationsForForm.ExecuteList<uflocale>(NewDataOperation(),
	            new InClauseList(localeIDs), formNum, revNum);
            foreach (uflocale locale in ufLocaleList)
            {
                TranslationLocale translation = new TranslationLocale(locale.ufformnum, locale.formrevnum, locale.lcid,
                    locale.localename);
                returnList.Add(translation);
            }
            return returnList;
        }

        public IList<Tuple<ufstring, ufstringref>> GetTranslatedStringsForFormLocale(long formNum, long revNum,
            IEnumerable<long> localeIDs)
        {
            IList<Tuple<ufstring, ufstringref>> returnList = new List<Tuple<ufstring, ufstringref>>();
            // Each joined row holds both the string and its reference object. The two are paired
            // into one tuple per row, so a string with several references shows up once per
            // reference.
            foreach (var item in GetTranslatedStringsForLocale.ExecuteList(NewDataOperation(), new InClauseList(localeIDs), formNum, revNum))
            { 
                Tuple<ufstring, ufstringref> tran = new Tuple<ufstring, ufstringref>(item.GetDataObject<ufstring>(), item.GetDataObject<ufstringref>());
                returnList.Add(tran);
            }
            return returnList;
        }

        public IList<Tuple<ufstring, ufstringref>> GetTranslatedAttachmentStringsForFormLocale(long formNum,
            long formRevNum, IEnumerable<long> localeIDs, long attachmentType)
        {
            IList<Tuple<ufstring, ufstringref>> returnList = new List<Tuple<ufstring, ufstringref>>();
            // Same pairing as GetTranslatedStringsForFormLocale, but the query is further limited
            // to one attachment type.
            foreach (var item in GetTranslatedAttachmentStringsForLocale.ExecuteList(NewDataOperation(),
                new InClauseList(localeIDs), formNum, formRevNum, attachmentType))
            {
                Tuple<ufstring, ufstringref> tran = new Tuple<ufstring, ufstringref>(item.GetDataObject<ufstring>(),
                    item.GetDataObject<ufstringref>());
                returnList.Add(tran);
            }
            return returnList;
        }

        public IList<TranslationLocale> GetTranslatedLocalesForRevision(long formNum, long revNum)
        {
            IList<TranslationLocale> returnList = new List<TranslationLocale>();
            // Unlike GetTranslatedLanguagesForForm, there is no locale filter here: every locale
            // stored for the form and revision is returned.
            IList<uflocale> ufLocaleList = GetTranslationsForFormAndRevision.ExecuteList<uflocale>(NewDataOperation(), formNum, revNum);
            foreach (uflocale locale in ufLocaleList)
            {
                TranslationLocale translation = new TranslationLocale(locale.ufformnum, locale.formrevnum, locale.lcid,
                    locale.localename);
                returnList.Add(translation);
            }
            return returnList;
        }

        public IList<Tuple<ufstring, IList<ufstringref>>> GetTranslationTableByFormIDAndRevision(long formNum,
            long revNum)
        {
            // The flat joined rows are handed to GroupTranslationData, which produces one entry
            // per string with the list of its references.
            var query = GetTranslationTableByFormIDAndRevisionQuery.ExecuteList(NewDataOperation(), formNum, revNum);
            return GroupTranslationData(query);
        }

        #endregion

        #region Document Attachments Stuff

        public void InsertDocumentAttachmentControl(long attachmentDocTypeNum, long itemNum, long attachmentItemNum, long attachmentSequenceNumber)
        {
            // A zero document ID is rejected here because zero is the value the entity variant
            // stores in itemnum to mean "not tied to a document".
            if (itemNum == 0)
            {
                throw new ArgumentException("Zero is an invalid value for Document ID");
            }

            // A document attachment fills only the document ID. Instance type, item type and
            // object number are stored as 0, the opposite of InsertEntityAttachmentControl.
            InsertAttachmentInstance(attachmentDocTypeNum, itemNum, attachmentItemNum, 0, 0, 0, attachmentSequenceNumber);
        }

        public void InsertEntityAttachmentControl(long attachmentDocTypeNum, long attachmentItemNum, long instanceType, long itemType, long objectNum, long seqNum)
        {
            // An entity attachment stores itemNum as 0 and identifies its owner through
            // instanceType, itemType and objectNum instead.
            InsertAttachmentInstance(attachmentDocTypeNum, 0, attachmentItemNum, instanceType, itemType, objectNum, seqNum);
        }

        private void InsertAttachmentInstance(long attachmentDocTypeNum, long itemNum, long attachmentItemNum, long instanceType,
                                             long itemType, long objectNum, long seqNum)
        {
            var attachInstance = new ufformxattach();
            attachInstance.ufattachdoctypenum = attachmentDocTypeNum;
            attachInstance.itemnum = itemNum;
            attachInstance.ufattachmentitemnum = attachmentItemNum;
            attachInstance.ufinstancetype = instanceType;
            attachInstance.ufitemtype = itemType;
            attachInstance.ufobjectnum = objectNum;
            attachInstance.seqnum = seqNum;

            // No key is generated for this row. Its identity is the combination of document,
            // attachment type and attachment item set above.
            NewDataOperation().Insert(attachInstance);
        }

        public void SetAttachmentsToInactive(Document document, IEnumerable<AttachedFile> attachedFiles)
        {
            // With no files the method returns without querying. This also keeps an empty IN list
            // from being sent to the database.
            if (attachedFiles.Any())
            {
                // A single query fetches the matching rows for all files at once, so the loop
                // below only does an in-memory lookup per file.
                List<AttachedDocumentData> attachmentsWithNullFlags = GetAttachmentsWithNullFlags(attachedFiles);

                foreach (AttachedFile attached in attachedFiles)
                {
                    long itemNum = document.ID;
                    long ufattachdoctypenum = attached.Type.AttachedDocTypeNum;
                    // The attachment's ID is a string that must parse as a long; a non-numeric ID
                    // throws FormatException here and stops the rest of the loop.
                    long ufattachmentitemnum = long.Parse(attached.ID);
                    // The lookup must match document, type and attachment item together. The
                    // prefetch filters only by attachment item ID, so it can return rows that
                    // belong to other documents or types.
                    AttachedDocumentData attachmentToUpdate = attachmentsWithNullFlags.Find(attachedDocument => attachedDocument.Equals(itemNum, ufattachdoctypenum, ufattachmentitemnum));
                    if (attachmentToUpdate != null)
                    {
                        // Rows found by the prefetch go through SetAttachmentToInactive; every
                        // other file goes through UpdateAttachmentToInactive. Each call opens its
                        // own data operation.
                        SetAttachmentToInactive.Execute(NewDataOperation(), attachmentToUpdate.ItemNum, attachmentToUpdate.UFAttachDocTypeNum, attachmentToUpdate.UFAttachmentItemNum);
                    }
                    else
                    {
                        UpdateAttachmentToInactive.Execute(NewDataOperation(), itemNum, ufattachdoctypenum, ufattachmentitemnum);
                    }
                }
            }
        }

        private List<AttachedDocumentData> GetAttachmentsWithNullFlags(IEnumerable<AttachedFile> attachedFiles)
        {
            // The IN list is built from the same long.Parse of each file ID used by the caller, so
            // both agree on the numeric form.
            IEnumerable<AggregateDataObject> results = _databaseContext.Execute(GetRowsWithNullFlagsufformxattach, new InClauseList(attachedFiles.Select(file => long.Parse(file.ID))));
            var returnList = new List<AttachedDocumentData>();
            foreach (var result in results)
            {
                var dataObject = result.GetDataObject<ufformxattach>();
                // Only the three key columns are copied, because SetAttachmentsToInactive needs
                // nothing else to match and update a row.
                returnList.Add(new AttachedDocumentData
                                {
                                    ItemNum = dataObject.itemnum,
                                    UFAttachDocTypeNum = dataObject.ufattachdoctypenum,
                                    UFAttachmentItemNum = dataObject.ufattachmentitemnum
                                });
            }
            
            return returnList;
        }

        public void SetAttachmentsSequence(long itemNum, long attachmentTypeId, long attachmentItemNum,
                                          long attachmentSequenceNumber)
        {
            // The document, type and attachment item must all be non-zero to address an existing
            // row. The sequence may be zero, since numbering starts at 0.
            Guard.VerifyArgumentNotZero(itemNum, "itemNum");
            Guard.VerifyArgumentNotZero(attachmentTypeId, "attachmentTypeId");
            Guard.VerifyArgumentNotZero(attachmentItemNum, "attachmentItemNum");
            Guard.VerifyArgumentGreaterThanEqualZero(attachmentSequenceNumber, "attachmentSequenceNumber");

            // The new sequence is the first query argument, followed by the three key values that
            // select the row.
            UpdateAttachmentSequence.Execute(NewDataOperation(), attachmentSequenceNumber, itemNum, attachmentTypeId, attachmentItemNum);
        }

        #endregion
        
        #region Document Type Attachments Stuff

        public void InsertAttachmentConfiguration(UnityForm form)
        {
            foreach (AttachmentFormField attached in form.AttachmentFields)
            {
                // The sequence restarts at 0 for each attachment field. A field with two
                // attachment types gets sequence 0 for the first and 1 for the second.
                long seqNum = 0;
                foreach (AttachmentType documentType in attached.AttachmentTypes)
                {
                    ufattachxdoctype attachmentToDocTypesDO = FormMapper.MapAttachedFieldToConfiguredDocTypes(form, attached, documentType);
                    // The key is generated before the insert so the keyword mappings written right
                    // after can reference this row through attachedNum.
                    attachmentToDocTypesDO.ufattachdtnum = this.DataSourceName.GenerateLegacyKey(LegacyKeys.ufattachxdoctype);
                    attachmentToDocTypesDO.seqnum = seqNum++;

                    NewDataOperation().Insert(attachmentToDocTypesDO);
                    InsertAttachmentKeywordMapping(form, documentType, attachmentToDocTypesDO.ufattachdtnum);
                }
            }
        }

        public void InsertAttachmentKeywordMapping(UnityForm form, AttachmentType doc, long attachedNum)
        {
            // The mapper builds all the keyword mapping rows for one document type, and they are
            // inserted in a single call.
            IList<ufattachmapping> attachmentKeysToInsertDo = FormMapper.MapAttachmentKeywordMappings(form, doc, attachedNum);
            NewDataOperation().Insert(attachmentKeysToInsertDo);
        }

        public Dictionary<string, AttachmentCollection> GetAttachments(Session session, UnityForm form, long itemnum)
        {
            Dictionary<string, AttachmentCollection> returnValue = new Dictionary<string, AttachmentCollection>();

            // Builds a lookup from document type number to its configured type. Dictionary.Add
            // throws if two fields on the form configure the same document type number.
            Dictionary<long, AttachmentType> typeNumberToAttachmentType = new Dictionary<long, AttachmentType>();
            foreach (var attachmentField in form.AttachmentFields)
            {
                foreach (var attachmentType in attachmentField.AttachmentTypes)
                {
                    typeNumberToAttachmentType.Add(attachmentType.AttachedDocTypeNum, attachmentType);
                }
            }

            // Only attachments flagged active for this item and local form source are read. Rows
            // whose document type is not configured on the form are skipped.
            foreach (var result in GetActiveAttachmentsByInstance.ExecuteList(NewDataOperation(), itemnum, DataSourceType.LocalForm))
            {
                var dataObject = result.GetDataObject<ufformxattach>();
                AttachmentType type;
                if (typeNumberToAttachmentType.TryGetValue(dataObject.ufattachdoctypenum, out type))
                {
                    ufattachxdoctype attachmentFieldKeyMapping = result.GetDataObject<ufattachxdoctype>();
                    AttachmentCollection collection;
                    // Attachments are grouped by the field key from the joined configuration row,
                    // so each field gets its own collection in query order.
                    if (!returnValue.TryGetValue(attachmentFieldKeyMapping.uffieldkey, out collection))
                    {
                        collection = new AttachmentCollection();
                        returnValue.Add(attachmentFieldKeyMapping.uffieldkey, collection);
                    }

                    AttachmentFieldValue value = CreateAttachmentFieldValue(session, type, dataObject.ufattachmentitemnum, dataObject .seqnum);
                    collection.Add(value);
                }
            }

            return returnValue;
        }

        public static AttachmentFieldValue CreateAttachmentFieldValue(Session session, AttachmentType configuration, long requestedDocumentID, long seqNum)
        {
            // Document.FromID resolves the stored attachment ID. A null result is treated as a
            // document that no longer exists, not as an error.
            var docBasedOnAttachmentRecord = Document.FromID(session, requestedDocumentID);

            long actualId;
            string name;
            AttachmentDocumentStatus status;

            if (docBasedOnAttachmentRecord == null)
            {
                // When the document is missing, the requested ID is kept so the field still shows
                // which document it pointed to, with an empty name.
                actualId = requestedDocumentID;
                name = string.Empty;
                status = AttachmentDocumentStatus.DOCUMENT_NOT_FOUND;
            }
            else
            {
                actualId = docBasedOnAttachmentRecord.ID;
                name = docBasedOnAttachmentRecord.NameLocalized;
                // A document that exists but is flagged deleted is reported as DOCUMENT_DELETED
                // and keeps its localized name.
                status = (docBasedOnAttachmentRecord.IsDeleted ? AttachmentDocumentStatus.DOCUMENT_DELETED : AttachmentDocumentStatus.DOCUMENT_EXISTS);
            }

            // Values built here are always marked as coming from the TABLE source.
            return new AttachmentFieldValue(
				configuration,
				actualId,
                name,
                status,
                seqNum,
                AttachmentSourceType.TABLE,
                false, 
				false);
        }

        #endregion

        #region Custom Actions Stuff

        public DataObjectList<ufcustomaction> GetCustomActions(long formnum, long revnum)
        {
            // Returns the custom action rows exactly as the query gives them, with no mapping.
            return GetCustomActionsQuery.ExecuteList<ufcustomaction>(NewDataOperation(), formnum, revnum);
        }

        public void InsertCustomActions(UnityForm form)
        {
            // The index i pairs each mapped data object with form.CustomActions[i]. This assumes
            // the mapper returns the objects in the same order and count as the form's list.
            int i = 0;
            foreach (ufcustomaction dataObject in FormMapper.GetCustomActionDataObjects(form))
            {
                dataObject.ufcustomactionnum = this.DataSourceName.GenerateLegacyKey(LegacyKeys.ufcustomaction);
                // The key is assigned before the insert and then copied onto the in-memory action.
                // This is needed because InsertActions and InsertConditions read customAction.ID
                // as the foreign key for their rows.
                base.Insert(dataObject);
                
                IFormCustomAction action = form.CustomActions[i];
                action.ID = dataObject.ufcustomactionnum;

                InsertActions(action);
                InsertConditions(action);

                i++;
            }
        }

        public DataObjectList<ufuseraction> GetActions(long formnum, long revnum)
        {
            var returnValue = new DataObjectList<ufuseraction>();
            // Each aggregate row is joined data; only the ufuseraction part is kept.
            foreach (AggregateDataObject agg in GetActionsQuery.ExecuteList(NewDataOperation(), formnum, revnum))
            {
                returnValue.Add(agg.GetDataObject<ufuseraction>());
            }

            return returnValue;
        }

        public void InsertActions(IFormCustomAction customAction)
        {
            int i = 0;
            foreach (IFormAction action in customAction.Actions)
            {
                var actionObj = new ufuseraction();
                // Each action gets its own legacy key, and its sequence runs 0, 1, 2 within this
                // custom action. Three actions get seqnum 0, 1 and 2.
                actionObj.ufuseractionnum = this.DataSourceName.GenerateLegacyKey(LegacyKeys.ufuseraction);
                actionObj.ufcustomactionnum = customAction.ID;
                actionObj.ufactiontype = (long)action.Type;
                actionObj.flags = (long)0;
                actionObj.seqnum = i++;
                base.Insert(actionObj);

                // The new key is written back to the action before its options are mapped, so the
                // option rows are built against the saved action.
                action.ID = actionObj.ufuseractionnum;
                InsertActionOptions(action);
            }
        }

        public DataObjectList<ufuseractionoption> GetActionOptions(long formnum, long revnum)
        {
            var returnValue = new DataObjectList<ufuseractionoption>();
            // Only the option part of each joined row is returned.
            foreach (AggregateDataObject agg in GetActionOptionsQuery.ExecuteList(NewDataOperation(), formnum, revnum))
            {
                returnValue.Add(agg.GetDataObject<ufuseractionoption>());
            }

            return returnValue;
        }

        public void InsertActionOptions(IFormAction action)
        {
			// The mapper builds the option rows from the action. Each row gets a fresh legacy key
			// before it is inserted.
			foreach (ufuseractionoption doToInsert in FormMapper.GetActionOptionsDataObjects(action))
            {
                doToInsert.ufuseractoptnum = this.DataSourceName.GenerateLegacyKey(LegacyKeys.ufuseractionoption);
                base.Insert(doToInsert);
            }
        }

        public DataObjectList<ufusercondition> GetConditions(long formnum, long revnum)
        {
            // Only the condition part of each joined row is returned.
            IEnumerable<AggregateDataObject> aggregated = GetConditionsQuery.ExecuteList(NewDataOperation(), formnum, revnum);

            var returnValue = new DataObjectList<ufusercondition>();
            foreach (AggregateDataObject agg in aggregated)
            {
                returnValue.Add(agg.GetDataObject<ufusercondition>());
            }

            return returnValue;
        }

        public void InsertConditions(IFormCustomAction customAction)
        {
            // Sequence numbers cover all conditions of the custom action in one run, including
            // nested ones, in the order AllConditions yields them.
            int i = 0;
            foreach (IFormCondition condition in customAction.AllConditions)
            {
                var conditionObj = new ufusercondition();
                conditionObj.ufusercondnum = this.DataSourceName.GenerateLegacyKey(LegacyKeys.ufusercondition);
                conditionObj.ufcustomactionnum = customAction.ID;
                conditionObj.ufuserconditiontype = (long)condition.Type;
                conditionObj.connector = (long)condition.Connector;
                // Parentnum is read at insert time, so a nested condition only records its group's
                // key if the group was inserted earlier in this loop and SetConditionGroupChildren
                // had already run for it.
                conditionObj.ufparentnum = condition.Parentnum;
                conditionObj.flags = (long)0;
                conditionObj.seqnum = i++;
                base.Insert(conditionObj);

                // The key is written back before the options are inserted and before a group
                // passes it on to its children.
                condition.ID = conditionObj.ufusercondnum;
                InsertConditionOptions(condition);

                var conditionGroup = condition as ConditionGroup;
                if (conditionGroup != null)
                {
                    // After a group is saved, its key becomes Parentnum on each direct child.
                    // Children inserted later in the loop store it in ufparentnum.
                    SetConditionGroupChildren(conditionGroup);
                }
            }
        }

        public void SetConditionGroupChildren(ConditionGroup group)
        {
            foreach (IFormCondition condition in group.Conditions)
            {
                // Only direct children are updated here. Deeper levels get their parent when their
                // own group is inserted in InsertConditions.
                condition.Parentnum = group.ID;
            }
        }

        public DataObjectList<ufuserconditionoption> GetConditionOptions(long formnum, long revnum)
        {
            var returnValue = new DataObjectList<ufuserconditionoption>();
            // Only the condition option part of each joined row is returned.
            foreach (AggregateDataObject agg in GetConditionOptionsQuery.ExecuteList(NewDataOperation(), formnum, revnum))
            {
                returnValue.Add(agg.GetDataObject<ufuserconditionoption>());
            }

            return returnValue;
        }

        public void InsertConditionOptions(IFormCondition condition)
        {
	        foreach (ufuserconditionoption toInsert in FormMapper.GetConditionOptionsDataObjects(condition))
            {
                // Each condition option row gets its own legacy key before it is inserted.
                toInsert.ufusercondoptnum = this.DataSourceName.GenerateLegacyKey(LegacyKeys.ufuserconditionoption);
                base.Insert(toInsert);
            }
            
        }

        public IEnumerable<UnityScriptReference> GetUnityFormUnityScripts()
        {
            List<UnityScriptReference> returnList = new List<UnityScriptReference>();
            // The query takes no form arguments, so the result covers every script operation it
            // returns, not just those of one form.
            IEnumerable<AggregateDataObject> ptr = GetUnityFormUnityScriptsQuery.ExecuteList(NewDataOperation());
            foreach (AggregateDataObject aggObject in ptr)
            {
                var innerDo = aggObject.GetDataObject<unityscriptedoper>();
                // Only the operation number and name are carried over into the reference.
                var uf = new UnityScriptReference
                {
                    OperationID = innerDo.unityopernum,
                    Name = innerDo.unityopername
                };

                returnList.Add(uf);
            }

            return returnList;
        }

        #endregion Custom Actions

        #region Global Settings

        public void StoreSettingsInDB(IEnumerable<GlobalSettingData> settings, IUser user)
        {
            IEnumerable<GlobalSetting> num = settings.Select(settingData => settingData.Setting);
            // Looks up which of the incoming setting IDs already have a row. The IDs are passed to
            // the IN list as numbers and read back as GlobalSetting values.
            IEnumerable<GlobalSetting> existingSettingNums = _databaseContext.Execute(SelectSpecificGlobalSettingsQuery, new InClauseList(num.Cast<long>())).Select(ado => (GlobalSetting) ado.GetDataObject<ufsettings>().ufsettingid);
            IEnumerable<GlobalSettingData> settingsToInsert, settingsToUpdate;
            // If none of the settings exist yet, the split is skipped and every setting goes to
            // the insert list.
            if (existingSettingNums.Any())
            {
                List<GlobalSettingData> settingsToInsertList = new List<GlobalSettingData>();
                var settingsToUpdateList = new List<GlobalSettingData>();
                foreach(GlobalSettingData setting in settings)
                {
                    // A setting whose ID already has a row is updated; any other setting is
                    // inserted. With settings A and B where only A exists, A is updated and B is
                    // inserted.
                    if (existingSettingNums.Contains(setting.Setting))
                    {
                        settingsToUpdateList.Add(setting);
                        continue;
                    }

                    settingsToInsertList.Add(setting);
                    
                }

                settingsToInsert = settingsToInsertList;
                settingsToUpdate = settingsToUpdateList;
            }
            else
            {
                settingsToInsert = settings;
                settingsToUpdate = Enumerable.Empty<GlobalSettingData>();
            }

            using (DatabaseTransaction dbTransaction = _databaseContext.BeginTransaction())
            {
                // One change event collects the changes from both inserts and updates, so they are
                // recorded together.
                ChangeEvent changesEvent = QuickRetrieveChangeEvent(user, _databaseContext.DataSourceName);
                if (settingsToInsert.Any())
                {
                    InsertSettings(settingsToInsert, _databaseContext, changesEvent);
                }

                if (settingsToUpdate.Any())
                {
                    UpdateSettings(settingsToUpdate, _databaseContext, changesEvent);
                }

                // The commit comes before the changes are persisted, so the change record is only
                // written for data that was committed.
                dbTransaction.Commit();

                // The change recorder gets a fresh DatabaseContext on the same data source instead
                // of the one used for the transaction.
                ChangeRecorder.Create(new DatabaseContext(_databaseContext.DataSourceName)).PersistChanges(changesEvent);
            }
        }

        public Dictionary<GlobalSetting, GlobalSettingData> GetExistingGlobalSettings()
        {
            // Every stored setting is keyed by its setting ID. ToDictionary throws if two rows
            // share the same ID.
            return _databaseContext.Execute(GetAllGlobalSettingsQuery)
                                                .Select(ado => ado.GetDataObject<ufsettings>())
                                                .Select(setting => new GlobalSettingData(setting))
                                                .ToDictionary(data => data.Setting);
        }

        public void InsertSettings(IEnumerable<GlobalSettingData> settings, DatabaseContext context, ChangeEvent eventObject)
        {
            foreach(var setting in settings)
            {
                // The value is stored as its ToString() text. Reading it back depends on
                // GlobalSettingData parsing that text.
                var val = setting.Value.ToString();
                var dataObj = new ufsettings
                {
                    ufsettingid = (long) setting.Setting,
                    ufsettingvalue = val
                };
                
                // Inserts through the context it is given, which is the one holding the open
                // transaction when StoreSettingsInDB calls it.
                context.Insert(dataObj, false);
                // Each insert queues an Add item named by the setting's invariant-culture string,
                // using the row's ufsettingnum as read after the insert.
                eventObject.QueueChangeForTracking(new ChangeEventItem(ChangeType.Add, MeldanixConvert.ConvertToStringInvariantCulture(setting.Setting), ufsettings.TableName, dataObj.ufsettingnum, MigrationItemType.UF2_0_GLOBAL_SETTINGS_BASE));
            }
           
        }

        #endregion
    }
}
