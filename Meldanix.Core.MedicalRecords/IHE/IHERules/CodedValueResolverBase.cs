/*
 * Looks up configured coded values for outbound IHE rules and returns one part of them (code,
 * coding scheme or localized display name) after rule value validation.
 * StaticCodedValueResolverBase loads a coded value by ID and reads its display name, and
 * CodedValueResolverBase adds GetCodedValue, which finds the default rule for the current rule's
 * set and parent attribute and takes the coded value from a document type mapping, a keyword
 * mapping or a static ID, depending on that rule's flags. The three coded value resolvers each
 * call GetCodedValue and read one field of the result. StaticValueResolver skips coded values and
 * returns the rule's own StaticValue.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;
using static System.FormattableString;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
	public abstract class StaticCodedValueResolverBase : ResolverBase
	{
		protected StaticCodedValueResolverBase(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
		{
		}

        /// <summary>
        /// Reads the coded value through the transaction's data access root; GetCodedValue uses
        /// this for a default rule that carries a static CodedValueID.
        /// </summary>
        protected ICodedValue getStaticCodedValue(long codedValueID)
        {
            return IHECodedValue.FromID(ResolverProperties.TransactionRoot.DataAccessRoot, codedValueID);
        }

        /// <summary>
        /// A null coded value leaves value null, and that null still goes to ValidateValue, so the
        /// rule validation decides the outcome rather than this method.
        /// </summary>
        protected string getCodedValueDisplayName(ICodedValue codedValue)
        {
            string value = null;
            if (codedValue != null)
                value = codedValue.LocalizedValue;

            return ResolverProperties.RuleValueValidation.ValidateValue(value, Rule);
        }
    }

	public abstract class CodedValueResolverBase : StaticCodedValueResolverBase
	{
		protected CodedValueResolverBase(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
		{
		}

		/// <summary>
		/// Finds the outbound document type configured for this document's DocumentTypeID, the
		/// community's ID (read through the ICommunityData cast) and the default rule's ID, then
		/// loads the coded value named by its DefaultContentType.
		/// </summary>
		private ICodedValue getDocumentTypeCodedValue(long parentRuleID)
		{
			var documentItemType = ItemTypeXIHECommunity.GetOutboundDocumentTypeByParentRule(ResolverProperties.TransactionRoot.DataAccessRoot,
					ResolverProperties.Document.DocumentTypeID,
					((ICommunityData)ResolverProperties.Community).ID,
					parentRuleID);

			// An unmatched document type is reported to FailedValidation with
			// SchemaValidationFailed and then thrown as a RepositoryException with the same
			// message and status, so this path never returns null.
			if (documentItemType == null)
			{
				var message = Invariant($"Outbound document type: {ResolverProperties.Document.DocumentTypeID} did not match any configured documents for community: {ResolverProperties.PendingItem.CommunityID}.");
				ResolverProperties.FailedValidation.OnError(message, IHEStatusType.SchemaValidationFailed);
				throw new RepositoryException(message, IHEStatusType.SchemaValidationFailed);
			}

			// The configured DefaultContentType must also resolve to a coded value; a missing one
			// gets the same report-then-throw handling as above.
			var codedValue = IHECodedValue.FromID(ResolverProperties.TransactionRoot.DataAccessRoot, documentItemType.DefaultContentType);
			if (codedValue == null)
			{
				var message = Invariant($"No coded value found for Document Type {ResolverProperties.Document.DocumentTypeID} with coded value ID {documentItemType.DefaultContentType} and parent rule (trigger type) {parentRuleID}.");
				ResolverProperties.FailedValidation.OnError(message, IHEStatusType.SchemaValidationFailed);
				throw new RepositoryException(message, IHEStatusType.SchemaValidationFailed);				
			}

			return codedValue;
		}

		/// <summary>
		/// Keyword mapping is handed off whole to SourceMappedKeyword, built from the resolver
		/// properties and the default rule that selected this path.
		/// </summary>
		private ICodedValue getKeywordTypeCodedValue(IRule parentRule)
		{
			var sourceMapping = new SourceMappedKeyword(ResolverProperties, parentRule);
			return sourceMapping.GetKeywordTypeCodedValue();
		}

        /// <summary>
        /// The search is limited to the rule's community and parent attribute, and the filter keeps
        /// outbound rules of the same rule set that carry any of the three default flags.
        /// </summary>
        protected ICodedValue GetCodedValue()
        {
			var defaultRule = IHERule.FindRule(ResolverProperties.TransactionRoot.DataAccessRoot, Rule.CommunityID, Attribute.ParentAttributeID,
				r => r.RuleSetID == Rule.RuleSetID && r.IsOutboundRule && (r.IsStaticCodedValueDefaultRule || r.IsDocumentTypeCodedValueDefaultRule || r.IsCodedValueMapDefaultRule));
			// Flags are checked in order: document type first, then coded value map, and only
			// otherwise the static ID. A rule with both the document type and map flags set takes
			// the document type path.
			if (defaultRule != null)
			{
				if (defaultRule.IsDocumentTypeCodedValueDefaultRule)
					return getDocumentTypeCodedValue(defaultRule.ID);
				if (defaultRule.IsCodedValueMapDefaultRule)
					return getKeywordTypeCodedValue(defaultRule);

				return getStaticCodedValue(defaultRule.CodedValueID);
			}
			// With no default rule found, only a warning is written and null is returned; the
			// calling resolvers then pass a null value to ValidateValue.
			IHEWriter.WriteWarning(Invariant($"Unable to find Parent Rule of Rule with ID: {Rule.ID}, Rule Set ID: {Rule.RuleSetID}, CommunityID: {Rule.CommunityID} and AttributeID: {Attribute.ID}. Cannot retrieve coded value components."));
            return null;
        }

    }

    /// <summary>
    /// Derives from ResolverBase rather than the coded value bases, so no rule lookup or database
    /// read happens here.
    /// </summary>
    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.TS, IHEAttributeType.OID, IHEAttributeType.MXP, IHEAttributeType.CX, IHEAttributeType.ST)]
    public class StaticValueResolver : ResolverBase
    {
        public StaticValueResolver(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
        {
        }

        /// <summary>
        /// Holds the same text as the public method's name below and is the value given to
        /// DefinedMethod on the class.
        /// </summary>
        public const string MethodName = "GetStaticValue";

        public string GetStaticValue()
        {
            var value = Rule.StaticValue;
            return ResolverProperties.RuleValueValidation.ValidateValue(value, Rule);
        }
    }

    /// <summary>
    /// Returns the CodeValue of the coded value chosen by GetCodedValue, or null when none was
    /// found.
    /// </summary>
    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.TS, IHEAttributeType.OID, IHEAttributeType.MXP, IHEAttributeType.CX, IHEAttributeType.ST)]
    public class CodeResolver : CodedValueResolverBase
    {
        public CodeResolver(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
        {
        }

        public const string MethodName = "GetCode";

        public string GetCode()
        {
            var codedValue = GetCodedValue();
            string value = null;
            if (codedValue != null)
            {
                value = codedValue.CodeValue;
            }
            return ResolverProperties.RuleValueValidation.ValidateValue(value, Rule);
        }
    }

    /// <summary>
    /// Returns the CodingScheme of the coded value chosen by GetCodedValue, or null when none was
    /// found.
    /// </summary>
    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.TS, IHEAttributeType.OID, IHEAttributeType.MXP, IHEAttributeType.CX, IHEAttributeType.ST)]
    public class CodingSchemeResolver : CodedValueResolverBase
    {
        public CodingSchemeResolver(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
        {
        }

        public const string MethodName = "GetCodingScheme";
        public string GetCodingScheme()
        {
            var codedValue = GetCodedValue();
            string value = null;
            if (codedValue != null)
            {
                value = codedValue.CodingScheme;
            }
            return ResolverProperties.RuleValueValidation.ValidateValue(value, Rule);
        }
    }

    /// <summary>
    /// Combines GetCodedValue with getCodedValueDisplayName, so the text returned is the coded
    /// value's LocalizedValue.
    /// </summary>
    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.TS, IHEAttributeType.OID, IHEAttributeType.MXP, IHEAttributeType.CX, IHEAttributeType.ST)]
    public class CodeDisplayNameResolver : CodedValueResolverBase
    {
        public CodeDisplayNameResolver(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
        {
        }

        public const string MethodName = "GetDisplayName";
        public string GetDisplayName()
        {
            var codedValue = GetCodedValue();
            return getCodedValueDisplayName(codedValue);
        }
    }
}
