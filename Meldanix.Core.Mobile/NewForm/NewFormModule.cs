/*
 * Lists the form templates a session can start a new form from: electronic form templates come
 * from ElectronicForm, and Unity form templates come from a FormTemplateRepository built on the
 * same session.
 */
using System.Collections.Generic;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms;

namespace Meldanix.Core.Mobile.NewForm
{
    public class NewFormModule
    {
        private readonly Session _session;

        public NewFormModule(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Gets the Electronic Form Template List
        /// </summary>
        public ElectronicFormList GetNewEFormTemplateList()
        {
            return ElectronicForm.GetElectronicForms(_session);
        }

        /// <summary>
        /// Gets the Unity Form List.
        /// </summary>
        public IList<UnityForm> GetNewUnityFormTemplateList()
        {
            // The cast makes the call go through the IUnityFormRepository interface.
            return ((IUnityFormRepository)new FormTemplateRepository(_session)).GetAccessibleFormTemplates();
        }
    }
}
