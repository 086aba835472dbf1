/*
 * Stores a packet template and the text overlays linked to it. On load, each overlay in the full
 * list is marked selected when a link row ties it to this template, and the overlays are split
 * into a selected list and an unselected list. Saving writes the template first, deletes all of
 * its overlay links, and then inserts one link for each overlay in SelectedTextOverlayList. Delete
 * is checked against the meeting types that use the template, and once the template is deleted its
 * meeting-type links are removed.
 */
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Entity;
using Meldanix.Localization;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    public class PacketTemplateEntity : AmEntityItem<PacketTemplate>
    {
        #region AmEntityItem Overrides

        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                // Name is required and limited to 50 characters.
                yield return new DataValidator("Name", 50, true, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "50"));
            }
        }

        public override void LoadAdditionalItems(Element properties)
        {
            // A template that is not yet stored has ID 0, so the query uses -1 and matches no
            // links, which leaves every overlay unselected.
            LinkPacketTemplateToOverlayCollection currentlyUsedOverlays = GetAssociatedTextOverlayCollection();

            TextOverlayItemCollection allOverlays = GetAllOverlays();

            //Checking to see if the overlay is already associated to the packet template
            foreach (TextOverlay to in allOverlays)
            {
                TextOverlay overlay = to;
                IEnumerable<LinkPacketTemplateToOverlay> selItems = currentlyUsedOverlays.Where(ao => ao.TextOverlayId == overlay.Id);

                // An overlay counts as selected when at least one link row has its Id.
                to.Selected = selItems.Count() > 0;
            }

            var selectedOverlays = allOverlays.Where(ao => ao.Selected);
            TextOverlayItemCollection unselectedOverlays = new TextOverlayItemCollection(allOverlays.Where(ao => ao.Selected == false));
            // availableOverlays holds the selected overlays and is stored as
            // SelectedTextOverlayList, while the unselected ones are stored as
            // AvailableTextOverlayList.
            TextOverlayItemCollection availableOverlays = new TextOverlayItemCollection(selectedOverlays);


            SetValue("SelectedTextOverlayList", availableOverlays.BackingElementList);
            SetValue("AvailableTextOverlayList", unselectedOverlays.BackingElementList);
        }

        public override ValidationIssueList ValidateDelete()
        {
            object value;
            // Checks ammtgtypxpktmpl rows that reference this template's key, through
            // ammeetingtypenum and ammeetingtype. Returns null when the item has no primary key
            // value.
            if (TryGetValue(Type.PrimaryKey.ColumnName, out value))
            {
                return DataValidation.ValidateDelete(Convert.ToInt64(value), "ammtgtypxpktmpl", "ammeetingtypenum", "ammeetingtype", Type, Repository, Session);
            }
            return null;
        }

        public override bool Delete()
        {
            var bSuccess = false;
            object value;

            // The meeting-type links are removed only after the template delete succeeds and the
            // key can be read, and only that case returns true.
            if (base.Delete())
            {
                if (TryGetValue(Type.PrimaryKey.ColumnName, out value))
                {
                    DeleteMeetingTypeAssociations(Convert.ToInt64(value));
                    bSuccess = true;
                }
            }

            return bSuccess;
        }

        public override bool Save()
        {
            //Save the item first so we can get the packet template ID
            bool bSuccess = base.Save();
            // When the template fails to save, the existing overlay links are left untouched.
            if (!bSuccess)
                return bSuccess;

            //Delete existing associated text overlays
            DeleteAssociatedTextOverlays();

            //Save the new text overlay list
            TextOverlayItemCollection selectedOverlays = new TextOverlayItemCollection(Model.BackingElement["SelectedTextOverlayList"] as ElementList);

            //Creat the new link packet template to overlay collection
            LinkPacketTemplateToOverlayCollection newOverlayLinks = new LinkPacketTemplateToOverlayCollection();

            // SelectedTextOverlayList is the same key that LoadAdditionalItems fills. Each overlay
            // in it becomes a link with this template's ID.
            foreach (TextOverlay to in selectedOverlays)
            {
                LinkPacketTemplateToOverlay newOverlay = new LinkPacketTemplateToOverlay 
                                                             {
                                                                 TemplateId = ID, 
                                                                 TextOverlayId = to.Id

                                                             };
                newOverlayLinks.Add(newOverlay);
            }

            //Add the text overlays
            AddTextOverlaysToPacketTemplate(newOverlayLinks);
            
            return bSuccess;
        }

        #endregion

        #region Methods

        private void DeleteMeetingTypeAssociations(long templateId)
        {
            var query = CreateUnnamedQuery("ammtgtypxpktmpl");
            query.AddConstraint("amtemplatenum", templateId);
            query.ExecuteForDelete();
        }

        private LinkPacketTemplateToOverlayCollection GetAssociatedTextOverlayCollection()
        {
            // Uses the named query, with -1 standing in for an unsaved template so that the query
            // returns no rows.
            Query query = CreateQuery("AM - Associated Overlays");
            query.AddConstraint("amtemplatenum", (ID > 0 ? ID : -1));

            return new LinkPacketTemplateToOverlayCollection(query.Execute().ToElementList());
        }

        private TextOverlayItemCollection GetAllOverlays()
        {
            Query query = CreateQuery("AM - Text Overlay List");

            return new TextOverlayItemCollection(query.Execute().ToElementList());
        }

        /// <summary>
        /// Removes every overlay link for this template and returns the result of ExecuteForDelete.
        /// The same -1 fallback applies when the ID is not positive.
        /// </summary>
        private long DeleteAssociatedTextOverlays()
        {
            Query query = CreateQuery("AM - Packet Template X Overlay");
            query.AddConstraint("amtemplatenum", (ID > 0 ? ID : -1));

            return query.ExecuteForDelete();
        }

        private void AddTextOverlaysToPacketTemplate(LinkPacketTemplateToOverlayCollection overlayLinks)
        {
            // The entity type is resolved from the collection's table name. Each link becomes an
            // item built from its backing element and is saved one at a time.
            EntityType type = Repository.GetType(overlayLinks.TableName);
            foreach (var link in overlayLinks)
            {
                EntityItem item = type.CreateItem(Session, link.BackingElement, false);
                item.Save();
            }
        }

        #endregion
    }
}
