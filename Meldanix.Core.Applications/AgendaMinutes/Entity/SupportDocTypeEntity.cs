/*
 * Stores a supporting document type and keeps the AllSupportDocTypes collection in step with what
 * is saved or deleted. Delete is checked against the agenda item types that link to the type. A
 * successful save adds a new model to the collection, or replaces the entry with the same ID. A
 * successful delete removes the entry. On load, the linked document is looked up through
 * DocumentService, and its accessibility result and, when it can be read, its name are stored.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using Meldanix.Core.Applications.AgendaMinutes.Services;
using Meldanix.Entity;
using Meldanix.Localization;
using Meldanix.Types;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    public class SupportDocTypeEntity : AmEntityItem<SupportingDocumentType>
    {
        #region AmEntityItem Overrides

        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                // Name is required and limited to 100 characters; DocumentType is required.
                yield return new DataValidator("Name", 100, true, string.Format(Strings.GetString("STR_AM_NAMERANGE"), "100"));
                yield return new DataValidator("DocumentType", true, Strings.GetString("STR_AM_DOCUMENT_TYPE_REQUIRED"));
            }
        }

        public override ValidationIssueList ValidateDelete()
        {
            object value;
            if (TryGetValue(Type.PrimaryKey.ColumnName, out value))
            {
                // Checks amaitypexsupportdoctype rows that reference this type through
                // agendaitemtypenum and amagendaitemtype. Returns null when no primary key value
                // is present.
                return DataValidation.ValidateDelete(Convert.ToInt64(value), "amaitypexsupportdoctype", "agendaitemtypenum", "amagendaitemtype", Type, Repository, Session);
            }
            return null;
        }

        public override bool Save()
        {
            var docTypeItems = AllSupportDocTypes;
            // IsNew is read before base.Save so that the branch below works from the state the
            // item had before saving.
            var bNew = IsNew;

            var retVal = base.Save();

            //Saving the new object to the AM doc type collection
            if (retVal && bNew)
            {
                docTypeItems.TryAdd(Model);
            }
            else if (retVal)
            {
                // An existing type is replaced by removing the entry with the matching ID and
                // adding the current model.
                var itemToRemove = docTypeItems.Find(m => m.Id == ID);
                docTypeItems.Remove(itemToRemove);
                docTypeItems.TryAdd(Model);
            }

            return retVal;
        }

        public override bool Delete()
        {
            var bSuccess = false;
            var docTypeItems = AllSupportDocTypes;

            if (base.Delete())
            {
                // The entry is removed from the collection only after the database delete
                // succeeds.
                var itemToRemove = docTypeItems.Find(m => m.Id == ID);
                docTypeItems.Remove(itemToRemove);
                bSuccess = true;
            }

            return bSuccess;
        }

        public override void LoadAdditionalItems(Element properties)
        {
            object sItemID;
            long itemID;
            if (TryGetValue("itemnum", out sItemID))
            {
                // itemnum is parsed from its string form; a missing or non-numeric value skips the
                // document lookup.
                if (long.TryParse(sItemID.ToString(), out itemID))
                {
                    //Accessibility setting
                    var docService = new DocumentService(Session);
                    DocumentAccessibilityResult result;
                    Document doc;
                    result = docService.TryGetDocument(itemID, out doc, true);
                    // The accessibility result is stored as a long under docaccesiblity for every
                    // outcome, not only for readable documents.
                    SetValue("docaccesiblity", (long)result);
                    // The document name is set only for Accessible or Checkedout results, and only
                    // when the name is not empty.
                    if (result == DocumentAccessibilityResult.Accessible || result == DocumentAccessibilityResult.Checkedout)
                    {
                        //Get the document name only if we can
                        if (StringUtils.IsNotNullOrEmpty(doc.Name))
                        {
                            SetValue("docname", doc.Name);
                        }
                    }
                }
            }
        }

        #endregion

    }
}
