/*
 * Adds a Name validator, delete handling and document lookup to agenda document template items.
 * Before a delete, meeting types still linked through the ammtgtypexdocgentmpl table are reported
 * as a user-visible issue. After a successful delete, the template's rows in that table are
 * removed. LoadAdditionalItems resolves the linked document to report its accessibility and name.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    using Meldanix.Core.Applications.AgendaMinutes.Services;
    using Meldanix.Applications.AgendaMinutes.Common;
    using Meldanix.Applications.AgendaMinutes.Common.Model;
    using Meldanix.Common.Canvas;
    using Meldanix.Entity; 
    using Meldanix.Localization;
    using Meldanix.Types;
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Document Generation Template Entity
    /// </summary>
    public class DocumentGenTemplateEntity : AmEntityItem<AgendaDocumentTemplate>
    {
        /// <summary>
        /// Gets validation for document generation template item.
        /// </summary>
        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                yield return new DataValidator("Name", 100, true, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "100"));
            }
        }

        /// <summary>
        /// Deletes this item.
        /// </summary>
        /// <returns>Returns True if the delete is successful.</returns>
        public override bool Delete()
        {
            bool retVal = false;
            // Associations are removed only after the base delete succeeds. True is returned only
            // when the primary key value can also be read; a base failure skips the cleanup and
            // returns false.
            if (base.Delete())
            {
                object itemNumObj;
                if (this.TryGetValue(this.Type.PrimaryKey.ColumnName, out itemNumObj))
                {
                    this.DeleteMeetingTypeAssociations(Convert.ToInt64(itemNumObj));
                    retVal = true;
                }
            }

            return retVal;
        }

        public override ValidationIssueList ValidateDelete()
        {
            object itemNumObj;
            if (this.TryGetValue(this.Type.PrimaryKey.ColumnName, out itemNumObj))
            {
                // The cross table is searched on this type's primary key column, and each
                // ammeetingtypenum found names an ammeetingtype. DataValidation lists up to ten
                // such names and returns null when there are none.
                return DataValidation.ValidateDelete(Convert.ToInt64(itemNumObj), "ammtgtypexdocgentmpl", "ammeetingtypenum", "ammeetingtype", this.Type, Repository, Session);
            }

            return null;
        }

        private void DeleteMeetingTypeAssociations(long templateId)
        {
            var cxd = this.CreateUnnamedQuery("ammtgtypexdocgentmpl");
            cxd.AddConstraint("docgennum", templateId);
            // Removes every cross row whose docgennum matches the template, in one delete query.
            cxd.ExecuteForDelete();
        }

        /// <summary>
        /// Loads the DocAccessiblity and DocName properties for this item, which are not database-backed properties.
        /// </summary>
        /// <param name="properties">The properties element provided by the front end.</param>
        public override void LoadAdditionalItems(Element properties)
        {
            object itemNumObj;
            long itemnum;
            // The value goes through ToString and long.TryParse, so numeric and text itemnum
            // values both work. A missing or unparsable value leaves both extra values unset.
            if (this.TryGetValue("itemnum", out itemNumObj) && long.TryParse(itemNumObj.ToString(), out itemnum))
            {
                DocumentService documentService = new DocumentService(this.Session);
                Document doc;
                var result = documentService.TryGetDocument(itemnum, out doc, true);
                this.SetValue("docaccesiblity", (long)result);
                // docaccesiblity is always set to the numeric result. docname is set only for
                // Accessible or ReadOnly documents with a non-empty name.
                if (result == DocumentAccessibilityResult.Accessible || result == DocumentAccessibilityResult.ReadOnly)
                {
                    if (doc.Name.IsNotNullOrEmpty())
                    {
                        this.SetValue("docname", doc.Name);
                    }
                }
            }
        }
    }
}
