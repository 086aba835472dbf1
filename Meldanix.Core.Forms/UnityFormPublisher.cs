/*
 * Packs a form into a designer archive for publishing, and rebuilds a published revision as an
 * archive file. The two publish methods take the form, template and security manager out of an
 * archive and pass them to the base class overloads. GetPublishedForm builds a security manager
 * from the stored security rows and field visuals, loads and parses the revision's template, then
 * writes all three to a new temp file.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Security;
using static Meldanix.Common.TempFileStorage;
using Meldanix.Data.Legacy;
using Meldanix.Impersonation;
using Meldanix.Logging.Legacy;
using FenteLor;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// Encapsulates publishing a form's template and its security.
    /// </summary>
    public class UnityFormPublisher : UnityFormPublisherBase
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="session">Session object</param>
        public UnityFormPublisher(Session session)
            : base(session)
        {
        }

        #endregion 

        #region Public Methods

        /// <summary>
        /// Publish form's inserts from the designer archive.
        /// </summary>
        public void PublishFormInserts(DesignerArchive archive, Boolean saveForm)
        {
            // Hands the archive's form, template and security manager, with saveForm, to the base
            // overload.
            this.PublishFormInserts(
                archive.UnityForm,
                archive.FormTemplate,
                archive.FormSecurityManager,
                saveForm);
        }

        /// <summary>
        /// Publish the form from the designer archive.
        /// </summary>
        public void PublishForm(DesignerArchive archive, Boolean saveForm, Boolean unlockAfterPublish = false)
        {
            // Works like PublishFormInserts but also passes unlockAfterPublish, which is false
            // unless the caller sets it.
            this.PublishForm(
                archive.UnityForm,
                archive.FormTemplate,
                archive.FormSecurityManager,
                saveForm,
                unlockAfterPublish);
        }

        /// <summary>
        /// Gets the given published form revision as an archive on disk.
        /// </summary>
        public TempFile GetPublishedForm(Int64 formID, Int64 formRevNum)
        {
            // The security manager starts empty and is filled only from the stored rows for this
            // form ID and revision.
            FormSecurityManager fsm = new FormSecurityManager();
            var dataTable = this._formDataAccess.GetFormSecurityFormIDandFormRev(formID, formRevNum);
            foreach (ufsecurity row in dataTable)
            {
                FormControlUserGroupSecurityTuple tuple =
                    new FormControlUserGroupSecurityTuple(row.usergroupnum, (Permissions)row.flags);
                // Each row adds one user group and permission pair to its control's set. A null
                // set throws, because the pair would have nowhere to go.
                ISet<FormControlUserGroupSecurityTuple> set = fsm.GetSecurityMappingForControl(row.uffieldvisualkey);

                if (set == null)
                {
                    throw new Exception(string.Format("GetSecurityMappingForControl return a null FormControlUserGroupSecurityTuple for ID:{0}", row.uffieldvisualkey));
                }

                set.Add(tuple);
            }

            var dataTableControls = this._formDataAccess.GetFieldVisuals(formID, formRevNum);
            foreach (uffieldvisual visual in dataTableControls)
            {
                // Only a stored value of exactly 1 marks a control secured; 0 or any other number
                // leaves it unsecured.
                fsm.SetIsControlSecured(visual.uffieldvisualkey, visual.secured == 1);
            }

            FormTemplateRepository templateRepository = new FormTemplateRepository(this.Session);
            UnityForm unityForm = templateRepository.GetFormTemplateByID(formID, formRevNum, true, true);
            Template formTemplate;
            // The stream is disposed when the block ends, so parsing must finish reading inside
            // it.
            using (Stream streamTemplate = templateRepository.GetTemplatePageData(unityForm).Stream)
            {
                formTemplate = new TemplateParser(unityForm).ParseTemplate(streamTemplate);
            }

            // The caller gets the temp file that holds the written archive.
            TempFile file = CoreUtility.GetTempFileStorage(this.Session).CreateNewTempFile();
            DesignerArchive.ToFile(file.FilePath, formTemplate, unityForm, fsm);
            return file;
        }


        #endregion

    }
}
