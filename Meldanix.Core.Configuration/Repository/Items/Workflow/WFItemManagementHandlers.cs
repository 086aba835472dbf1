/*
 * Repository handlers for three workflow item kinds: portfolio relations, portfolio types and item
 * generator sets. Attributes on each class bind an item type, its data class, key column, name
 * column and the commands it accepts. Each handler follows one flow: Serialize turns rows into
 * ServerRepositoryItemData entries, Validate rejects duplicate names on add and update,
 * ValidateLicensesAndPrivileges gates the save, and ExecuteCommand resolves ids through the
 * SaveContext before writing through a data access object. Removals and link changes record a
 * change entry before the database write, and portfolio relations also rewrite ids held inside
 * their fields and mapping addresses.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Authentication;
using Meldanix.ChangeControl.Shared;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.ChangeTracking;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.Configuration.Repository.ServerMethods;
using Meldanix.Core.FullText;
using Meldanix.Core.Scheduler;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Integrations;
using Meldanix.Integrations.MessageBroker;
using Meldanix.Integrations.Messaging.Core;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Unity;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Cca.Api;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Meldanix.WorkView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
        /// <summary>
        /// Handles portfolio relations. It serializes each relation with its mapping rows. On save
        /// it rewrites ids inside the relation and inside data-address mappings, then inserts,
        /// updates or deletes the relation or replaces its mappings. The attribute names
        /// portfoliorelnum as the key column and relationname as the name column.
        /// </summary>
        [RepositoryItem(new RepositoryItemTypeGroup[]
      {
        RepositoryItemTypeGroup.Workflow,
        RepositoryItemTypeGroup.WorkflowItemManagement
      }, RepositoryItemType.PortfolioRelation, typeof (portfoliorelation), "portfoliorelnum", "relationname")]
        [RepositoryCommand(RepositoryCommandType.AddPortfolioRelation)]
        [RepositoryCommand(RepositoryCommandType.UpdatePortfolioRelation)]
        [RepositoryCommand(RepositoryCommandType.RemovePortfolioRelation)]
        [RepositoryCommand(RepositoryCommandType.UpdatePortfolioRelationMap)]
        internal class PortfolioRelationHandler : WFRepositoryItemBase
        {
          public PortfolioRelationHandler(RepositoryItemAttribute attrib)
            : base(attrib)
          {
          }

          // Builds one ServerRepositoryItemData per relation, keyed by portfoliorelnum, holding
          // the relation row and any mapping rows for it. Relations with the
          // IsCaseCreationRelation flag set are left out entirely, so they never appear in the
          // returned list.
          public override RepositoryItemDataList Serialize(
            Session session,
            RepositoryDataAccess dataAccess,
            SerializationContext context)
          {
            RepositoryItemDataList itemDataList = new RepositoryItemDataList(this.ItemType);
            // All mapping rows are loaded once, grouped by PORTFOLIORELNUM, so the loop below
            // looks them up by key instead of querying per relation. This load has no where
            // clause, so the serialization context does not narrow it the way it narrows the
            // relation load.
            Dictionary<long, List<portfoliorelmapping>> relatedDataObjects = dataAccess.LoadRelatedDataObjects<portfoliorelmapping>((string) (DatabaseColumn) portfoliorelmapping.Columns.PORTFOLIORELNUM, (WhereClause) null, (OrderClause) null);
            // The where clause comes from the serialization context and limits which relations are
            // read.
            WhereClause clause = this.BuildInitialSerializeWhereClause(context);
            foreach (portfoliorelation dbObject in (DataObjectListBase<portfoliorelation>) dataAccess.LoadAll2<portfoliorelation>(clause))
            {
              try
              {
                if (!FlagUtility.IsFlagSet<PortfolioRelationFlags>(dbObject.flags, PortfolioRelationFlags.IsCaseCreationRelation))
                {
                  ServerRepositoryItemData repoData = new ServerRepositoryItemData(dbObject.portfoliorelnum);
                  repoData.AddDataObject((DataObject) dbObject, "");
                  List<portfoliorelmapping> objects;
                  // A relation with no mapping rows has no dictionary entry, and it is still added
                  // carrying only its own row.
                  if (relatedDataObjects.TryGetValue(dbObject.portfoliorelnum, out objects))
                    repoData.AddDataObjects((IEnumerable<DataObject>) objects, "");
                  itemDataList.AddItem((RepositoryItemData) repoData);
                }
              }
              catch (Exception ex)
              {
                // Logs the item type and the failing relation id, then rethrows, so one bad row
                // aborts the whole serialization rather than being skipped.
                ConfigurationLog.Write("An error occured while serializing {0} with ID: {1}", (object) this.ItemType, (object) dbObject.portfoliorelnum);
                ConfigurationLog.Write(ex);
                throw;
              }
            }
            return itemDataList;
          }

          // Only add and update commands are checked, and only for a duplicate relation name.
          // Remove and map commands always pass with a null result, which means no error.
          public override CommandValidationError Validate(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            RepositoryCommandData commandData)
          {
            if (command == RepositoryCommandType.AddPortfolioRelation || command == RepositoryCommandType.UpdatePortfolioRelation)
            {
              CommandValidationError error;
              if (this.IsUniqueNameViolation<portfoliorelation>(context, commandData, out error))
                return error;
            }
            return (CommandValidationError) null;
          }

          // Allows the command when the session can configure workflow or when document packets
          // are licensed for the session's data source; either one suffices, and both checks run
          // before the decision. With neither, it throws NotEnoughPermissionException if
          // throwException is set and otherwise returns false.
          public override bool ValidateLicensesAndPrivileges(
            Session session,
            RepositoryCommandType commandType,
            RepositoryCommandData commandData,
            bool throwException)
          {
            bool flag1 = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IPermissionService>().CanConfigureWorkflow((ISession) session);
            bool flag2 = WorkflowServerUtils.IsDocumentPacketsLicensed(session.DataSourceName);
            if (!flag1 && !flag2 && throwException)
              throw new NotEnoughPermissionException();
            return flag1 | flag2;
          }

          // Resolves ids on the relation row and on every mapping row first, then runs the
          // command. Both resolutions happen for every command, even ones that use neither object,
          // so Insert, Update and SetPortfolioRelationMappings always receive rewritten ids.
          public override ExecuteCommandResults ExecuteCommand(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            ServerRepositoryCommandData commandData,
            CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
          {
            WFRepositoryDataAccess dataAccess = (WFRepositoryDataAccess) context.GetDataAccess<WFRepositoryDataAccess>();
            // The relation row may be absent from the command data; UpdatePortfolioRelationTempIds
            // returns early on null.
            portfoliorelation dbObject = ((RepositoryItemData) commandData).GetDataObject<portfoliorelation>("");
            this.UpdatePortfolioRelationTempIds(context, ref dbObject);
            List<portfoliorelmapping> list = ((RepositoryItemData) commandData).GetDataObjects<portfoliorelmapping>("").ToList<portfoliorelmapping>();
            this.UpdatePortfoliorelMappingTempIds(context, list);
            switch (command)
            {
              case RepositoryCommandType.AddPortfolioRelation:
                dataAccess.Insert(dbObject);
                break;
              case RepositoryCommandType.UpdatePortfolioRelation:
                dataAccess.Update(dbObject);
                break;
              case RepositoryCommandType.RemovePortfolioRelation:
                // Remove takes its id from the RelationID property, which defaults to 0 when
                // missing, and not from the relation row. The delete change is recorded before the
                // row is deleted.
                long id1 = context.AllocateIDIfRequired(RepositoryItemType.PortfolioRelation, 0L, ((RepositoryItemData) commandData).GetProperty("RelationID", 0L));
                this.RecordChange(RepositoryItemChanged.FromCommand<portfoliorelation>(RepositoryItemType.PortfolioRelation, ChangeType.Delete, id1, context));
                dataAccess.DeletePortfolioRelation(id1);
                break;
              // Map replaces the relation's mappings using the relation row's portfoliorelnum, so
              // this command depends on the relation row being present in the command data.
              case RepositoryCommandType.UpdatePortfolioRelationMap:
                dataAccess.SetPortfolioRelationMappings(dbObject.portfoliorelnum, list);
                break;
            }
            return ExecuteCommandResults.None;
          }

          // Rewrites a dot-separated address segment by segment. Segments that parse as a long at
          // or below -1000000 are replaced through AllocateIDIfRequired as Task ids, other numeric
          // segments are re-emitted as parsed, and non-numeric segments are copied unchanged. For
          // example "12.-1000005.Name" becomes "12.X.Name", where X is what AllocateIDIfRequired
          // returns for -1000005. Because numbers are re-emitted from their parsed value, a
          // segment such as "007" comes back as "7".
          private string UpdateDataAddress(string dataAddress, SaveContext context)
          {
            StringBuilder sb = new StringBuilder();
            string[] strArray = dataAddress.Split(new char[1]
            {
          '.'
            });
            for (int index = 0; index < strArray.Length; ++index)
            {
              long val;
              if (long.TryParse(strArray[index], out val))
              {
                if (val <= -1000000L)
                  val = context.AllocateIDIfRequired(RepositoryItemType.Task, 0L, val);
                sb.AppendFormat("{0}.", (object) val);
              }
              else
                sb.AppendFormat("{0}.", (object) strArray[index]);
            }
            // Drops the trailing dot left after the last segment. An empty address splits into one
            // empty segment, so the builder holds only "." and the result is an empty string.
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
          }

          // Only mapping values whose mapping type is 5 are treated as addresses and passed
          // through UpdateDataAddress. The source and destination sides are checked independently,
          // and rows are changed in place inside the list.
          private void UpdatePortfoliorelMappingTempIds(
            SaveContext context,
            List<portfoliorelmapping> portfoliorelmappingDataObjectList)
          {
            foreach (portfoliorelmapping dbObject in portfoliorelmappingDataObjectList)
            {
              if (dbObject.destmappingtype == (short) 5)
                dbObject.destmappingvalue = this.UpdateDataAddress(dbObject.destmappingvalue, context);
              if (dbObject.sourcemappingtype == (short) 5)
                dbObject.sourcemappingvalue = this.UpdateDataAddress(dbObject.sourcemappingvalue, context);
            }
          }

          // Rewrites id fields of the relation in place. The relation's own number always goes
          // through AllocateIDIfRequired, while every other field is touched only when its value
          // is at or below -1000000. Which fields are considered depends on the source content
          // type, the destination content type and the relationship type.
          private void UpdatePortfolioRelationTempIds(
            SaveContext context,
            ref portfoliorelation dbObject)
          {
            if (dbObject == null)
              return;
            dbObject.portfoliorelnum = context.AllocateIDIfRequired(RepositoryItemType.PortfolioRelation, 0L, dbObject.portfoliorelnum);
            PortfolioRelationType relationshiptype = (PortfolioRelationType) dbObject.relationshiptype;
            // Source ids are resolved only when the source content type is 3. These are the source
            // application, the source content class as a DocumentType, and, for some relationship
            // types, the source content type id.
            if (dbObject.sourcecontenttype == (short) 3)
            {
              if (dbObject.sourceappnum <= -1000000L)
                dbObject.sourceappnum = context.AllocateIDIfRequired(RepositoryItemType.Application, 0L, dbObject.sourceappnum);
              if (dbObject.srccontclassnum <= -1000000L)
                dbObject.srccontclassnum = context.AllocateIDIfRequired(RepositoryItemType.DocumentType, 0L, dbObject.srccontclassnum);
              // The range test relies on the numeric order of PortfolioRelationType: every value
              // from SourceDocumentToGeneratedDocument through DocumentToDocumentLink qualifies.
              // Reordering or inserting enum members changes which relations get this id resolved.
              if (relationshiptype == PortfolioRelationType.FolderToDocument || (relationshiptype >= PortfolioRelationType.SourceDocumentToGeneratedDocument && relationshiptype <= PortfolioRelationType.DocumentToDocumentLink))
              {
                if (dbObject.sourcecontentypeid <= -1000000L)
                  dbObject.sourcecontentypeid = context.AllocateIDIfRequired(RepositoryItemType.DocumentType, 0L, dbObject.sourcecontentypeid);
              }
            }
            // Destination ids are resolved by the destination content type read as a WorkItemType.
            // Types other than PortfolioObject and Document leave the destination fields
            // untouched.
            switch ((WorkItemType) dbObject.destcontenttype)
            {
              case WorkItemType.PortfolioObject:
                if (dbObject.destappnum <= -1000000L)
                  dbObject.destappnum = context.AllocateIDIfRequired(RepositoryItemType.Application, 0L, dbObject.destappnum);
                if (dbObject.destcontclassnum <= -1000000L)
                  dbObject.destcontclassnum = context.AllocateIDIfRequired(RepositoryItemType.DocumentType, 0L, dbObject.destcontclassnum);
                // The same destcontenttypeid field is resolved as a different item type depending
                // on the relationship. It is a Queue id for DocumentToDocument, a GenerationBatch
                // id for the two batch relationships, and is left alone for the rest.
                switch (relationshiptype)
                {
                  case PortfolioRelationType.DocumentToDocument:
                    // Breaking when the value is above -1000000 leaves ordinary ids as they are,
                    // matching the at-or-below test used elsewhere.
                    if (dbObject.destcontenttypeid > -1000000L)
                      break;
                    dbObject.destcontenttypeid = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0L, dbObject.destcontenttypeid);
                    break;
                  case PortfolioRelationType.BatchJobToTrigger:
                  case PortfolioRelationType.BatchTriggerToBatch:
                    if (dbObject.destcontenttypeid > -1000000L)
                      break;
                    dbObject.destcontenttypeid = context.AllocateIDIfRequired(RepositoryItemType.GenerationBatch, 0L, dbObject.destcontenttypeid);
                    break;
                }
                break;
              // For a Document destination the content type id is resolved as a ContentTypeGroup
              // id instead.
              case WorkItemType.Document:
                if (dbObject.destcontenttypeid <= -1000000L)
                  dbObject.destcontenttypeid = context.AllocateIDIfRequired(RepositoryItemType.ContentTypeGroup, 0L, dbObject.destcontenttypeid);
                break;
            }
          }
        }

        /// <summary>
        /// Handles portfolio types. It serializes the type rows and exposes their links to
        /// portfolio relations. On save it adds, updates or removes types and adds or removes
        /// type-to-relation links. Unlike the other two handlers here, it derives from
        /// RepositoryItemBase.
        /// </summary>
        [RepositoryItem(new RepositoryItemTypeGroup[]
      {
        RepositoryItemTypeGroup.Workflow,
        RepositoryItemTypeGroup.WorkflowItemManagement
      }, RepositoryItemType.PortfolioType, typeof (portfoliotype), "portfoliotypenum", "portfoliotypename")]
        [RepositoryCommand(RepositoryCommandType.AddPortfolioType)]
        [RepositoryCommand(RepositoryCommandType.UpdatePortfolioType)]
        [RepositoryCommand(RepositoryCommandType.RemovePortfolioType)]
        [RepositoryCommand(RepositoryCommandType.AddLinkedPortfolioRelation)]
        [RepositoryCommand(RepositoryCommandType.RemoveLinkedPortfolioRelation)]
        internal class PortfolioTypeHandler : RepositoryItemBase
        {
          public PortfolioTypeHandler(RepositoryItemAttribute attrib)
            : base(attrib)
          {
          }

          // Builds one entry per portfolio type, keyed by portfoliotypenum and holding only the
          // type row. A failure is logged with the type id and rethrown.
          public override RepositoryItemDataList Serialize(
            Session session,
            RepositoryDataAccess dataAccess,
            SerializationContext context)
          {
            RepositoryItemDataList itemDataList = new RepositoryItemDataList(this.ItemType);
            WhereClause clause = this.BuildInitialSerializeWhereClause(context);
            foreach (portfoliotype dbObject in (DataObjectListBase<portfoliotype>) dataAccess.LoadAll2<portfoliotype>(clause))
            {
              try
              {
                ServerRepositoryItemData repoData = new ServerRepositoryItemData(dbObject.portfoliotypenum);
                repoData.AddDataObject((DataObject) dbObject, "");
                itemDataList.AddItem((RepositoryItemData) repoData);
              }
              catch (Exception ex)
              {
                ConfigurationLog.Write("An error occured while serializing {0} with ID: {1}", (object) this.ItemType, (object) dbObject.portfoliotypenum);
                ConfigurationLog.Write(ex);
                throw;
              }
            }
            return itemDataList;
          }

          // Only the PortfolioRelation relationship key is answered here, by reading
          // portfolioxrelations pairs of portfolio type number and relation number. Every other
          // key is passed to the base class.
          public override RepositoryRelationshipItemDataList SerializeRelationships(
            Session session,
            RepositoryDataAccess dataAccess,
            SerializationContext context,
            RepositoryRelationshipKey relationshipKey)
          {
            if (relationshipKey == RelationshipKeys.Workflow.PortfolioType.PortfolioRelation)
              return this.CreateRelationshipList<portfolioxrelations>(relationshipKey, dataAccess, (string) (DatabaseColumn) portfolioxrelations.Columns.PORTFOLIOTYPENUM, (string) (DatabaseColumn) portfolioxrelations.Columns.PORTFOLIORELNUM, (WhereClause) null, (OrderClause) null);
            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
          }

          // Same rule as for relations: duplicate names are checked only when a portfolio type is
          // added or updated.
          public override CommandValidationError Validate(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            RepositoryCommandData commandData)
          {
            if (command == RepositoryCommandType.AddPortfolioType || command == RepositoryCommandType.UpdatePortfolioType)
            {
              CommandValidationError error;
              if (this.IsUniqueNameViolation<portfoliotype>(context, commandData, out error))
                return error;
            }
            return (CommandValidationError) null;
          }

          // Same gate as PortfolioRelationHandler: workflow configuration permission or a document
          // packets license is enough.
          public override bool ValidateLicensesAndPrivileges(
            Session session,
            RepositoryCommandType commandType,
            RepositoryCommandData commandData,
            bool throwException)
          {
            bool flag1 = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IPermissionService>().CanConfigureWorkflow((ISession) session);
            bool flag2 = WorkflowServerUtils.IsDocumentPacketsLicensed(session.DataSourceName);
            if (!flag1 && !flag2 && throwException)
              throw new NotEnoughPermissionException();
            return flag1 | flag2;
          }

          // When the type row is present, its portfoliotypenum is resolved before the switch, so
          // Insert and Update see the resolved id. Remove and the link commands ignore the row and
          // read ids from the PortfolioTypeID and RelationID properties, each defaulting to 0.
          public override ExecuteCommandResults ExecuteCommand(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            ServerRepositoryCommandData commandData,
            CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
          {
            WFRepositoryDataAccess dataAccess = (WFRepositoryDataAccess) context.GetDataAccess<WFRepositoryDataAccess>();
            portfoliotype dbObject = ((RepositoryItemData) commandData).GetDataObject<portfoliotype>("");
            if (dbObject != null)
              dbObject.portfoliotypenum = context.AllocateIDIfRequired(RepositoryItemType.PortfolioType, 0L, dbObject.portfoliotypenum);
            switch (command)
            {
              case RepositoryCommandType.AddPortfolioType:
                dataAccess.Insert(dbObject);
                break;
              case RepositoryCommandType.UpdatePortfolioType:
                dataAccess.Update(dbObject);
                break;
              case RepositoryCommandType.RemovePortfolioType:
                long id1 = context.AllocateIDIfRequired(RepositoryItemType.PortfolioType, 0L, ((RepositoryItemData) commandData).GetProperty("PortfolioTypeID", 0L));
                this.RecordChange(RepositoryItemChanged.FromCommand<portfoliotype>(RepositoryItemType.PortfolioType, ChangeType.Delete, id1, context));
                dataAccess.DeletePortfolioType(id1);
                break;
              // Adding or removing a link records an Update change on the portfolio type, not on
              // the relation, before the link row is written or deleted.
              case RepositoryCommandType.AddLinkedPortfolioRelation:
                long id2 = context.AllocateIDIfRequired(RepositoryItemType.PortfolioType, 0L, ((RepositoryItemData) commandData).GetProperty("PortfolioTypeID", 0L));
                long id3 = context.AllocateIDIfRequired(RepositoryItemType.PortfolioRelation, 0L, ((RepositoryItemData) commandData).GetProperty("RelationID", 0L));
                this.RecordChange(RepositoryItemChanged.FromCommand<portfoliotype>(RepositoryItemType.PortfolioType, ChangeType.Update, id2, context));
                dataAccess.InsertPortfolioType2RelationLink(id2, id3);
                break;
              case RepositoryCommandType.RemoveLinkedPortfolioRelation:
                long id4 = context.AllocateIDIfRequired(RepositoryItemType.PortfolioType, 0L, ((RepositoryItemData) commandData).GetProperty("PortfolioTypeID", 0L));
                long id5 = context.AllocateIDIfRequired(RepositoryItemType.PortfolioRelation, 0L, ((RepositoryItemData) commandData).GetProperty("RelationID", 0L));
                this.RecordChange(RepositoryItemChanged.FromCommand<portfoliotype>(RepositoryItemType.PortfolioType, ChangeType.Update, id4, context));
                dataAccess.DeletePortfolioType2RelationLink(id4, id5);
                break;
            }
            return ExecuteCommandResults.None;
          }
        }

        /// <summary>
        /// Handles item generator sets. It serializes the set rows and their generator membership.
        /// On save it adds, updates and removes sets and adds or removes generators in a set. It
        /// registers with the default item type group rather than the workflow groups used above.
        /// </summary>
        [RepositoryItem(default(RepositoryItemTypeGroup), RepositoryItemType.ItemGeneratorSet, typeof (wfgeneratorset), "wfgeneratorsetnum", "generatorsetname")]
        [RepositoryCommand(RepositoryCommandType.AddGeneratorSet)]
        [RepositoryCommand(RepositoryCommandType.UpdateGeneratorSet)]
        [RepositoryCommand(RepositoryCommandType.AddItemGeneratorToItemGeneratorSet)]
        [RepositoryCommand(RepositoryCommandType.RemoveItemGeneratorFromItemGeneratorSet)]
        [RepositoryCommand(RepositoryCommandType.RemoveGeneratorSet)]
        internal class ItemGeneratorSetHandler : WFRepositoryItemBase
        {
          public ItemGeneratorSetHandler(RepositoryItemAttribute attrib)
            : base(attrib)
          {
          }

          /// <summary>
          /// Builds one entry per generator set, keyed by wfgeneratorsetnum. A failing row is
          /// logged and rethrown.
          /// </summary>
          public override RepositoryItemDataList Serialize(
            Session session,
            RepositoryDataAccess dataAccess,
            SerializationContext context)
          {
            RepositoryItemDataList itemDataList = new RepositoryItemDataList(this.ItemType);
            WhereClause clause = this.BuildInitialSerializeWhereClause(context);
            foreach (wfgeneratorset dbObject in (DataObjectListBase<wfgeneratorset>) dataAccess.LoadAll2<wfgeneratorset>(clause))
            {
              try
              {
                ServerRepositoryItemData repoData = new ServerRepositoryItemData(dbObject.wfgeneratorsetnum);
                repoData.AddDataObject((DataObject) dbObject, "");
                itemDataList.AddItem((RepositoryItemData) repoData);
              }
              catch (Exception ex)
              {
                ConfigurationLog.Write("An error occured while serializing {0} with ID: {1}", (object) this.ItemType, (object) dbObject.wfgeneratorsetnum);
                ConfigurationLog.Write(ex);
                throw;
              }
            }
            return itemDataList;
          }

          public override RepositoryRelationshipItemDataList SerializeRelationships(
            Session session,
            RepositoryDataAccess dataAccess,
            SerializationContext context,
            RepositoryRelationshipKey relationshipKey)
          {
            // Only the ItemGenerator key is answered, from wfgensetxgen rows that pair a set
            // number with a generator number. Other keys go to the base class.
            if (relationshipKey == RelationshipKeys.Common.ItemGeneratorSet.ItemGenerator)
              return this.CreateRelationshipList<wfgensetxgen>(relationshipKey, dataAccess, (string) (DatabaseColumn) wfgensetxgen.Columns.WFGENERATORSETNUM, (string) (DatabaseColumn) wfgensetxgen.Columns.WFGENERATORNUM, (WhereClause) null, (OrderClause) null);
            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
          }

          /// <summary>
          /// Duplicate set names are rejected only on AddGeneratorSet and UpdateGeneratorSet. Every
          /// other command returns null.
          /// </summary>
          public override CommandValidationError Validate(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            RepositoryCommandData commandData)
          {
            if (command == RepositoryCommandType.AddGeneratorSet || command == RepositoryCommandType.UpdateGeneratorSet)
            {
              CommandValidationError error;
              if (this.IsUniqueNameViolation<wfgeneratorset>(context, commandData, out error))
                return error;
            }
            return (CommandValidationError) null;
          }

          /// <summary>
          /// Permission here depends only on ServerMethodsImpl.AtLeastOneRepositoryTypeAllowed for
          /// the session, not on workflow permission or licensing. When throwException is false, a
          /// refusal is returned as false.
          /// </summary>
          public override bool ValidateLicensesAndPrivileges(
            Session session,
            RepositoryCommandType commandType,
            RepositoryCommandData commandData,
            bool throwException)
          {
            bool allowed = ServerMethodsImpl.AtLeastOneRepositoryTypeAllowed(session);
            if (!allowed && throwException)
              throw new NotEnoughPermissionException();
            return allowed;
          }

          /// <summary>
          /// Writes go through ItemGeneratorDataAccess rather than WFRepositoryDataAccess. The set
          /// row's id is resolved first when the row is present. The removal and membership
          /// commands read the GeneratorSetID and GeneratorID properties, each defaulting to 0.
          /// </summary>
          public override ExecuteCommandResults ExecuteCommand(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            ServerRepositoryCommandData commandData,
            CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
          {
            ItemGeneratorDataAccess dataAccess = (ItemGeneratorDataAccess) context.GetDataAccess<ItemGeneratorDataAccess>();
            wfgeneratorset dbObject = ((RepositoryItemData) commandData).GetDataObject<wfgeneratorset>("");
            if (dbObject != null)
              dbObject.wfgeneratorsetnum = context.AllocateIDIfRequired(RepositoryItemType.ItemGeneratorSet, 0L, dbObject.wfgeneratorsetnum);
            switch (command)
            {
              case RepositoryCommandType.AddGeneratorSet:
                dataAccess.AddItemGeneratorSet(dbObject);
                break;
              case RepositoryCommandType.UpdateGeneratorSet:
                dataAccess.UpdateItemGeneratorSet(dbObject);
                break;
              case RepositoryCommandType.RemoveGeneratorSet:
                long id1 = context.AllocateIDIfRequired(RepositoryItemType.ItemGeneratorSet, 0L, ((RepositoryItemData) commandData).GetProperty("GeneratorSetID", 0L));
                // Removal is refused while any item generator batch is linked to the set. The set
                // id is written to the error viewer, while the thrown message is general. This
                // check comes first, so when it fails no change is recorded and nothing is
                // deleted.
                if (dataAccess.BatchExistsForGeneratorSet(id1))
                {
                  string message = string.Format("Unable to delete item generator set '{0}' because there is currently a linked item generator batch", id1);
                  Meldanix.Logging.ErrorViewerWriter.Write(0, message, Microsoft.Extensions.Logging.LogLevel.Error);
                  throw new InvalidOperationException("One or more item generator sets have associated item generator batches and cannot be deleted");
                }

                this.RecordChange(RepositoryItemChanged.FromCommand<wfgeneratorset>(RepositoryItemType.ItemGeneratorSet, ChangeType.Delete, id1, context));
                dataAccess.DeleteItemGeneratorSet(id1);
                break;
              case RepositoryCommandType.AddItemGeneratorToItemGeneratorSet:
                long id2 = context.AllocateIDIfRequired(RepositoryItemType.ItemGeneratorSet, 0L, ((RepositoryItemData) commandData).GetProperty("GeneratorSetID", 0L));
                long id3 = context.AllocateIDIfRequired(RepositoryItemType.ItemGenerator, 0L, ((RepositoryItemData) commandData).GetProperty("GeneratorID", 0L));
                // Membership changes record an Update on the set before the generator link is
                // added or removed.
                this.RecordChange(RepositoryItemChanged.FromCommand<wfgeneratorset>(RepositoryItemType.ItemGeneratorSet, ChangeType.Update, id2, context));
                dataAccess.AddItemGeneratorToItemGeneratorSet(id2, id3);
                break;
              case RepositoryCommandType.RemoveItemGeneratorFromItemGeneratorSet:
                long id4 = context.AllocateIDIfRequired(RepositoryItemType.ItemGeneratorSet, 0L, ((RepositoryItemData) commandData).GetProperty("GeneratorSetID", 0L));
                long id5 = context.AllocateIDIfRequired(RepositoryItemType.ItemGenerator, 0L, ((RepositoryItemData) commandData).GetProperty("GeneratorID", 0L));
                this.RecordChange(RepositoryItemChanged.FromCommand<wfgeneratorset>(RepositoryItemType.ItemGeneratorSet, ChangeType.Update, id4, context));
                dataAccess.DeleteItemGeneratorFromItemGeneratorSet(id4, id5);
                break;
            }
            return ExecuteCommandResults.None;
          }
        }
}
