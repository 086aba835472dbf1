/*
 * Backs the editing of an agenda item type. LoadAdditionalItems reads the stored field links,
 * keyword mappings and supporting document type links, and places them on the entity as element
 * lists split into available and selected sets. Save does the reverse. It first creates form
 * instances for existing agenda items when the template changes, then runs the base save and
 * updates the cached AllAgendaItemTypes collection. After that it adds and removes field links by
 * difference, sets the title flag, and replaces the keyword and document-type mappings by deleting
 * and reinserting them. Delete clears the cache entry and link rows only after the base delete
 * succeeds.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using Meldanix.Entity;
using Meldanix.Localization;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    /// <summary>
    /// AgendaItemType Entity
    /// </summary>
    public class AgendaItemTypeEntity : AmEntityItem<AgendaItemType>
    {
        /// <summary>
        /// Validations to run prior to saving this AgendaItemType item
        /// </summary>
        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                // The limit 100 goes to the validator and into the formatted range message, so
                // both must be changed together or the message will disagree with the check.
                yield return new DataValidator( "Name", 100, required: true, customRangeMessage: string.Format( Strings.GetString( "STR_AM_NAMERANGE" ), 100 ) );
            }
        }

        /// <inheritdoc/>
        public override void LoadAdditionalItems( Element properties )
        {
            // A new item has no stored links, so the query is skipped and the collection starts
            // empty.
            LinkAgendaItemTypeToFieldsCollection currentFieldLinks = ( !IsNew ) ? new LinkAgendaItemTypeToFieldsCollection( GetAgendFieldLinks() ) : new LinkAgendaItemTypeToFieldsCollection();
            // The cast exposes BackingElementList, so the entity holds the same element list that
            // the link collection wraps.
            SetValue( "FieldLinks", (( AmModelListBase<LinkAgendaItemTypeToFields> )currentFieldLinks ).BackingElementList );

            // Select is deferred, so the ids are enumerated again by each GetAssociatedModels call
            // below.
            IEnumerable<long> currentFieldIds = currentFieldLinks.Select( link => link.FieldId );
            // The boolean picks a side of the split against the linked ids: false gives the
            // unlinked fields, and true (next line) gives the linked ones. Save uses the same
            // split to compute its link differences.
            IEnumerable<AgendaItemFieldType> availableFields = GetAssociatedModels<AgendaItemFieldType>( currentFieldIds, AllAgendaItemFieldTypes, false );
            IEnumerable<AgendaItemFieldType> selectedFields = GetAssociatedModels<AgendaItemFieldType>( currentFieldIds, AllAgendaItemFieldTypes, true );

            // Set title field settings
            LinkAgendaItemTypeToFields titleField = currentFieldLinks.Find( x => x.IsTitleField );
            // The flag is cleared on both lists first, so only the stored title link can mark a
            // field after this load.
            foreach( var field in selectedFields )
            {
                field.IsTitleField = false;
            }
            foreach ( var field in availableFields )
            {
                field.IsTitleField = false;
            }
            // Only a selected field can be marked. If the title link names field 9 but no selected
            // field has Id 9, no field ends up flagged.
            if( titleField != null )
            {
                foreach( var f in selectedFields )
                {
                    if( f.Id == titleField.FieldId )
                    {
                        f.IsTitleField = true;
                    }
                }
            }


            // The fields are wrapped in collections so their backing element lists can be stored
            // under the keys that Save reads back through the model.
            AgendaItemFieldTypeCollection availableFieldsCollection = new AgendaItemFieldTypeCollection( availableFields );
            AgendaItemFieldTypeCollection selectedFieldsCollection = new AgendaItemFieldTypeCollection( selectedFields );
            SetValue( "AvailableFields", availableFieldsCollection.BackingElementList );
            SetValue( "SelectedFields", selectedFieldsCollection.BackingElementList );

            //
            // Retrieve AgendaItemText Map Fields
            //
            LinkAgendaItemTextTypeToKeywordTypeCollection keywordLinks = ( !IsNew ) ? new LinkAgendaItemTextTypeToKeywordTypeCollection( GetKeywordLinks() ) : new LinkAgendaItemTextTypeToKeywordTypeCollection();
            // This list is stored under "AIFieldsXKeywordTypes", and Save reads that same key from
            // Model.BackingElement.
            SetValue( "AIFieldsXKeywordTypes", (( AmModelListBase<LinkAgendaItemTextTypeToKeywordType> )keywordLinks).BackingElementList );

            //
            // Retrieve Keyword - Column definitions
            //
            LinkAgendaItemTypeToFieldsCollection fieldLinks = (!IsNew) ?
                new LinkAgendaItemTypeToFieldsCollection( GetFieldKeywordLinks() ) : new LinkAgendaItemTypeToFieldsCollection();
            // This list is stored under "AIColumnXKeywordTypes", which Save later reads back as a
            // LinkAgendaItemTypeToKeywordTypeCollection.
            SetValue( "AIColumnXKeywordTypes", (( AmModelListBase<LinkAgendaItemTypeToFields> )fieldLinks).BackingElementList );

            //
            // Supporting Document Types
            //
            SetSupportingDocTypes();
        }

        /// <inheritdoc/>
        public override bool Save()
        {
            // The stored original template number is compared with the current one. Changing it
            // from 4 to 12, for example, runs LinkLegacyItemsToUnityForms before the base save.
            long originalTemplateId = GetOriginalLongValue( "templatenum" );
            long templateId = GetLongValue( "templatenum" );
            if( originalTemplateId != templateId )
            {
                // If we just set template id for the item, we should sync up legacy agenda items with new form instances.
                LinkLegacyItemsToUnityForms();
            }

            // Both the cache and IsNew are captured before base.Save, and IsNew then decides below
            // whether to add a cache entry or replace one.
            AgendaItemTypeCollection activeTypes = AllAgendaItemTypes;
            bool isCreateMode = IsNew;
            bool result = base.Save();
            // If the base save fails, the method returns before any link table or cache change.
            if( !result )
            {
                return result;
            }
            if( isCreateMode )
            {
                // A new type is added to the cached collection with TryAdd.
                activeTypes.TryAdd( Model );
            }
            else
            {
                // The old cached instance, found by ID, is removed and the saved Model is added,
                // so the cache holds the edited copy.
                AgendaItemType agendaType = activeTypes.Find( m => m.Id == ID );
                activeTypes.Remove( agendaType );
                activeTypes.TryAdd( Model );
            }

            // Retrieve the current fields and update the title indicator
            IEnumerable<long> currentFieldIds = new LinkAgendaItemTypeToFieldsCollection( GetAgendFieldLinks() ).Select( link => link.FieldId );
            // Links are computed by difference against the stored ids. If the stored ids are
            // {1,2}, the selected fields are {2,3} and the available fields are {1,4}, this yields
            // a new link for 3.
            var newLinks = GetAssociatedModels<AgendaItemFieldType>( currentFieldIds, Model.SelectedFields, false ).Select
            (
                field =>
                    new LinkAgendaItemTypeToFields
                    {
                        AgendaItemTypeId = ID,
                        FieldId = field.Id
                    }
            );
            // With the same numbers, field 1 is available but still linked, so its link is
            // removed. Field 4 is unlinked and is left alone.
            var removedLinks = GetAssociatedModels<AgendaItemFieldType>( currentFieldIds, Model.AvailableFields, true ).Select
            (
                field =>
                    new LinkAgendaItemTypeToFields
                    {
                        AgendaItemTypeId = ID,
                        FieldId = field.Id
                    }
            );
            // The deferred Select queries are enumerated here, so both lists reflect the model at
            // this point.
            SaveNewItems( newLinks );
            DeleteItems( removedLinks );

            // This must happen AFTER the save. Otherwise, the modification timestamp for those fields will be incorrect.
            SetAgendaFieldLinksTitleDesignation( Model.SelectedFields );

            // The keyword mappings are replaced as a whole: every stored row for this type is
            // deleted, then the edited list is inserted.
            var agendaFieldMaps = new LinkAgendaItemTextTypeToKeywordTypeCollection( Model.BackingElement["AIFieldsXKeywordTypes"] as ElementList );
            DeleteAgendaFieldKeywordLinks();
            InsertAgendaFieldKeywordLinks( agendaFieldMaps );

            // Column mappings use the same delete-then-insert replacement.
            var agendaColumnMaps = new LinkAgendaItemTypeToKeywordTypeCollection( Model.BackingElement["AIColumnXKeywordTypes"] as ElementList );
            DeleteAgendaColumnKeywordLinks();
            InsertAgendaColumnKeywordLinks( agendaColumnMaps );

            // Supporting document types
            DeleteSupportDocTypeLinks();
            // Supporting document links are also fully replaced with the currently selected
            // document types.
            PersistSupportDocLinks();

            // Only the base save's result is returned; the link updates above do not change it.
            return result;
        }

        /// <inheritdoc/>
        public override bool Delete()
        {
            bool result = false;

            // The cache is captured before deletion, and every cleanup step below runs only if
            // base.Delete succeeds.
            AgendaItemTypeCollection activeTypes = AllAgendaItemTypes;
            if( base.Delete() )
            {
                AgendaItemType agendaType = activeTypes.Find( m => m.Id == ID );
                activeTypes.Remove( agendaType );
                // The supporting document, column mapping, field mapping and field link rows for
                // this ID are all removed.
                DeleteSupportDocTypeLinks();
                DeleteAgendaColumnKeywordLinks();
                DeleteAgendaFieldKeywordLinks();
                DeleteAgendaItemTextTypeLinks();
                result = true;
            }

            // The method returns false when the base delete fails, and nothing else is touched in
            // that case.
            return result;
        }

        private void DeleteAgendaItemTextTypeLinks()
        {
            // These are the field link rows, the same table that
            // SetAgendaFieldLinksTitleDesignation reads. Unlike the other helpers, this one uses
            // ID without the -1 substitution.
            var mappings = CreateUnnamedQuery( "amaitypextexttype" );
            mappings.AddConstraint( "agendaitemtypenum", ID );
            mappings.ExecuteForDelete();
        }

        public override ValidationIssueList ValidateDelete()
        {
            // The check only runs when the primary key value is present. That value is converted
            // to long and passed with the table and column names to DataValidation.ValidateDelete.
            if( TryGetValue( this.Type.PrimaryKey.ColumnName, out object eventId ) )
            {
                return DataValidation.ValidateDelete
                (
                    Convert.ToInt64( eventId ),
                    "ammeettypexit",
                    "ammeetingtypenum",
                    "ammeetingtype",
                    Type,
                    Repository,
                    Session
                );
            }
            // Without a key value, null is returned instead of an issue list.
            return null;
        }




        /// <summary>
        /// Marks the selected title field on the field links
        /// </summary>
        /// <param name="selectedFields"></param>
        private void SetAgendaFieldLinksTitleDesignation( AgendaItemFieldTypeCollection selectedFields )
        {
            // Only the first flagged field counts. If none is flagged, the loop below only clears
            // flags.
            AgendaItemFieldType titleField = selectedFields.FirstOrDefault( x => x.IsTitleField );

            // Load up all the associated fields
            var query = CreateUnnamedQuery( "amaitypextexttype" );
            // As in the other queries here, a non-positive ID is sent as -1.
            query.AddConstraint( "agendaitemtypenum", ID > 0 ? ID : -1 );
            var links = new LinkAgendaItemTypeToFieldsCollection( query.Execute().ToElementList( -1, 0 ) );
            foreach( LinkAgendaItemTypeToFields link in links )
            {
                // Unmark all title Fields and save those that are dirty
                bool save = false;
                if( link.IsTitleField )
                {
                    // The bitwise clear removes only the title bit and keeps any other flag bits.
                    link.Flags &= ~( long )LinkAgendaItemTypeToFields.AgendaFieldFlags.IsTitleField;
                    save = true;
                }

                // Mark the new Title field
                if( titleField != null && link.FieldId == titleField.Id )
                {
                    // Suppose the links are for fields 5 (the current title) and 7, and the new
                    // title is 7. Then 5 is cleared and saved, and 7 is set and saved.
                    link.Flags |= ( long )LinkAgendaItemTypeToFields.AgendaFieldFlags.IsTitleField;
                    save = true;
                }

                // Save changes
                if( save )
                {
                    // Rows whose title state is untouched are not saved, so their modification
                    // timestamps stay as they were.
                    SaveItem( link );
                }
            }
        }

        /// <summary>
        /// Get existing field mappings to keyword types
        /// </summary>
        /// <returns></returns>
        private ElementList GetAgendFieldLinks()
        {
            // Unlike the text-type table used above, this uses a named query.
            var query = CreateQuery( "AM - AgendaItemType By AgendaFields" );
            query.AddConstraint( "agendaitemtypenum", ID > 0 ? ID : -1 );
            var results = query.Execute();
            return results.ToElementList( -1, 0 );
        }

        /// <summary>
        /// Delete existing mappings
        /// </summary>
        private void DeleteAgendaFieldKeywordLinks()
        {
            var query = CreateQuery( "AM - Field X Keyword Types" );
            // The constraint goes through a joined column path because the mapping rows reach the
            // item type via the field link.
            query.AddConstraint( "aitypextxttypenum.agendaitemtypenum", ID > 0 ? ID : -1 );
            query.ExecuteForDelete();
        }

        /// <summary>
        /// Insert all agenda item field mappings
        /// </summary>
        /// <param name="fieldMaps"></param>
        private void InsertAgendaFieldKeywordLinks( LinkAgendaItemTextTypeToKeywordTypeCollection fieldMaps )
        {
            EntityType mappingsType = Repository.GetType( fieldMaps.TableName );
            foreach( LinkAgendaItemTextTypeToKeywordType mapping in fieldMaps )
            {
                // Mappings without a keyword type (id 0 or less) are skipped. Because the rows
                // were deleted first, an emptied mapping simply disappears.
                if( mapping.KeywordTypeId <= 0 )
                {
                    continue;
                }

                // Each mapping is saved as its own entity item built over its backing element.
                EntityItem item = mappingsType.CreateItem( Session, mapping.BackingElement );
                item.Save();
            }
        }

        /// <summary>
        /// Delete existing colum mappings
        /// </summary>
        private void DeleteAgendaColumnKeywordLinks()
        {
            var query = CreateQuery( "AM - AI Type Column X Keyword Type" );
            query.AddConstraint( "agendaitemtypenum", ID > 0 ? ID : -1 );
            query.ExecuteForDelete();
        }

        /// <summary>
        /// Insert all agenda item column mappings
        /// </summary>
        /// <param name="columnMaps"></param>
        private void InsertAgendaColumnKeywordLinks( LinkAgendaItemTypeToKeywordTypeCollection columnMaps )
        {
            EntityType mappingsType = Repository.GetType( columnMaps.TableName );
            foreach( LinkAgendaItemTypeToKeywordType mapping in columnMaps )
            {
                if( mapping.KeywordTypeId <= 0 )
                {
                    continue;
                }

                // Column mappings get the type id stamped from Model.Id before insert. Field
                // mappings above keep whatever id their element already carries.
                mapping.AgendaItemTypeId = Model.Id;
                EntityItem item = mappingsType.CreateItem( Session, mapping.BackingElement );
                item.Save();
            }
        }

        /// <summary>
        /// Return the list of field mappings to keyword types
        /// </summary>
        /// <returns></returns>
        private ElementList GetKeywordLinks()
        {
            var query = CreateQuery( "AM - Field X Keyword Types" );
            query.AddConstraint( "aitypextxttypenum.agendaitemtypenum", ID > 0 ? ID : -1 );
            var results = query.Execute();
            return results.ToElementList( -1, 0 );
        }

        /// <summary>
        /// Return the list of column mappings to keyword types
        /// </summary>
        /// <returns></returns>
        private ElementList GetFieldKeywordLinks()
        {
            var query = CreateQuery( "AM - AI Type Column X Keyword Type" );
            query.AddConstraint( "agendaitemtypenum", ID > 0 ? ID : -1 );
            var results = query.Execute();
            return results.ToElementList( -1, 0 );
        }



        /// <summary>
        /// Link any legacy items (already created) to new unity forms
        /// </summary>
        private void LinkLegacyItemsToUnityForms()
        {
            // Every agenda item that has this type gets its own form instance.
            Query q = CreateUnnamedQuery( "amagendaitem" );
            q.AddConstraint( "agendaitemtypenum", ID );

            // Retrieve all items
            foreach( AgendaItem item in new AgendaItemCollection( q.Execute().ToElementList( -1, 0 ) ) )
            {
                // Link to Unity form
                FormInstance model = new FormInstance
                {
                    ItemID = item.Id,
                    FormID = Model.TemplateId,
                    RevisionID = 1,
                    InstanceType = ( int )SafeDTOImpl.DocDTO.DD_ENUM_INSTANCETYPE.DD_ENUM_INSTANCE_DOCTYPE,
                    ItemType = ( int )DTOImpl.Workflow.DD_ENUM_ITEMTYPE.DD_ENUM_ITEM_AGENDA_ITEM
                };
                // IsNew is set so that SaveItem inserts the instance with revision 1 and the
                // model's current TemplateId.
                model.IsNew = true;

                // Save the form instance
                FormInstance formInstance = model;
                SaveItem( formInstance );
            }
        }

        /// <summary>
        /// Get the primary supporting document types for AgendaItemType
        /// </summary>
        private void SetSupportingDocTypes()
        {
            IEnumerable<LinkSupportDocTypeToAgendaItemType> currentDocLinks = GetSupportDocTypeLinks();
            var availableDocTypes = new SupportingDocumentTypeCollection();
            var selectedDocTypes = new SupportingDocumentTypeCollection();
            foreach( SupportingDocumentType type in AllSupportDocTypes )
            {
                // Each type goes to exactly one list, depending on whether any link names its Id.
                // The search is linear for each type.
                if( currentDocLinks.FirstOrDefault( l => l.SupportDocTypeId == type.Id ) == null )
                {
                    availableDocTypes.Add( type );
                }
                else
                {
                    selectedDocTypes.Add( type );
                }
            }

            SetValue( "AvailDocTypes", availableDocTypes.BackingElementList );
            SetValue( "SelectDocTypes", selectedDocTypes.BackingElementList );
        }

        /// <summary>
        /// Get collection of support doc types to agenda item type links. If agenda itemtype id is 0, we've got a new item,
        /// return an empty collection.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<LinkSupportDocTypeToAgendaItemType> GetSupportDocTypeLinks()
        {
            // An unsaved item has ID 0, so an empty collection is returned without a query.
            if( ID == 0 ) // default ID if none assigned
            {
                return new LinkSupportDocTypeToAgendaItemTypeCollection();
            }

            Query q = CreateUnnamedQuery( "amaitypexsupportdoctype" );
            q.AddConstraint( "agendaitemtypenum", ID );
            return new LinkSupportDocTypeToAgendaItemTypeCollection( q.Execute().ToElementList( -1, 0 ) );
        }

        /// <summary>
        /// Delete existing lookups
        /// </summary>
        private void DeleteSupportDocTypeLinks()
        {
            // There is nothing stored to delete for an id of 0 or less.
            if( ID <= 0 )
            {
                return;
            }

            Query q = CreateUnnamedQuery( "amaitypexsupportdoctype" );
            q.AddConstraint( "agendaitemtypenum", ID );
            q.ExecuteForDelete();
        }

        /// <summary>
        /// Insert new lookups for support docs
        /// </summary>
        private void PersistSupportDocLinks()
        {
            // Select is deferred and Cast throws if an element is not a SupportingDocumentType.
            // Both happen when SaveNewItems enumerates the list.
            var newLinks =
                Model.SelectedSuppDocTypes.Cast<SupportingDocumentType>().Select
                (
                    docType =>
                        new LinkSupportDocTypeToAgendaItemType
                        {
                            AgendaItemTypeId = ID,
                            SupportDocTypeId = docType.Id
                        }
                );

            SaveNewItems( newLinks );
        }
    }
}
