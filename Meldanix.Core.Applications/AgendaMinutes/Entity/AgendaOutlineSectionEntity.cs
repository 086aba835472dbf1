namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Meldanix.Applications.AgendaMinutes.Common;
    using Meldanix.Applications.AgendaMinutes.Common.Model;
    using Meldanix.Common.Canvas;
    using Meldanix.Entity;
    using Meldanix.Entity.Common;
    using Meldanix.Types;

    /// <summary>
    /// Entity that represents an Agenda Outline Section item.
    /// </summary>
    public class AgendaOutlineSectionEntity : AmEntityItem<Meldanix.Applications.AgendaMinutes.Common.Model.AgendaOutlineSection>, ITreeItemEntity
    {
        /// <summary>
        /// Gets the data validations that will be used when this entity is saved.
        /// </summary>
        /// <remarks>
        /// To keep this software product modular, 
        /// the code that may evoke plug ins should exist in the canvas layer.
        /// </remarks>
        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                // return default validations from base
                yield break;
            }
        }

        /// <summary>
        /// Loads any specialized non-standard items.
        /// </summary>
        /// <param name="properties">Properties that specify about the load.</param>
        public override void LoadAdditionalItems(Element properties)
        {
            // Finds the hidden agenda item that stands for this section, which is the link row
            // whose agenda item is flagged as a section (issection not 0).
            var query = this.CreateUnnamedQuery("ammeetxagendaitem");
            query.AddConstraint("agendasectionnum", this.ID);
            query.AddConstraint("agendaitemnum.issection", 0, QueryOperator.NotEqual);

            var item = query.ExecuteForSingleResult();
            // With no linked hidden item, SectionAgendaItemId is left unset.
            if (item != null)
            {
                this.SetValue("SectionAgendaItemId", item.ID);
            }
        }

        /// <summary>
        /// Saves this entity.
        /// </summary>
        /// <returns><value>True</value> if saved; otherwise, <value>False</value>.</returns>
        public override bool Save()
        {
            // Section text and the linked agenda item are touched only once the section itself
            // saved.
            bool saved = base.Save();
            if (!saved)
            {
                return saved;
            }

            // If section text exists and is new or changed update in db
            foreach (SectionText st in this.Model.SectionTextList)
            {
                // Each text row is stamped with this section's ID before saving, so text added to
                // a new section gets the key that base.Save just produced.
                st.AgendaSectionId = this.ID;
                this.SaveItem(st);
            }

            #region  associated agenda item handling
            if (saved)
            {
                EntityItem agendaitem = null;

                // only try to lookup the linked agenda item if the item already exists
                if (this.Model.IsNew == false)
                {
                    var query = this.CreateUnnamedQuery("ammeetxagendaitem");
                    query.AddColumn("agendaitemnum.agendatitle");
                    query.AddColumn("agendaitemnum.ameventtime");
                    query.AddColumn("agendaitemnum.closedsession");
                    query.AddConstraint("agendasectionnum", this.ID);
                    query.AddConstraint("agendaitemnum.issection", 0, QueryOperator.NotEqual);
                    agendaitem = query.ExecuteForSingleResult();
                }

                // section wasn't found so it's a new one
                if (agendaitem == null)
                {
                    // With no link found, the meeting is reached through the outline; if the
                    // outline row or its meeting number is missing, no hidden item is created.
                    var query = this.CreateUnnamedQuery("amagendaoutline");
                    query.AddConstraint("agendaoutlinenum", this.Model.OutlineId);

                    agendaitem = query.ExecuteForSingleResult();
                    object tempValue;
                    if (agendaitem != null && agendaitem.TryGetValue("ammeetingnum", out tempValue))
                    {
                        CreateHiddenSectionAgendaItem(Convert.ToInt64(tempValue));
                    }
                }
                else
                {
                    // is linked...so we may need to update it's meeting title
                    // or closed session flag
                    object tempValue = null;

                    // All four values must be present; if any is missing, the linked item is left
                    // as it is.
                    if (agendaitem.TryGetValue("agendaitemnum", out tempValue)
                        && agendaitem.TryGetValue("agendaitemnum.agendatitle", out object agendatitle)
                        && agendaitem.TryGetValue("agendaitemnum.ameventtime", out object ameventtime)
                        && agendaitem.TryGetValue("agendaitemnum.closedsession", out object closedsession)
                        )
                    {
                        // A title change rewrites the event time, title and closed flag together,
                        // so the closed flag is brought up to date in the same save.
                        if (!Model.Name.Equals((string)agendatitle))
                        {
                            AgendaItemEntity linkedItem = this.Repository.GetType("amagendaitem").CreateItem(
                                this.Session) as AgendaItemEntity;
                            // Logging is suppressed so that keeping the hidden item in step with
                            // the section is not recorded as a change to an agenda item.
                            linkedItem.SuppressEventLogging = true;
                            linkedItem.ID = Convert.ToInt64(tempValue);
                            // The existing event time is written back along with the new title.
                            linkedItem.SetValue("ameventtime", (DateTime)ameventtime);
                            linkedItem.SetValue("agendatitle", Model.Name);
                            linkedItem.SetValue("closedsession", this.Model.IsClosedSession ? 1 : 0);
                            linkedItem.Save();
                        }
                        else
                        {
                            // The closed flag is stored as 0 or 1, so the model's bool is turned
                            // into that form before the comparison.
                            long isClosedSession = this.Model.IsClosedSession ? 1 : 0;                           
                            if (isClosedSession != Convert.ToInt64(closedsession))
                            {                               
                                AgendaItemEntity linkedItem = this.Repository.GetType("amagendaitem").CreateItem(
                                  this.Session) as AgendaItemEntity;
                                linkedItem.SuppressEventLogging = true;
                                linkedItem.ID = Convert.ToInt64(tempValue);
                                linkedItem.SetValue("closedsession", isClosedSession);
                                linkedItem.Save();
                            }
                        }
                    }
                }
            }
            #endregion

            return saved;
        }

        /// <summary>
        /// Hard delete any section text, and all sub-sections as well.
        /// </summary>
        /// <returns>True if deletion was complete.</returns>
        public override bool Delete()
        {
            // Hard delete any section text, and all sub-sections as well.
            var sectiontext = this.CreateUnnamedQuery("amsectiontext");
            // Text rows are removed before the child sections and link rows, so this section is
            // the last row deleted.
            sectiontext.AddConstraint("agendasectionnum", this.ID);
            sectiontext.ExecuteForDelete(null);

            var query = this.CreateUnnamedQuery("amagendasection");
            query.AddConstraint("parentsecnum", this.ID);

            var entityItemResults = query.Execute(null);
            var typedItems = entityItemResults.OfType<AgendaOutlineSectionEntity>();
            foreach (AgendaOutlineSectionEntity item in typedItems)
            {
                // Each child is deleted through Process, which goes down through its own children
                // first, so the tree is removed from the leaves up.
                this.Process(item);
            }

            var query2 = this.CreateUnnamedQuery("ammeetxagendaitem");
            query2.AddConstraint("agendasectionnum", this.ID);
            // The link rows to hidden agenda items are removed here; the hidden agenda items
            // themselves are not deleted in this method.
            query2.ExecuteForDelete(null);

            return base.Delete();
        }

        /// <summary>
        /// Item's parent id.  0 if no parent.
        /// </summary>
        public long ParentId
        {
            get { return this.GetLongValue("parentsecnum"); }
            set { this.SetValue("parentsecnum", value); }
        }

        /// <summary>
        /// Recursively hard delete and sub-sections as well.
        /// </summary>
        /// <param name="outlineSectionEntity">The current entity item being deleted.</param>
        private void Process(AgendaOutlineSectionEntity outlineSectionEntity)
        {
            var query = this.CreateUnnamedQuery("amagendasection");
            query.AddConstraint("parentsecnum", outlineSectionEntity.ID);

            var entityItemResults = query.Execute(null);
            var typedItems = entityItemResults.OfType<AgendaOutlineSectionEntity>();
            foreach (AgendaOutlineSectionEntity item in typedItems)
            {
                this.Process(item);
            }

            // delete any associated agenda items
            var query2 = this.CreateUnnamedQuery("ammeetxagendaitem");
            query2.AddConstraint("agendasectionnum", outlineSectionEntity.ID);
            query2.ExecuteForDelete(null);

            // Deleting the child runs its own Delete, so its text is removed there as well.
            outlineSectionEntity.Delete();
        }

        /// <summary>
        /// Creates a hidden section agenda item, which is used to build/display meeting/minute documents.
        /// </summary>
        /// <param name="meetingId">The meeting ID.</param>
        private void CreateHiddenSectionAgendaItem(long meetingId)
        {
            // The hidden item carries this section's title, number, flags and closed state, and
            // SectionId ties it back to the section, which the lookup in Save depends on.
            AgendaItemEntity newItem = this.Repository.GetType("amagendaitem").CreateItem(this.Session) as AgendaItemEntity;
            newItem.SetValue("agendatitle", this.Model.Name);
            newItem.SetValue("amnumber", this.Model.Number);

            newItem.SetValue("issection", 1);
            newItem.SetValue("closedsession", this.Model.IsClosedSession ? 1 : 0);

            newItem.Model.MeetingId = meetingId;
            newItem.Model.Flags = this.Model.Flags;
            newItem.Model.SectionId = this.ID;
            // IsNewToTree is set so the item is handled as newly added to the meeting's tree.
            newItem.Model.IsNewToTree = true;
            newItem.Save();
        }
    }
}
