/*
 * Builds one "ElectronicForm" element for each electronic form of the session, filling the
 * element's properties by hand instead of through ElementProviderUtility. The ID overload discards
 * the ID and forwards to the object overload, which ignores both the context type and the context.
 * For each form it also looks up the form's document type to record the session's privileges on
 * it.
 */
using System;
using Meldanix.Data.Legacy;
using Meldanix.Public;
using FenteLor;
using Meldanix.Common.Core;

namespace Meldanix.Core.Compatibility
{
    /// <summary>
    /// Lists every electronic form. Context type and ID are ignored.
    /// </summary>
    internal class ElectronicFormElementProvider : ElementProvider
    {
        #region Constants

        private static string[] _collections = new string[] { "electronicForm", "electronicForms" };
        private static string[] _contexts = new string[] { GlobalConstants.ContextNone, "" };

        #endregion // Constants

        #region Protected Methods

        internal override string[] CollectionTypes
        {
            get
            {
                return _collections;
            }
        }

        internal override string[] ContextTypes
        {
            get
            {
                return _contexts;
            }
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
        {
            return GetElements<Telement, TelementList>(session, contextType, null, properties);
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, Object context, ElementProviderProperties properties)
        {
            // The list is created and initialized directly rather than through MakeList. It uses
            // the capitalised name "ElectronicForm" whatever collection name was requested.
            var list = new TelementList();
            list.Initialize(session, "ElectronicForm");
            foreach (ElectronicForm electronicForm in ElectronicForm.GetElectronicForms(session))
            {
                var electronicFormElement = new Telement();
                electronicFormElement.Initialize(session, "ElectronicForm");
                // Property keys differ in case ("documentID" vs "Name"). Consumers may rely on
                // these exact spellings.
                electronicFormElement.Properties.Add("documentID", electronicForm.DocumentID);
                electronicFormElement.Properties.Add("documentTypeID", electronicForm.DocumentTypeID);
                electronicFormElement.Properties.Add("Name", electronicForm.NameLocalized);

                // Forms whose document type is not found report DocumentPrivilege.None, stored as
                // a 64-bit integer.
                var documentTypePrivileges = DocumentPrivilege.None;
                // The session's document type list is fetched again for every form inside the
                // loop.
                var documentType = DocumentType.GetDocumentTypes(session).Find(electronicForm.DocumentTypeID);
                if(documentType != null)
                {
                    // The privileges are those of the session on this document type.
                    documentTypePrivileges = documentType.GetDocumentTypePrivileges(session);
                }
                electronicFormElement.Properties.Add("documentTypePrivileges", Convert.ToInt64(documentTypePrivileges));

                // Elements are added in the order GetElectronicForms returns the forms.
                list.Add(electronicFormElement);
            }

            return list;
        }

        #endregion //Protected Methods
    }
}
