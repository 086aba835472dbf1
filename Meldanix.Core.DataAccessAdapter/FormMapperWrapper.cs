using System.Collections.Generic;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Security;
using Meldanix.Core.Forms;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// FormMapperWrapper class
    /// wrapper class for FormMapper
    /// </summary>
    public class FormMapperWrapper
    {
        /// <summary>
        /// Converts to UffieldVisual.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="template">The template.</param>
        /// <returns></returns>
        public virtual IList<uffieldvisual> ConvertToUffieldVisual(UnityForm form, Template template)
        {
            // Forwards to the static FormMapper so callers can substitute this virtual method in
            // tests; the result is whatever FormMapper returns, with no copying or filtering here.
            return FormMapper.ConvertToUffieldVisual(form, template);
        }

        /// <summary>
        /// Converts to Ufsecurity.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="template">The template.</param>
        /// <param name="formSecurityManager">The form security manager.</param>
        /// <returns></returns>
        public virtual IList<ufsecurity> ConvertToUfsecurity(UnityForm form, Template template, FormSecurityManager formSecurityManager)
        {
            // The security manager is passed through unchanged; this wrapper adds no checks of its
            // own before FormMapper builds the security records.
            return FormMapper.ConvertToUfsecurity(form, template, formSecurityManager);
        }

        /// <summary>
        /// Converts legacy DataObjects to DMS persisted form properties.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="session">The session.</param>
        /// <param name="revisionType">The revision type.</param>
        /// <returns></returns>
        public virtual System.Tuple<ufform, ufformrev> Convert(UnityForm form, Session session, TemplateRevisionType revisionType)
        {
            // Returns the form record and its revision record as a pair; Item1 is the ufform and
            // Item2 the ufformrev for the given revision type.
            return FormMapper.Convert(form, session, revisionType);
        }

        /// <summary>
        /// Generates the legacy key.
        /// </summary>
        /// <param name="datasourceName">Name of the datasource.</param>
        /// <param name="ufUserCondNum">User Condition Number</param>
        /// <returns></returns>
        public virtual long GenerateLegacyKey(string datasourceName, long ufUserCondNum)
        {
            // The key depends only on the datasource name and the UfUserCond legacy key kind;
            // ufUserCondNum is not passed on, so two calls with different condition numbers but
            // the same datasource go through the same generator input.
            return KeyGenerator.GenerateLegacyKey(datasourceName, LegacyKeys.UfUserCond);
        }

        /// <summary>
        /// Gets the condition options data objects.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <returns></returns>
        public virtual IEnumerable<ufuserconditionoption> GetConditionOptionsDataObjects(Meldanix.Common.Core.UnityForms.CustomActions.IFormCondition condition)
        {
            // Thin virtual forwarder over FormMapper, kept overridable so condition option mapping
            // can be replaced in tests.
            return FormMapper.GetConditionOptionsDataObjects(condition);
        }

        /// <summary>
        /// Maps the attached field to configured document types.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="field">The field.</param>
        /// <param name="doc">The document.</param>
        /// <returns></returns>
        public virtual ufattachxdoctype MapAttachedFieldToConfiguredDocTypes(UnityForm form, AttachmentFormField field, AttachmentType doc)
        {
            // Builds one attachment-to-document-type link for the given field and attachment type;
            // any validation happens inside FormMapper.
            return FormMapper.MapAttachedFieldToConfiguredDocTypes(form, field, doc);
        }

        /// <summary>
        /// Maps the attachment keyword mappings.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="doc">The document.</param>
        /// <param name="attachedNum">The attached number.</param>
        /// <returns></returns>
        public virtual IList<ufattachmapping> MapAttachmentKeywordMappings(UnityForm form, AttachmentType doc, long attachedNum)
        {
            // attachedNum ties each keyword mapping to an attachment record that the caller
            // already holds.
            return FormMapper.MapAttachmentKeywordMappings(form, doc, attachedNum);
        }

        /// <summary>Gets the action options data objects.</summary>
        /// <param name="action">The action.</param>
        public virtual IEnumerable<ufuseractionoption> GetActionOptionsDataObjects(Meldanix.Common.Core.UnityForms.CustomActions.IFormAction action)
        {
            // Thin virtual forwarder over FormMapper, kept overridable so action option mapping
            // can be replaced in tests.
            return FormMapper.GetActionOptionsDataObjects(action);
        }
    }
}
