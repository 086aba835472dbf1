/*
 * Reads a published form template's fields straight from the form tables, given its id and
 * revision. It turns each stored field row into a FormField through a FormDataMapper. The mapper
 * is built on the session that the constructor stores.
 */
using Meldanix.Common;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.AppEnabler.Data
{
    /// <summary>
    /// Application Enabler data access layer to execute query directly on unity forms tables
    /// and not the audit or revision specifc objects.
    /// </summary>
    public class AEUnityFormDataAccess
    {
        private Session _session;

        public AEUnityFormDataAccess(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Returns one FormField per row the query yields, in the order the rows come back. If
        /// there are no rows, the result is an empty list.
        /// </summary>
        public IList<FormField> GetFormFieldsForPublishedTemplate(long id, long revisionnum)
        {
            UnityFormDataAccess formDataAccess = new UnityFormDataAccess(_session.DataSourceName);
            DataObjectList<uffield> formFieldsTable = formDataAccess.GetApplicationEnablerFormFieldsByFormIDandFormRev(id, revisionnum);
            List<FormField> retFields = new List<FormField>();
            FormDataMapper formfieldMapper = new FormDataMapper(_session, null);
            foreach (uffield field in formFieldsTable)
            {
                retFields.Add(formfieldMapper.CreateFormField(field));
            }
            return retFields;
        }
    }
}
