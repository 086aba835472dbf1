using Meldanix.Common.Forms;
using Meldanix.Core.Forms.Utils;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// Describes Unity forms to the web client the way it is told about e-forms.
    /// </summary>
    internal static class UnityFormWebClientUtility
    {
        /// <summary>
        /// The type string of a form item: the form's kind and its variant, as
        /// ConstantUtils.EFORM_TYPE ("EForm:Html") gives them for e-forms; here the variant is the
        /// template's form type, for example "UnityForm:UnityWorkflowStep".
        /// </summary>
        public static string GenerateFormTypeString(UnityForm template)
        {
            return string.Format("UnityForm:{0}", template.Type);
        }
    }
}
