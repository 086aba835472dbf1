/*
 * Stores and reads form templates, form instances, template actions, user groups and user-defined
 * datasets, using `ufform` header rows and `ufformrev` revision rows for templates. Templates are
 * written as a header plus one revision. `GetMaxRevisionNum` supplies the highest stored revision,
 * which drives draft numbering, publishing and the template lists. New keys come from
 * `KeyGenerator.GenerateLegacyKey` and are written back onto the model objects before `FormMapper`
 * turns them into rows. Most methods get a fresh `NewDataOperation` for each statement, and only
 * `UpdateFormAndGroups` opens a transaction scope itself.
 */
using Meldanix.Common;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Security;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using Schema = FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Forms.Data {
   public partial class UnityFormDataAccess : DataAccessBase, IUnityFormDataAccess {

      /// <summary>
      /// Inserts the instance row only when none exists for this item, instance type, item type and
      /// object. If a row exists with the same template and revision, nothing is written and `lang`
      /// is not compared. If it exists with another template or revision, an exception is thrown:
      /// for example, a stored row with form 5 revision 2 and a call with form 5 revision 3 throws.
      /// </summary>
      private void InsertFormInstanceRecordCore(long itemnum, long formnum, long formrevnum, long instanceType,
                                                long itemType, long objectnum, string lang) {
         // The template columns are left out of the lookup, so a row bound to a different template
         // is still found and can be rejected below.
         var whereClause = new WhereClause();
         whereClause.Add(ufforminstance.Columns.ITEMNUM, itemnum);
         whereClause.Add(ufforminstance.Columns.UFINSTANCETYPE, instanceType);
         whereClause.Add(ufforminstance.Columns.UFITEMTYPE, itemType);
         whereClause.Add(ufforminstance.Columns.UFOBJECTNUM, objectnum);

         var dbInstance = NewDataOperation().Select<ufforminstance>(whereClause);
         // A null result is taken to mean no matching instance row, so a new one is built from all
         // the arguments.
         if (dbInstance == null) {
            dbInstance = new ufforminstance();
            dbInstance.itemnum = itemnum;
            dbInstance.ufformnum = formnum;
            dbInstance.formrevnum = formrevnum;
            dbInstance.ufinstancetype = instanceType;
            dbInstance.ufitemtype = itemType;
            dbInstance.ufobjectnum = objectnum;
            dbInstance.uflang = lang;

            NewDataOperation().Insert(dbInstance);
         } else if (dbInstance.ufformnum != formnum || dbInstance.formrevnum != formrevnum) {
            throw new Exception(
               $"The FormInstance record inserted has already a record for itenum:{itemnum} but is associated to a different template (formid:{formnum}, formrevnum:{formrevnum}");
         }
      }

      /// <summary>
      /// The null check runs before any database work, so a null entry throws without opening an
      /// operation.
      /// </summary>
      public void InsertFieldLogEntry(FormFieldLogEntry logEntry) {
         Guard.VerifyArgumentNotNull(logEntry, nameof(logEntry));
         NewDataOperation().Insert(logEntry);
      }

      public ufforminstance GetFormInstanceByDocumentID(long itemnum) {
         // Zero is refused as a document ID, and every other value goes straight to the query.
         if (itemnum == 0) {
            throw new ArgumentException("Zero is an invalid value for Document ID");
         }

         return GetFormInstanceByDocumentIDQuery.Execute<ufforminstance>(NewDataOperation(), itemnum);
      }

      /// <summary>
      /// Unlike the lookup by document ID, no argument is checked here; the three values are passed
      /// to the query as given.
      /// </summary>
      public ufforminstance GetFormInstanceByEntityID(long objectnum, long instanceType, long itemType) {
         return GetFormInstanceByEntityIDQuery.Execute<ufforminstance>(NewDataOperation(), objectnum, instanceType,
                                                                       itemType);
      }

      /// <summary>
      /// Picks the lookup from the data source type: document-capable types search by `ItemNum`,
      /// entity-backed types by `ObjectNum`, the numeric type and `ItemTypeNum`. Any other type
      /// throws. The result is null when the query finds nothing.
      /// </summary>
      public Tuple<ufforminstance, ufform, ufformrev> GetFormInstanceAndTemplateHeader(FormInstanceData instanceData) {
         AggregateDataObject instanceAndTemplate = null;

         // This test comes first, so a type that satisfies both traits uses the document path.
         if (DataSourceTypeTraits.CanCreateDocuments(instanceData.DataSourceType)) {
            if (instanceData.ItemNum == 0) {
               throw new ArgumentException("Zero is an invalid value for Document ID");
            }

            instanceAndTemplate = GetFormInstanceAndTemplateHeaderByDocumentIDQuery.Execute(
               NewDataOperation(), instanceData.ItemNum);
         } else if (DataSourceTypeTraits.IsBackedByEntityItem(instanceData.DataSourceType)) {
            instanceAndTemplate = GetFormInstanceAndTemplateHeaderByEntityIDQuery.Execute(
               NewDataOperation(), instanceData.ObjectNum, (long)instanceData.DataSourceType, instanceData.ItemTypeNum);
         } else {
            throw new ArgumentException(
               $"Unexpected form instance type '{(long)instanceData.DataSourceType}' for item {instanceData.ItemNum}");
         }

         if (instanceAndTemplate != null) {
            // All three parts come from the one aggregate row, so instance, header and revision
            // belong together.
            return new Tuple<ufforminstance, ufform, ufformrev>(instanceAndTemplate.GetDataObject<ufforminstance>(),
                                                                instanceAndTemplate.GetDataObject<ufform>(),
                                                                instanceAndTemplate.GetDataObject<ufformrev>());
         }

         return null;
      }

      /// <summary>
      /// Marks the template Deleted and takes the count that `SetFormStatus` returns. Only when
      /// that count is above zero are the linked field application IDs read and the links removed;
      /// otherwise null is returned rather than an empty sequence.
      /// </summary>
      public IEnumerable<long> DeleteFormTemplate(long formnum) {
         IEnumerable<long> fieldApplicationIds = null;
         var translations = SetFormStatus.Execute(NewDataOperation(), FormStatus.Deleted, formnum);
         if (translations > 0) {
            // The IDs are read before the unlink query runs, so callers get the applications the
            // form was attached to.
            fieldApplicationIds =
               GetFieldApplicationsForFormIDQuery.ExecuteList<fappimporttypes>(NewDataOperation(), formnum)
                                                 .Select(f => f.fieldappid);
            DeleteFormFromFieldApplicationsQuery.Execute(NewDataOperation(), formnum);
         }

         return fieldApplicationIds;
      }

      /// <summary>
      /// Only resets the status to Saved; field application links removed by `DeleteFormTemplate`
      /// are not recreated here.
      /// </summary>
      public void UndeleteFormTemplate(long formnum) {
         SetFormStatus.Execute(NewDataOperation(), FormStatus.Saved, formnum);
      }

      /// <summary>
      /// Pass `saveForm` as true to store a draft and false to publish. A form whose ID has no
      /// header row gets a new key, revision 1, and a max revision of 0 for a draft or 1 when
      /// published. Header and revision are then inserted. An existing form has its header updated
      /// and a new revision inserted, numbered from the highest stored revision.
      /// </summary>
      public void InsertFormHeaderAndRevision(UnityForm formModel, Session session, bool saveForm=false) {
         var whereClause = new WhereClause();
         whereClause.Add(ufform.Columns.UFFORMNUM, formModel.ID);
         var formData = NewDataOperation().Select<ufform>(whereClause);

         var revisionType = saveForm ? TemplateRevisionType.Draft : TemplateRevisionType.Publish;
         if (formData == null)
         {
            // The incoming ID only served the lookup above; when no header matched, it is replaced
            // by a freshly generated key.
            formModel.ID = KeyGenerator.GenerateLegacyKey(session.DataSourceName, Schema.LegacyKeys.LEGACY_KEY_FORMS);
            formModel.RevisionNum = 1;
            if (saveForm)
               formModel.MaxRevisionNum = 0;
            else
               formModel.MaxRevisionNum = 1;
            // The header and revision rows are mapped from the model after the ID and numbers
            // above are assigned.
            var(header, revision) = FormMapper.Convert(formModel, session, revisionType);

            var op = NewDataOperation();
            op.Insert<ufform>(header);
            op.Insert<ufformrev>(revision);
         }
         else
         {
            //max revision num will be zero in the case where the form is saved then dicarded and then saved again
            var maxRevisionNum = GetMaxRevisionNum(formModel.ID);
            if (saveForm)
            {
               // A draft takes the next revision number, for example 4 when 3 is the highest.
               // `MaxRevisionNum` is left as the model carries it.
               formModel.RevisionNum = maxRevisionNum + 1;
            }
            else
            {
               // Publishing continues from whichever is higher, the stored revisions or the
               // header. Example: header `maxrevnum` 2 and drafts up to 4 give `MaxRevisionNum` 5
               // and revision 5.
               if (maxRevisionNum > formData.maxrevnum)
                  formModel.MaxRevisionNum = maxRevisionNum + 1;
               else
                  formModel.MaxRevisionNum = formData.maxrevnum + 1;
               formModel.RevisionNum = formModel.MaxRevisionNum;
            }

            var op = NewDataOperation();
            var (header, revision) = FormMapper.Convert(formModel, session, revisionType);
            op.Update(header);
            op.Insert(revision);
         }
      }

      /// <summary>
      /// Returns the highest stored revision number when it is above the header's `maxrevnum`,
      /// meaning an unpublished draft exists; otherwise returns 0. Example: header 2 with revisions
      /// up to 3 gives 3, while header 3 with revisions up to 3 gives 0.
      /// </summary>
      public long GetDraftRevisionNumber(long formnum)
      {
         DataOperation operation = NewDataOperation();
         var whereClause = new WhereClause();
         whereClause.Add(ufformrev.Columns.UFFORMNUM, formnum);
         var draftRevNumber = GetMaxRevisionNum(formnum);
         var headerRecord = operation.Select<ufform>(whereClause);
         //If the result of the maxrevnum in the ufform table is grater than the max revnum in the ufformrev table then don't increment it
         //This can happen on publish where it writes to the form header table first
         //If the publish fails partway then draft rev number will be larger then the revisionRevnum in the header table
         if (headerRecord.maxrevnum >= draftRevNumber) {
            draftRevNumber = 0;
         }

         return draftRevNumber;
      }

      public void InsertFormFieldVisuals(UnityForm form, Template template) {
         // The mapper builds one row for each visual element from the form and template, and all
         // rows are inserted in one call.
         IList<uffieldvisual> uffieldvisuals = FormMapper.ConvertToUffieldVisual(form, template);
         NewDataOperation().Insert(uffieldvisuals);
      }

      public void InsertFormSecurityRecords(UnityForm form, Template template,
                                            FormSecurityManager formSecurityManager) {
         // The security rows are derived by the mapper with the supplied security manager and
         // bulk-inserted together.
         IList<ufsecurity> ufsecurityEntities = FormMapper.ConvertToUfsecurity(form, template, formSecurityManager);
         NewDataOperation().Insert(ufsecurityEntities);
      }

      public void InsertCalculatedFieldsAndExpressions(IList<Tuple<uffield, uffieldexp>> fieldsAndExpressions) {
         var op = NewDataOperation();
         // Each field row is inserted before its expression row, and all pairs share one data
         // operation.
         foreach (var field in fieldsAndExpressions) {
            op.Insert(field.Item1);
            op.Insert(field.Item2);
         }
      }

      public void InsertFormFields(IList<uffield> fields) {
         // A null list throws before the insert; an empty list is passed on to the bulk insert.
         Guard.VerifyArgumentNotNull(fields, nameof(fields));
         NewDataOperation().Insert(fields);
      }

      /// <summary>
      /// Inserts rows of data into the ufaction table for AutoFill system actions.
      /// </summary>
      /// <param name="form"></param>
      public void InsertAutoFillActions(UnityForm form) {
         // Gathers AutoFill actions from top-level fields and from the fields inside each
         // repeater, then writes them all in one insert.
         Guard.VerifyArgumentNotNull(form, "form");

         var actions = new List<ufaction>();

         foreach (var field in form.Fields) {
            addAutoFillActions(form, actions, field);
         }

         foreach (var repeater in form.Repeaters) {
            foreach (var field in repeater.Fields) {
               addAutoFillActions(form, actions, field);
            }
         }

         NewDataOperation().Insert(actions);
      }

      /// <summary>
      /// Writes a new key onto each action model before mapping, so the row and the caller's model
      /// share the ID. The owning field's ID becomes the target element, with type AutoFill.
      /// </summary>
      private void addAutoFillActions(UnityForm form, List<ufaction> actions, FormField field) {
         foreach (var autoFieldAction in field.AutoFillActions) {
            autoFieldAction.ID = KeyGenerator.GenerateLegacyKey(DataSourceName, LegacyKeys.LEGACY_KEY_FORM_SYS_ACT);
            actions.Add(FormMapper.ConvertToUfAction(autoFieldAction, form, field.ID, FormElementType.AutoFill));
         }
      }

      /// <summary>
      /// Inserts rows of data into the ufaction and ufactionlookup table for Reverse Lookup system actions.
      /// </summary>
      public void InsertReverseLookupActions(UnityForm form) {
         // Unlike the other action inserts, the form is not null-checked here. Each reverse lookup
         // gets a new key, one `ufaction` row targeting its `TargetElementID` as a Button, and its
         // lookup rows.
         var actions = new List<ufaction>();
         var actionLookups = new List<ufactionlookup>();

         foreach (ReverseLookupAction autoReverseLookup in form.ReverseLookupActions) {
            autoReverseLookup.ID = KeyGenerator.GenerateLegacyKey(DataSourceName,
                                                                  LegacyKeys.LEGACY_KEY_FORM_SYS_ACT);
            actions.Add(FormMapper.ConvertToUfAction(autoReverseLookup, form, autoReverseLookup.TargetElementID,
                                                     FormElementType.Button));
            actionLookups.AddRange(FormMapper.ConvertToUfActionLookupList(autoReverseLookup));
         }

         // Action rows are written before their lookup rows.
         NewDataOperation().Insert(actions);
         NewDataOperation().Insert(actionLookups);
      }

      /// <summary>
      /// Inserts rows of data into the ufaction table for Read Barcode system actions.
      /// </summary>
      public void InsertReadBarcodeActions(UnityForm form) {
         Guard.VerifyArgumentNotNull(form, "form");

         var actions = new List<ufaction>();

         foreach (var readBarcodeAction in form.ReadBarcodeActions) {
            readBarcodeAction.ID = KeyGenerator.GenerateLegacyKey(DataSourceName, LegacyKeys.LEGACY_KEY_FORM_SYS_ACT);
            // The barcode action's source control ID is stored as the element the action belongs
            // to, typed as a Button.
            actions.Add(FormMapper.ConvertToUfAction(readBarcodeAction, form, readBarcodeAction.ActionSourceControlId,
                                                     FormElementType.Button));
         }

         NewDataOperation().Insert(actions);
      }

      /// <summary>
      /// Retrieves a list of the available operator datasets
      /// </summary>
      /// <returns>A list of dataset objects</returns>
      public IList<UFUserDataset> GetAvailableCustomDatasets() {
         var customDatasets = new List<UFUserDataset>();
         // Each user-defined dataset row is mapped to a `UFUserDataset` in the order the query
         // returns them.
         foreach (var ufDataset in GetUserDefinedDatasetsQuery.ExecuteList<ufdataset>(NewDataOperation())) {
            customDatasets.Add(FormMapper.Convert(ufDataset));
         }

         return customDatasets;
      }

      /// <summary>
      /// Retrieves dataset values from an available dataset
      /// </summary>
      /// <param name="datasetnum">The datasetnum for the dataset</param>
      /// <returns>The values of the dataset</returns>
      public IEnumerable<ufdatasetvalues> GetValuesFromAvailableUfDatasetID(long datasetnum) {
         return GetValuesInDatasetByIDQuery.ExecuteList<ufdatasetvalues>(NewDataOperation(), datasetnum);
      }

      /// <summary>
      /// Method to create a new UF dataset
      /// </summary>
      /// <param name="newDatasetName">The new dataset name</param>
      /// <param name="values">The values for the dataset</param>
      /// <returns>The datasetnum of the new dataset</returns>
      public long CreateNewDataset(string newDatasetName, IList<string> values) {
         // Creates the dataset header with flag 0, then one value row per string. Sequence numbers
         // start at 0 in list order, so ["A","B","C"] gets 0, 1 and 2. An empty list leaves a
         // header with no values.
         var newDatasetNum = KeyGenerator.GenerateLegacyKey(DataSourceName, LegacyKeys.LEGACY_KEY_UF_DATASET);
         var uFDataset = new ufdataset {
            ufdatasetname = newDatasetName,
            ufdatasetnum = newDatasetNum,
            ufflag = 0
         };

         NewDataOperation().Insert(uFDataset);

         var list = new List<ufdatasetvalues>();
         var seqnum = 0L;

         foreach (var str in values) {
            var ufdatasetValue = new ufdatasetvalues();
            ufdatasetValue.ufdatasetnum = newDatasetNum;
            ufdatasetValue.ufdatasetvalue = str;
            ufdatasetValue.seqnum = seqnum++;
            list.Add(ufdatasetValue);
         }

         // Values are inserted after the header, using the newly generated dataset number.
         NewDataOperation().Insert(list);

         return newDatasetNum;
      }

      /// <summary>
      /// Method to edit the values of an existing dataset
      /// </summary>
      /// <param name="datasetNum">The dataset to edit</param>
      /// <param name="values">The new values, if any</param>
      public void UpdateExistingDatasetValues(long datasetNum, IList<string> values) {
         // Replaces all values: existing rows for the dataset are deleted, then the new list is
         // inserted with sequence numbers starting again at 0. The two steps run on separate
         // operations without a transaction scope here.
         var whereClause = new WhereClause();
         whereClause.Add(ufdatasetvalues.Columns.UFDATASETNUM, datasetNum);
         NewDataOperation().Delete<ufdatasetvalues>(whereClause);
         var list = new List<ufdatasetvalues>();
         var seqnum = 0L;

         foreach (var str in values) {
            var ufdatasetvalues = new ufdatasetvalues();
            ufdatasetvalues.ufdatasetnum = datasetNum;
            ufdatasetvalues.ufdatasetvalue = str;
            ufdatasetvalues.seqnum = seqnum++;
            list.Add(ufdatasetvalues);
         }

         NewDataOperation().Insert(list);
      }

      /// <summary>
      /// Method to edit the name of an existing dataset in the ufdataset table
      /// </summary>
      /// <param name="datasetNum">The dataset to edit</param>
      /// <param name="datasetName">The new name</param>
      public void UpdateExistingDatasetName(long datasetNum, string datasetName) {
         var operation = NewDataOperation();
         var whereClause = new WhereClause();
         whereClause.Add(ufdataset.Columns.UFDATASETNUM, datasetNum);
         // Reads the current row, changes only its name, and updates just the name column for the
         // same dataset number.
         var dbDataset = operation.Select<ufdataset>(whereClause);
         dbDataset.ufdatasetname = datasetName;
         NewDataOperation().Update(dbDataset, whereClause, ufdataset.Columns.UFDATASETNAME);
      }
      
      public IList<long> GetFormGroups(long formnum) {
         var groups = new List<long>();

         var usergroups = GetUserGroupsForFormQuery.ExecuteList(NewDataOperation(), formnum);

         foreach (var usergroup in usergroups) {
            // Each aggregate row contributes the user group number of its form-to-group link.
            groups.Add(usergroup.GetDataObject<ufformxusergroup>().usergroupnum);
         }

         return groups;
      }

      /// <summary>
      /// Link rows are built before the transaction opens. Inside it, the header is read, its type
      /// is checked for visibility support, the Secured flag is updated, and the group links are
      /// replaced. The change is queued for tracking only after the commit.
      /// </summary>
      public void UpdateFormAndGroups(long formnum, bool secured,
                                      IList<long> usergroupnums, ChangeEvent changeSet) {
         var usergroups = new List<ufformxusergroup>();

         foreach (var groupnum in usergroupnums) {
            usergroups.Add(new ufformxusergroup() { ufformnum = formnum, usergroupnum = groupnum });
         }

         using (TransactionScope scope = ObtainTransactionScope()) {
            var operation = NewDataOperation();

            var whereClause = new WhereClause();
            whereClause.Add(ufform.Columns.UFFORMNUM, formnum);

            var dbUnityForm = operation.Select<ufform>(whereClause);

            // The type check throws before anything is written, so an unsupported form leaves
            // flags and groups unchanged.
            if (!DataSourceTypeTraits.SupportsFormVisibility((DataSourceType)dbUnityForm.dstype)) {
               throw new InvalidOperationException(
                  "The form template cannot be saved, because this type of form does not support Changing Visbility settings.");
            }

            // Only the Secured bit is set or cleared; the other flags keep their values, and the
            // update writes the flags column alone.
            dbUnityForm.flags = dbUnityForm.flags.SetFlag(UnityFormFlags.Secured, secured);

            operation.Update(dbUnityForm, whereClause, "flags");

            var deleteWhereClause = new WhereClause();
            deleteWhereClause.Add(ufformxusergroup.Columns.UFFORMNUM, formnum);
            // All existing group links for the form are removed and the new list is inserted, so
            // the call replaces the set of groups rather than adding to it.
            operation.Delete<ufformxusergroup>(deleteWhereClause);

            operation.Insert(usergroups);

            // Committing before queueing the change means a failure in any step above skips both
            // the commit and the tracking entry.
            scope.Commit();

            //Track the form and secured state updated together
            changeSet.QueueChangeForTracking(new ChangeEventItem(Common.Core.ChangeControl.ChangeType.Updated, dbUnityForm.formname,
                                                                 ufform.TableName, dbUnityForm.ufformnum,
                                                                 MigrationItemType.UNITY_FRM));
         }
      }

      /// <summary>
      /// For each unpublished form of the given data source types, loads the revision with the
      /// highest number and pairs it with the header. This costs two extra queries per form.
      /// </summary>
      public IList<FormTemplateData> GetSavedUnpublishedTemplates(params DataSourceType[] dataSourceTypes) {
         var formTemplates = new List<FormTemplateData>();

         foreach (var form in GetAvailableUnPublishedFormsWithDataSourceTypeQuery.ExecuteList<ufform>(
                      NewDataOperation(), new InClauseList(dataSourceTypes.Cast<int>()))) {

            var maxRevisionNum = GetMaxRevisionNum(form.ufformnum);

            var whereClause = new WhereClause();
            whereClause.Add(ufformrev.Columns.UFFORMNUM, form.ufformnum);
            whereClause.Add(ufformrev.Columns.FORMREVNUM, maxRevisionNum);

            var formRevision = NewDataOperation().Select<ufformrev>(whereClause);

            formTemplates.Add(new FormTemplateData(form, formRevision));
         }

         return formTemplates;
      }

      /// <summary>
      /// Same as the overload above, but also filters on statuses and form types. The three enum
      /// lists are cast to integers and passed as IN lists in the order statuses, data source
      /// types, form types.
      /// </summary>
      public IList<FormTemplateData> GetSavedUnpublishedTemplates(
         IEnumerable<DataSourceType> dataSourceTypes,
         IEnumerable<FormType> formTypes,
         params FormStatus[] statuses) {
         var formTemplates = new List<FormTemplateData>();

         foreach (var form in GetAvailableUnPublishedFormsWithDataSourceTypeAndFormTypeQuery.ExecuteList<ufform>(
                      NewDataOperation(),
                      new InClauseList(statuses.Cast<int>()),
                      new InClauseList(dataSourceTypes.Cast<int>()),
                      new InClauseList(formTypes.Cast<int>()))) {
            var maxRevisionNum = GetMaxRevisionNum(form.ufformnum);
            var whereClause = new WhereClause();
            whereClause.Add(ufformrev.Columns.UFFORMNUM, form.ufformnum);
            whereClause.Add(ufformrev.Columns.FORMREVNUM, maxRevisionNum);

            var formRevision = NewDataOperation().Select<ufformrev>(whereClause);

            formTemplates.Add(new FormTemplateData(form, formRevision));
         }

         return formTemplates;
      }

      /// <summary>
      /// A header with `maxrevnum` 0 has never been published, so discarding deletes the form.
      /// Otherwise only the `IsSavedCopy` flag is cleared and the published template stays. Draft
      /// revision rows are not removed here. A missing header throws.
      /// </summary>
      public void DiscardDraft(long formnum) {
         var operation = NewDataOperation();
         var whereClause = new WhereClause();
         whereClause.Add(ufform.Columns.UFFORMNUM, formnum);

         var header = operation.Select<ufform>(whereClause);

         if (header != null) {
            //For forms that have never been published set the form to deleted
            if (header.maxrevnum == 0)
               SetFormStatus.Execute(NewDataOperation(), FormStatus.Deleted, formnum);
            //Otherwise set the form to be a saved form
            else {
               //update the form header that its no longer an edit of a saved form
               var flags = header.flags.SetFlag(UnityFormFlags.IsSavedCopy, false);

               // The flag update reuses the operation that read the header.
               UpdateFlagsForFormQuery.Execute(operation, flags, formnum);
            }
         } else
            throw new Exception("The form template draft does not exist or has already been discarded.");
      }

      public ufaction GetSystemAction(long actionId)
      {
         // Looks up a single system action row by its ID.
         return GetUfActionForIdQuery.Execute<ufaction>(NewDataOperation(), actionId);
      }

      public IEnumerable<uffield> GetKeywordFormFields(long formTemplateId, long revisionNum) {
         // Returns the keyword fields of one template revision.
         return
            GetKeywordFormFieldsQuery.ExecuteList<uffield>(NewDataOperation(), formTemplateId, revisionNum);
      }

      public long GetFileTypeIdForDocument(long documentId, long revisionId) {
         // Returns the file type number of the page row the query finds for this document and
         // revision.
         return GetFileTypeNumQuery.Execute<itemdatapage>(NewDataOperation(), documentId, revisionId).filetypenum;
      }

      public long GetMaxRevisionNum(long formnum) {
         // Highest `FORMREVNUM` among the revisions of this form; the revision numbering and the
         // draft and template lookups above depend on it.
         return NewDataOperation().SelectMax<ufformrev>(new WhereClause(ufformrev.Columns.UFFORMNUM, formnum),
                                                        ufformrev.Columns.FORMREVNUM);
      }

      public IEnumerable<AggregateDataObject> GetCreatedAndModifiedInformation(long formnum, long firstRevisionNum,
                                                                               long lastRevisionNum) {
         
         // The two revision numbers go into one IN list, so the query returns rows for both the
         // first and the last revision.
         var revisions = new List<long>() { firstRevisionNum, lastRevisionNum };
         
         return GetCreatedAndModifiedInformationQuery.ExecuteList(NewDataOperation(), formnum, new InClauseList(revisions));
      }

      public long GetFormInstanceCount(long formnum) {
         // Counts the instance rows bound to this template.
         return NewDataOperation().SelectCount<ufforminstance>(new WhereClause(ufforminstance.Columns.UFFORMNUM, formnum));
      }

      public long GetFormIntegrationsCount(long formnum) {
         // Counts the integration definitions that reference this template.
         return NewDataOperation().SelectCount<ufintegrationdefinition>(
            new WhereClause(ufintegrationdefinition.Columns.UFFORMNUM, formnum));
      }
   }
}
