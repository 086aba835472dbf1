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
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using static System.FormattableString;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    /// <summary>
    /// Contains the list of rules that should be run by ID
    /// </summary>
    public class LocationRuleSet: ILocationRuleSet
    {
        private readonly IRule _locationRule;
        public IRule LocationRule => _locationRule;

        private readonly IEnumerable<IRule> _childRules;
        public IEnumerable<IRule> ChildRules => _childRules;

        public bool IsCodeRuleSet { get; private set; }
        public bool IsPatientIdRuleSet { get; private set; }
        public bool IsLimitedMetadataRuleSet { get; private set; }

        private readonly IRule _defaultRule;
        public IRule DefaultRule => _defaultRule;

        /// <summary>
        /// Creates a Location Rule set and validates certain rules that are expected to be configured
        /// </summary>
        /// <param name="rules">The rules for a particular rule set</param>
        /// <param name="ruleSetID">The rule set ID being added, used for error messages</param>
        /// <param name="communityID">The community ID, used for error messages</param>
        public LocationRuleSet(IEnumerable<IRule> rules, long ruleSetID, long communityID)
        {
            // Default rules are left out of the child rules, so the flags below never count them;
            // the location rule is picked from all rules and can also be a child.
            _childRules = rules.Where(r => !r.IsDefaultRule ).ToList<IRule>();
            _locationRule = rules.FirstOrDefault(r => r.IsStaticAttributeRule);
            _defaultRule = rules.FirstOrDefault(r => r.IsDefaultRule);

            // Both checks run at construction, so a rule set missing its static attribute rule or
            // default rule never exists, and a bad configuration fails where it is loaded.
            if (_locationRule == null)
            {
                throw new InvalidConfigurationException(Invariant($"StaticAttribute rule not found, unable to identify attributes for ruleset ID: {ruleSetID} and community: {communityID}."));
            }

	        if (_defaultRule == null)
	        {
		        throw new InvalidConfigurationException(Invariant($"Default rule not found, unable to identify rule set and related attributes for ruleset ID: {ruleSetID} and community: {communityID}."));
	        }

            // Any() on an empty child list gives false, so a rule set with only a default rule has
            // none of these flags.
            IsPatientIdRuleSet = _childRules.Any(r => r.IsPatientIdRule);
            IsLimitedMetadataRuleSet = _childRules.Any(r => r.IsLimitedMetadataRule);
            // A code rule set needs all three parts, code, coding scheme and display name; any one
            // missing leaves this false.
            IsCodeRuleSet = _childRules.Any(r => r.IsCodeRule) && _childRules.Any(r => r.IsCodingSchemeRule) && _childRules.Any(r => r.IsDisplayNameRule);
        }
    }
}
