/*
 * Loads and saves an agenda template. On load, the template's section rows are fetched as one flat
 * list and assembled into a tree of root sections, each with nested child sections and its section
 * text; the numbering type items are then fetched. On save, once the base record is stored,
 * section text is written for sections at every depth, a numbering type is created and linked if
 * none exists, and the numbering type items are replaced as a whole. Delete removes the template
 * first, then hard-deletes its sections, numbering type and numbering type items. AllSections is
 * the flat list shared by LoadAgendaSections and the recursive ProcessSection, so it must be
 * filled before ProcessSection runs.
 */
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
    using Meldanix.Localization;
    using Meldanix.Types;

    /// <summary>
    /// Entity that represents an Agenda Template item.
    /// </summary>
    public class AgendaOutlineTempEntity : AmEntityItem<AgendaOutlineTemp>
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
                // Only the Name field is checked here, with a limit of 100 and the flag true; the
                // localized range message gets 100 inserted into its placeholder.
                yield return new DataValidator(
                    "Name",
                    100,
                    true,
                    string.Format(
                        Strings.GetString("STR_AM_FIELDRANGE"),
                        100));
            }
        }

        /// <summary>
        /// Flat list of every section row for this template. LoadAgendaSections fills it and
        /// ProcessSection scans it to find children; it stays null until a load runs with a
        /// positive ID.
        /// </summary>
        private AgendaOutlineTempSectionCollection AllSections { get; set; }

        /// <summary>
        /// Loads any specialized non-standard items.
        /// </summary>
        /// <param name="properties">Properties that specify about the load.</param>
        public override void LoadAdditionalItems(Element properties)
        {
            // A template with ID zero or below has no stored sections or numbering items, so
            // loading ends here and the base load is skipped as well.
            if (this.ID <= 0)
            {
                return;
            }

            this.LoadAgendaSections();
            this.LoadNumberingTypeItems();

            base.LoadAdditionalItems(properties);
        }

        /// <summary>
        /// Saves this entity.
        /// </summary>
        /// <returns><value>True</value> if saved; otherwise, <value>False</value>.</returns>
        public override bool Save()
        {
            var saved = base.Save();
            if (saved)
            {
                // Text for the root sections is saved here, and saveSectionTextChildren then walks
                // each root's descendants, so every text row is stamped with the Id of the section
                // that owns it.
                foreach (AgendaOutlineTempSection section in this.Model.RootSections)
                {
                    foreach (SectionText st in section.SectionTextList)
                    {
                        st.AgendaSectionId = section.Id;
                        this.SaveItem(st);
                    }

                    this.saveSectionTextChildren(section);
                }

                // A template with NumberTypeNum zero or below gets a new numbering type first, so
                // the items saved next have a positive key to link to.
                if (this.Model.NumberTypeNum <= 0)
                {
                    this.SaveNumberingType();
                }

                this.SaveNumberingTypeItems();
            }

            return saved;
        }

        /// <summary>
        /// SaveNumberingType.
        /// </summary>
        private void SaveNumberingType()
        {
            // The new numbering type is named after the template. SaveItem returns its key, which
            // is written to both the column and the model, and the base save runs again so the
            // link is stored.
            NumberType newNumberType = new NumberType(this.Model.Name) { IsNew = true };
            var numTypeNum = this.SaveItem(newNumberType);

            this.SetValue("amnumbertypenum", numTypeNum);
            this.Model.NumberTypeNum = numTypeNum;
            base.Save();
        }

        /// <summary>
        /// SaveNumberingTypeItems.
        /// </summary>
        private void SaveNumberingTypeItems()
        {
            var query = this.CreateUnnamedQuery("amnumbertypeitem");
            query.AddConstraint("amnumbertypenum", this.Model.NumberTypeNum);
            // All stored items for this numbering type are deleted, then every model item is
            // inserted again as new with Id reset to 0. The stored set therefore always matches
            // the model list, and an empty list clears them all.
            query.ExecuteForDelete(null);

            foreach (NumberTypeItem numTypeItem in this.Model.NumberingTypeItems)
            {
                numTypeItem.IsNew = true;
                numTypeItem.Id = 0;
                numTypeItem.NumberTypeID = this.Model.NumberTypeNum;
                this.SaveItem(numTypeItem);
            }
        }

        /// <summary>
        /// Depth-first recursion: each child's text is saved with the child's Id before its own
        /// children are visited, and the walk stops at sections that have no children.
        /// </summary>
        public void saveSectionTextChildren(AgendaOutlineTempSection section)
        {
            foreach (AgendaOutlineTempSection childsection in section.Sections)
            {
                foreach (SectionText st in childsection.SectionTextList)
                {
                    st.AgendaSectionId = childsection.Id;
                    this.SaveItem(st);
                }

                this.saveSectionTextChildren(childsection);
            }
        }

        /// <summary>
        /// Deletes section entry from the AgendaSection table.
        /// </summary>
        /// <returns>True if section was deleted; otherwise, false.</returns>
        public override bool Delete()
        {
            bool deleted = false;

            // Dependent rows are removed only when the base delete succeeds; otherwise false is
            // returned and nothing else is touched.
            if (base.Delete())
            {
                // hard-delete any outline sections
                var secquery = this.CreateUnnamedQuery("amagendasectemp");
                secquery.AddConstraint("agendaoutlinenum", this.ID);
                secquery.ExecuteForDelete(null);

                // delete numbering type
                var numtypequery = this.CreateUnnamedQuery("amnumbertype");
                // The numbering type and its items are both found by the model's NumberTypeNum, so
                // that value must still be loaded when Delete runs.
                numtypequery.AddConstraint("amnumbertypenum", this.Model.NumberTypeNum);
                numtypequery.ExecuteForDelete(null);

                // delete numbering type items
                var numtypeitemsquery = this.CreateUnnamedQuery("amnumbertypeitem");
                numtypeitemsquery.AddConstraint("amnumbertypenum", this.Model.NumberTypeNum);
                numtypeitemsquery.ExecuteForDelete(null);

                deleted = true;
            }

            return deleted;
        }

        /// <summary>
        /// Validates whether this entity can be deleted.
        /// </summary>
        /// <returns>A collection of validation issues.</returns>
        public override ValidationIssueList ValidateDelete()
        {
            object val;
            // If the record has no primary key value, null is returned rather than an empty issue
            // list.
            if (this.TryGetValue(this.Type.PrimaryKey.ColumnName, out val))
            {
                return DataValidation.ValidateDelete(
                    Convert.ToInt64(val),
                    "ammeetingtype",
                    "ammeetingtypenum",
                    "ammeetingtype",
                    this.Type,
                    this.Repository,
                    this.Session);
            }

            return null;
        }

        /// <summary>
        /// Retrieves and populates all sub-sections that may exist for the specified section.
        /// </summary>
        /// <param name="section">The section to retrieve any sub-sections for.</param>
        /// <returns>The section with any sub-sections populated.</returns>
        private AgendaOutlineTempSection ProcessSection(AgendaOutlineTempSection section)
        {
            // Children are the rows whose ParentSectionId equals this section's Id, sorted by
            // Sequence. Each child is built recursively before it is added, so the whole subtree
            // is complete when the method returns.
            var whereQuery = from outlinesection in AllSections.Cast<AgendaOutlineTempSection>()
                             where outlinesection.ParentSectionId == section.Id
                             orderby outlinesection.Sequence
                             select outlinesection;

            foreach (AgendaOutlineTempSection item in whereQuery)
            {
                section.Sections.Add(this.ProcessSection(item));
            }

            // One text query runs per section, so a template with 12 sections makes 12 text
            // queries during load.
            var queryText = this.CreateUnnamedQuery("amsectiontext");

            // The joined column brings the text type description along with each text row.
            queryText.AddColumn("texttypenum.agendatextdesc");

            queryText.AddConstraint("agendasectionnum", section.Id);

            section.SectionTextList = new SectionTextCollection(
                queryText.Execute(null).ToElementList(-1));

            return section;
        }

        /// <summary>
        /// LoadAgendaSections.
        /// </summary>
        private void LoadAgendaSections()
        {
            var query = this.CreateUnnamedQuery("amagendasectemp");

            query.AddConstraint("agendaoutlinenum", this.ID);

            AllSections = new AgendaOutlineTempSectionCollection(
                query.Execute(null).ToElementList(-1));

            // Roots are the sections with ParentSectionId 0, sorted by Sequence, and each arrives
            // with its subtree already built by ProcessSection.
            var retVal = new AgendaOutlineTempSectionCollection();

            // Gets root sections and appends child sections via ProcessSection function
            var whereQueryRootSections = AllSections.Cast<AgendaOutlineTempSection>()
                .Where(section => section.ParentSectionId == 0)
                .OrderBy(section => section.Sequence);

            foreach (AgendaOutlineTempSection item in whereQueryRootSections)
            {
                 retVal.Add(ProcessSection(item));
            }

            // The tree is stored under RootSections, the same list Save later reads through
            // Model.RootSections.
            this.SetValue("RootSections", retVal.BackingElementList);
        }

        /// <summary>
        /// LoadNumberingTypeItems.
        /// </summary>
        private void LoadNumberingTypeItems()
        {
            var query = this.CreateUnnamedQuery("amnumbertypeitem");

            query.AddConstraint("amnumbertypenum", this.Model.NumberTypeNum);

            var numberingType = new NumberTypeItemCollection(query.Execute(null).ToElementList(-1));
            this.SetValue("NumberingTypeItems", numberingType.BackingElementList);
        }
    }
}
