using System;
using System.Collections.Generic;
using FenteLor;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The details of a form template: its types and flags from the template header, and the
    /// counts and created/modified information the form data module fills in.
    /// </summary>
    public class TemplateDetails
    {
        public DataSourceType DataSourceType { get; set; }

        public FormType FormType { get; set; }

        public bool RestrictOnCreate { get; set; }

        public List<string> RestrictOnCreateUserGroups { get; set; }

        public long RevisionCount { get; set; }

        public long FormInstanceCount { get; set; }

        public long FormIntegrationsCount { get; set; }

        public DateTime DateCreated { get; set; }

        public string CreatedBy { get; set; }

        public DateTime DateModified { get; set; }

        public string ModifiedBy { get; set; }

        /// <summary>Takes the types and the restrict-on-create flag from the template header.</summary>
        public static TemplateDetails Create(ufform form)
        {
            return new TemplateDetails
            {
                DataSourceType = (DataSourceType)form.dstype,
                FormType = (FormType)form.ufformtype,
                RestrictOnCreate = form.flags.IsFlagSet(UnityFormFlags.RestrictCreate)
            };
        }
    }
}
