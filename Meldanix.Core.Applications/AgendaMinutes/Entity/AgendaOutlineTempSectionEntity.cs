namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    using System.Collections.Generic;

    using Meldanix.Applications.AgendaMinutes.Common;
    using Meldanix.Applications.AgendaMinutes.Common.Model;
    using Meldanix.Common.Canvas;

    /// <summary>
    /// Entity that represents an Agenda Section item.
    /// </summary>
    public class AgendaOutlineTempSectionEntity : AmEntityItem<AgendaOutlineTempSection>, ITreeItemEntity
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
        /// Saves this entity.
        /// </summary>
        /// <returns><value>True</value> if saved; otherwise, <value>False</value>.</returns>
        public override bool Save()
        {
            bool saved = base.Save();
            if (!saved)
            {
                return saved;
            }

            // If section text exists and is new or changed update in db
            foreach (SectionText st in this.Model.SectionTextList)
            {
                // Sets this section's ID on each text row before it is saved, so text on a new
                // section gets the key made by base.Save.
                st.AgendaSectionId = this.ID;
                this.SaveItem(st);
            }

            return saved;
        }

        public override bool Delete()
        {
            // Text rows are deleted before the children; only the direct child sections are
            // removed, and their text and their own children are not.
            var sectiontext = this.CreateUnnamedQuery("amsectiontext");
            sectiontext.AddConstraint("agendasectionnum", this.ID);
            sectiontext.ExecuteForDelete(null);

            var query = this.CreateUnnamedQuery("amagendasectemp");
            query.AddConstraint("parentsecnum", this.ID);
            query.ExecuteForDelete(null);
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
    }
}
