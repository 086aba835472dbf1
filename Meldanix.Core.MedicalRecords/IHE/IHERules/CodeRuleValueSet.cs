using System;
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
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
	/// <summary>
	/// Represents the set of rules applied to a code, code system and display name.
	/// </summary>
	/// <seealso cref="Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces.ICodeRuleValueSet" />
	internal sealed class CodeRuleValueSet : ICodeRuleValueSet
	{
		/// <summary>
		/// Gets the core location rule set.
		/// </summary>
		/// <value>
		/// The core rule set.
		/// </value>
		public ILocationRuleSet CoreRuleSet { get; }

		/// <summary>
		/// Gets  a value indicating whether this instance is a document type rule set.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is document type rule set; otherwise, <c>false</c>.
		/// </value>
		public bool IsDocumentTypeRuleSet => CoreRuleSet.DefaultRule.IsDocumentTypeCodedValueDefaultRule;

		/// <summary>
		/// Gets a value indicating whether this instance is mapped coded value rule set.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is mapped coded value rule set; otherwise, <c>false</c>.
		/// </value>
		public bool IsMappedCodedValueRuleSet => CoreRuleSet.DefaultRule.IsCodedValueMapDefaultRule;

		/// <summary>
		/// Gets the coding scheme rule value.
		/// </summary>
		/// <value>
		/// The coding scheme.
		/// </value>
		public IRuleValue CodingScheme { get; }

		/// <summary>
		/// Gets the code rule value.
		/// </summary>
		/// <value>
		/// The code.
		/// </value>
		public IRuleValue Code { get; }

		/// <summary>
		/// Gets the display name rule value.
		/// </summary>
		/// <value>
		/// The display name.
		/// </value>
		public IRuleValue DisplayName { get; }

		/// <summary>
		/// Pairs a code rule set with the resolved values for its coding scheme, code and display
		/// name rules.
		/// </summary>
		public CodeRuleValueSet(ILocationRuleSet ruleSet, IEnumerable<IRuleValue> ruleValues)
		{
			Guard.VerifyArgumentNotNull(ruleSet, nameof(ruleSet));
			// Guarantees the rule set itself defines all three rules; whether matching values were
			// supplied is not checked.
			Guard.VerifyArgumentNotFalse(ruleSet.IsCodeRuleSet, nameof(ruleSet.IsCodeRuleSet), "Rule set must contain a Code, Coding Scheme and DisplayName rule in order to function as a Code Rule Set.");
			Guard.VerifyArgumentNotNull(ruleValues, nameof(ruleValues));

			CoreRuleSet = ruleSet;
			// Each property takes the first matching value and is null when none matches; later
			// duplicates are ignored.
			CodingScheme = ruleValues.FirstOrDefault(r => r.Rule.IsCodingSchemeRule);
			Code = ruleValues.FirstOrDefault(r => r.Rule.IsCodeRule);
			DisplayName = ruleValues.FirstOrDefault(r => r.Rule.IsDisplayNameRule);
		}
	}
}
