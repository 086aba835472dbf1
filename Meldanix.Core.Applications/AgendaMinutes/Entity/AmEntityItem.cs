/*
 * Provides a shared base for agenda and minutes entity items. It pairs each item with a lazily
 * built typed model and gives subclasses helpers to query, save, delete and look up collections.
 * On initialization the subclass's Validations are serialized into the item's values before the
 * base initialization runs. PerformAction routes the "LoadAdditionalProperties" action to the
 * LoadAdditionalItems hook. The Model is filled from LastUpdateSource or from the item's own keys
 * the first time it is read, then kept, and Save copies the resulting ID back into it. Lookup
 * collections either come from the session cache under CacheKey entries or are rebuilt by a fresh
 * query on every read.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    using Meldanix.Applications.AgendaMinutes.Common;
    using Meldanix.Applications.AgendaMinutes.Common.Model;

    using Meldanix.Common.Canvas;
    using Meldanix.Entity;
    using Meldanix.Entity.Common;
    using Meldanix.Types;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// TModelType needs a parameterless constructor because Model creates it on first access.
    /// Subclasses must supply Validations and may override LoadAdditionalItems.
    /// </summary>
    public abstract class AmEntityItem<TModelType> : EntityItem
        where TModelType : AmModelBase, new()
    {
        /// <summary>
        /// Built once by the Model getter. After that first read the getter never rebuilds it, so
        /// only Save's ID write-back changes it from here.
        /// </summary>
        private TModelType _model;



        /// <summary>
        /// Adds the validations to the element before serializing.
        /// </summary>
        public override bool OnItemInitialized()
        {
            // Runs before the base call, so the validation store is already among the item's
            // values when base initialization runs. Subclass overrides that call base get this
            // after their own steps.
            this.AddValidation();
            return base.OnItemInitialized();
        }

        public override Element PerformAction(string actionName, Element parameters)
        {
            // Only this action name gets extra handling. The base PerformAction still runs
            // afterwards for it and for every other action, and its result is what is returned.
            if (actionName == "LoadAdditionalProperties")
            {
                this.LoadAdditionalItems(parameters);
            }
            return base.PerformAction(actionName, parameters);
        }

        /// <summary>
        /// Gets the validations to be applied by the Canvas Model before saving.
        /// </summary>
        public abstract IEnumerable<DataValidator> Validations { get; }
        /// <summary>
        /// Empty hook reached through PerformAction; overrides receive the parameters element sent
        /// with the "LoadAdditionalProperties" action.
        /// </summary>
        public virtual void LoadAdditionalItems(Element properties)
        {
        }
        /// <summary>
        /// Gets the model for this item.
        /// </summary>
        public TModelType Model
        {
            get
            {
                // When LastUpdateSource is set, the model is backed by that element and the key
                // copy below is skipped. Otherwise each key's current value is copied into the
                // model's backing element.
                if (this._model == null)
                {
                    this._model = new TModelType();
                    if (this.LastUpdateSource != null)
                    {
                        this._model.SetBackingElement(this.LastUpdateSource);
                        return this._model;
                    }

                    foreach (var key in this.Keys)
                    {
                        this._model.BackingElement[key] = this.GetValue(key);
                    }
                }

                return this._model;
            }
        }

        protected bool IsNew
        {
            // An ID of zero or below counts as new. For example, 0 or -1 gives true and 42 gives
            // false.
            get { return this.ID <= 0; }
        }
        #region Protected CRUD Misc and Query Methods

        /// <summary>
        /// A wrapper around the repository's CreateQuery method.
        /// </summary>
        /// <param name="queryName">
        /// The name of the query that is to be created.
        /// </param>
        /// <returns>
        /// Returns the newly created Query.
        /// </returns>
        protected Query CreateQuery(string queryName)
        {
            return this.Repository.CreateQuery(this.Session, queryName);
        }

        /// <summary>
        /// A wrapper around the repository's CreateQuery method.
        /// </summary>
        /// <param name="entityTypeName">The name of the EntityType the query should be created on.</param>
        /// <returns>
        /// Returns the newly created Query.
        /// </returns>
        protected Query CreateUnnamedQuery(string entityTypeName)
        {
            EntityType entityType = this.Repository.GetType(entityTypeName);
            Query query = this.Repository.CreateQuery(this.Session, entityType);
            // The wildcard column makes the query return every column of the type. As a result,
            // the elements handed to the collection constructors through ExecuteUnNamedQuery carry
            // all columns.
            query.AddColumn("*");
            return query;
        }

        protected long SaveItem(AmModelBase amModelBase)
        {
            // The model's TableName picks the entity type, and its backing element supplies the
            // values of the item that is saved.
            EntityType entityType = this.Repository.GetType(amModelBase.TableName);
            EntityItem item = entityType.CreateItem(this.Session, amModelBase.BackingElement);
            // Example: with IsNew false and PrimaryKey null, the item's ID becomes -1 before Save.
            // When the type has a primary key, the ID is left as CreateItem produced it.
            if (!amModelBase.IsNew && entityType.PrimaryKey == null)
            {
                item.ID = -1;
            }

            item.Save();
            // Returns the item's ID as it stands after Save.
            return item.ID;
        }

        protected void SaveNewItems<T>(IEnumerable<T> models) where T : AmModelBase, new()
        {
            // The new T is created only to read TableName, so all models are saved to that one
            // entity type. Unlike SaveItem, no ID adjustment is made, and an empty sequence saves
            // nothing.
            AmModelBase amModelBase = new T();
            EntityType entityType = Repository.GetType(amModelBase.TableName);
            foreach (T model in models)
            {
                entityType.CreateItem(Session, model.BackingElement).Save();
            }
        }

        protected void DeleteItems<T>(IEnumerable<T> models) where T : AmModelBase, new()
        {
            AmModelBase amModelBase = new T();
            EntityType entityType = Repository.GetType(amModelBase.TableName);
            foreach (T model in models)
            {
                // Each row is located from the model's whole backing element, whereas
                // DeleteItemsById locates it by model.Id alone.
                this.Repository.GetItem(this.Session, entityType, model.BackingElement).Delete();
            }
        }

        protected void DeleteItemsById<T>(IEnumerable<T> models) where T : AmModelBase, new()
        {
            AmModelBase amModelBase = new T();
            EntityType entityType = this.Repository.GetType(amModelBase.TableName);
            foreach (T model in models)
            {
                this.Repository.GetItem(this.Session, entityType, model.Id).Delete();
            }
        }

        protected override void LogItemChanges(
            EntityDataAccess entityDataAccess,
            long transactionId,
            Dictionary<string, ChangedItem> effectiveChangeList = null)
        {
            // When logging is suppressed, neither change history nor event log entries are
            // written.
            if (this.SuppressEventLogging)
            {
                return;
            }

            // A null change list is treated as a creation, and any non-null one, even an empty
            // one, as an update. Each path writes change history first, then an event log entry
            // only when its bit in the type's EventLogging flags is set. For example, EventLogging
            // = 6 has both bit 2 and bit 4 set, so both paths log, while EventLogging = 4 logs
            // updates only.
            if (effectiveChangeList == null)
            {
                this.RecordChangeHistory(entityDataAccess, transactionId, EventLogType.Created);
                if ((this.Type.EventLogging & 2) != 0)
                {
                    this.Repository.WriteToEventLog(
                        this.Session,
                        3,
                        this.Type.ID,
                        this.ID,
                        "STR_RC_ITEMCREATED",
                        entityDataAccess,
                        transactionId);
                }
            }
            else
            {
                this.RecordChangeHistory(entityDataAccess, transactionId, EventLogType.Updated, effectiveChangeList);
                if ((this.Type.EventLogging & 4) != 0)
                {
                    this.Repository.WriteToEventLog(
                        this.Session,
                        2,
                        this.Type.ID,
                        this.ID,
                        "STR_RC_ITEMMODIFIED",
                        entityDataAccess,
                        transactionId);
                }
            }
        }


        private void WriteCreatedLog(EntityDataAccess entityDataAccess, long transactionId)
        {
            this.Repository.WriteToEventLog(
                this.Session,
                3,
                this.Type.ID,
                this.ID,
                "STR_RC_ITEMCREATED",
                entityDataAccess,
                transactionId);

        }
        #endregion

        #region Save / Validation Methods
        public override bool Save()
        {
            // The base save runs first so that this.ID already holds its post-save value when it
            // is copied into Model.Id. Reading Model here builds it if nothing read it earlier.
            bool retVal = base.Save();

            this.Model.Id = this.ID;

            return retVal;
        }

        private void AddValidation()
        {
            // A null Validations leaves the item with no validation store, while an empty sequence
            // still stores an empty container.
            if (this.Validations == null)
            {
                return;
            }

            Element validationContainer = new Element(DataValidator.VALIDATION_STORE);
            foreach (DataValidator validation in this.Validations)
            {
                Element element = validation.Serialize();
                // Each serialized validator goes under its Name inside the container. The
                // container is then stored on the item under the same VALIDATION_STORE key it is
                // named with.
                validationContainer[validation.Name] = element;
            }

            this.SetValue(DataValidator.VALIDATION_STORE, validationContainer);
        }
        #endregion Save / Validation Methods

        /// <summary>
        /// Gets the values of the entity when the query name is passed in.
        /// </summary>
        /// <param name="queryName">The query name to load the resulting data on.</param>
        /// <param name="constraints">Optional Constraints to add to query.</param>
        /// <returns>A list of elements.</returns>
        protected ElementList ExecuteQuery(string queryName, IEnumerable<Constraint> constraints = null)
        {
            // Constraints are added in the order given; null adds none.
            Query query = this.CreateQuery(queryName);
            if (constraints != null)
            {
                foreach (Constraint constraint in constraints)
                {
                    query.AddConstraint(constraint);
                }
            }

            // return the resulting elements.
            return query.Execute().ToElementList(-1, 0);
        }

        /// <summary>
        /// Gets the values of the entity based on a type rather than a named query.
        /// </summary>
        /// <param name="entityTypeName">The entity type to load the data from.</param>
        /// <param name="constraints">Optional constraints to add to query.</param>
        /// <returns>And element list of found items.</returns>
        protected ElementList ExecuteUnNamedQuery(string entityTypeName, IEnumerable<Constraint> constraints = null)
        {
            Query query = this.CreateUnnamedQuery(entityTypeName);
            if (constraints != null)
            {
                foreach (Constraint constraint in constraints)
                {
                    query.AddConstraint(constraint);
                }
            }

            return query.Execute().ToElementList(-1, 0);
        }

        /// <summary>
        /// Cached member collection.
        /// </summary>
        protected MeetingBodyMemberCollection AllMembers
        {
            get
            {
                MeetingBodyMemberCollection members;
                // The query is wrapped in a factory handed to the session cache under
                // CacheKey.AmMeetingBodyMembers. The getter returns whatever collection the cache
                // hands back through the out parameter.
                this.Session.Cache.TryAddItem(
                    CacheKey.AmMeetingBodyMembers,
                    () => new MeetingBodyMemberCollection(this.ExecuteQuery("AM - Meeting Body Members")),
                    out members);
                return members;
            }
        }

        protected AgendaItemTypeCollection AllAgendaItemTypes
        {
            get
            {
                AgendaItemTypeCollection itemTypes;
                this.Session.Cache.TryAddItem(
                    CacheKey.AmAgendaItemTypes,
                    () => new AgendaItemTypeCollection(this.ExecuteQuery("AM - Agenda Item Type List")),
                    out itemTypes);
                return itemTypes;
            }
        }





        protected AgendaDocumentTemplateItemCollection AllAgendaDocumentTemplates
        {
            get
            {
                // Unlike the cached lookups around it, this runs the query again and builds a new
                // collection on each read.
                return new AgendaDocumentTemplateItemCollection(this.ExecuteQuery("AM - Agenda Document Template List"));
            }
        }

        protected PacketTemplateItemCollection AllPacketTemplates
        {
            get
            {
                // Also uncached. The query result is wrapped, passed through Distinct and wrapped
                // again, so duplicates are judged by PacketTemplate's own equality.
                IEnumerable<PacketTemplate> JustPacketTemplates = new PacketTemplateItemCollection(
                                                        this.CreateQuery("AM - Template Packet List")
                                                        .Execute()
                                                        .ToElementList(-1, 0));
                IEnumerable<PacketTemplate> DistinctPacketTemplates = JustPacketTemplates.Distinct();
                return new PacketTemplateItemCollection(DistinctPacketTemplates);
            }
        }
        /// <summary>
        /// Cached field type collection.
        /// </summary>
        protected AgendaItemFieldTypeCollection AllAgendaItemFieldTypes
        {
            get
            {
                AgendaItemFieldTypeCollection fieldTypes;
                this.Session.Cache.TryAddItem(
                    CacheKey.AgendaItemFieldTypes,
                    () =>
                    new AgendaItemFieldTypeCollection(this.ExecuteQuery("AM - Agenda Item Field Types")),
                    out fieldTypes);
                return fieldTypes;
            }
        }

        /// <summary>
        /// Gets all section field types.
        /// </summary>
        protected AgendaItemFieldTypeCollection AllSectionFieldTypes
        {
            get
            {
                AgendaItemFieldTypeCollection sectionFieldTypes;
                this.Session.Cache.TryAddItem(
                    CacheKey.AmSectionFieldTypes,
                    () => new AgendaItemFieldTypeCollection(this.ExecuteQuery("AM - Section Field Types")),
                    out sectionFieldTypes);
                return sectionFieldTypes;
            }
        }

        /// <summary>
        /// Gets a cached version of information on supporting document types (not including system stored doctypes).
        /// </summary>
        protected SupportingDocumentTypeCollection AllSupportDocTypes
        { 
            get
            {
                SupportingDocumentTypeCollection supportDocTypes;
                // Uses the unnamed query, so the collection is built from every column of all
                // amsupportdoctype rows, with no constraints.
                this.Session.Cache.TryAddItem(
                    CacheKey.AmSupportingDocTypes, 
                    () => new SupportingDocumentTypeCollection(this.ExecuteUnNamedQuery("amsupportdoctype")),
                    out supportDocTypes);
                return supportDocTypes;
            }
        }

        /// <summary>
        /// Narrows a list of models by the IDs.
        /// </summary>
        /// <typeparam name="T">Of the model type.</typeparam>
        /// <param name="selectedIds">Ids to narrow models by.</param>
        /// <param name="models">The models to narrow.</param>
        /// <param name="contains">If false, Narrows by exclusion.</param>
        /// <returns>An Enumerable of type.</returns>
        protected static IEnumerable<T> GetAssociatedModels<T>(IEnumerable<long> selectedIds, IEnumerable<T> models, bool contains) where T : AmModelBase
        {
            // With contains true, the models whose Id is in selectedIds are kept; with false, the
            // rest are kept. For example, ids {1, 3} over models 1, 2, 3 give 1 and 3 for true and
            // 2 for false. The Where is deferred, so selectedIds is read only when the result is
            // enumerated.
            return models.Where(model => selectedIds.Contains(model.Id) == contains);
        }


    }
}
