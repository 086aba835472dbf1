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
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Extensions;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using Meldanix.Types;
using Guard = Meldanix.Data.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    /// <summary>
    /// Default implementation of IValidationProvider
    /// </summary>
    internal sealed class ValidationProvider : IValidationProvider
    {
        private readonly RuleValueValidation _validation;

        #region Configured Rules

        private readonly IEnumerable<IRuleValueRelationship> _allConfiguredStandaloneRules;

        private readonly IEnumerable<ILocationRuleSet> _allConfiguredRuleSets;

        #endregion //Configured Rules

        #region Found Structures

        private readonly ICollection<IRule> _allFoundDefaultRules = new Collection<IRule>();

        private readonly ICollection<IRuleValue> _allStandaloneRuleValues = new Collection<IRuleValue>();

        private readonly ICollection<IEnumerable<IRuleValue>> _allRuleSetRuleValues = new Collection<IEnumerable<IRuleValue>>();

        private readonly ICollection<IDiscoveredRuleSet> _allDiscoveredRuleSets = new Collection<IDiscoveredRuleSet>();

        #endregion //Found Structures

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="root">The data access root to get to Repository information</param>
        /// <param name="allStandaloneRules">
        /// All the standalone rules and their metadata pulled from the repository for the current location and community
        /// This must not be null and must have at least one rule.
        /// </param>
        /// <param name="allRuleSets">
        /// All the the configured rule sets and their metadata pulled from the repository for the current location and community. 
        /// This must not be null, and must have at least one rule set.
        /// </param>
        /// <param name="failedValidation">A helper for processing errors</param>
        public ValidationProvider( IDataAccessRoot root, IEnumerable<IRuleValueRelationship> allStandaloneRules, IEnumerable<ILocationRuleSet> allRuleSets, IFailedValidation failedValidation )
        {
            // root is not guarded here; it is handed on to RuleValueValidation unchecked.
            Guard.VerifyArgumentNotNull(allStandaloneRules, nameof(allStandaloneRules));
            Guard.VerifyArgumentNotNull(allRuleSets, nameof(allRuleSets));
            Guard.VerifyArgumentNotNull(failedValidation, nameof(failedValidation));

            _allConfiguredStandaloneRules = allStandaloneRules;
            _allConfiguredRuleSets = allRuleSets;

            // The delegates build their text only when debug output is written, so the loops over
            // the configured rules cost nothing otherwise.
            IHEWriter.WriteDebug( () =>
            {
                var debugging = new StringBuilder();
                debugging.AppendLine(FormattableString.Invariant($"Begin processing {allRuleSets.Count()} rule sets"));
                foreach (var configedRuleSet in allRuleSets)
                {
                    debugging.AppendLine(FormattableString.Invariant($"Found Rule set: {configedRuleSet.ToRuleSetString()}"));
                }
                return debugging.ToString();
            } );

            IHEWriter.WriteDebug( () =>
            {
                var debugging = new StringBuilder();
                debugging.AppendLine(FormattableString.Invariant($"Begin processing {allStandaloneRules.Count()} standalone rules"));
                foreach (var configedRule in allStandaloneRules)
                {
                    debugging.AppendLine(FormattableString.Invariant($"Found {configedRule.ToRuleString()}"));
                }
                return debugging.ToString();
            } );

            _validation = new RuleValueValidation(root, failedValidation);
        }

        #region IValidationProvider

        /// <summary>
        /// This adds a default rule that has been supplied from an event. This Default Rule used
        /// for determining the type of rule set that was found in the document. Because of this
        /// we need to track the instance of the default rules found so if we attempt to add them
        /// a second time, we can error.
        /// </summary>
        /// <param name="rule">The default rule that was supplied. This must be a; (a) standalone rule or (b) default rule of
        /// a rule set.</param>
        public void AddDefaultRule( IRule rule )
        {
            _allFoundDefaultRules.Add( rule );
        }

        /// <summary>
        /// Adds the standalone rule values found in an event.
        /// </summary>
        /// <param name="ruleValues">The rule values. This cannot be null.</param>
        public void AddRuleValues( IEnumerable<IRuleValue> ruleValues )
        {
            // Values from every event accumulate here until ValidateAll runs, so repeated events
            // add to the counts checked against cardinality.
            _allStandaloneRuleValues.AddRange( ruleValues );
            logRuleValues( ruleValues );
        }

        /// <summary>
        /// Adds the rule set rule values found in an event.
        /// </summary>
        /// <param name="ruleValues">The rule values. This cannot be null.</param>
        public void AddRuleSetRuleValues( IEnumerable<IRuleValue> ruleValues )
        {
            // Each event's rule set values are stored as their own batch so that ValidateAll
            // validates every batch separately.
            _allRuleSetRuleValues.Add( ruleValues );
            logRuleValues( ruleValues );
        }

        /// <summary>
        /// Adds a rule that represents a default and all other rules within the rule set.
        /// </summary>
        /// <param name="defaultRuleID">The default Rule ID</param>
        /// <param name="rules">The rules in the set</param>
        public void AddDiscoveredSetRules( long defaultRuleID, IEnumerable<IRuleIdentity> rules )
        {
            _allDiscoveredRuleSets.Add( new DiscoveredRuleSet { DefaultRuleID = defaultRuleID, FoundRules = rules } );
        }
        #endregion //IValidationProvider

        /// <summary>
        /// Order matters: standalone rules, then default rules, then rule set children, and only
        /// then the values; the first error throws, so later steps run only when earlier ones pass.
        /// </summary>
        internal void ValidateAll()
        {
            // Rules not associated to Rule Sets
            var standaloneRules = _allStandaloneRuleValues.Select( r => r.Rule );
            // Standalone rules found in the message are taken from the collected values, so one
            // rule reported with several values counts as several instances.
            _validation.ValidateRuleInstance( standaloneRules, _allConfiguredStandaloneRules );

            // Default Rule of the Rule set
            var defaultRuleSetRules = _allConfiguredRuleSets.Select( set => set.DefaultRule );
            // Found default rules are checked against the default rule of each configured set,
            // which is how a default rule added twice is caught by a 0..1 or 1..1 cardinality.
            _validation.ValidateRuleInstance( _allFoundDefaultRules, defaultRuleSetRules );

            // Validate the Rule Sets
            _validation.ValidateRuleSetInstance( _allDiscoveredRuleSets, _allConfiguredRuleSets );

            // Validate the Rule Values
            _validation.ValidateValues( _allStandaloneRuleValues );
            // Each batch is validated separately, so the same rule in two different batches is not
            // counted together.
            foreach( var rules in _allRuleSetRuleValues )
            {
                _validation.ValidateValues( rules );
            }

            // Findings are cleared only after every check passes; when one throws, they are kept.
            // The rule set value batches in _allRuleSetRuleValues are not cleared.
            clearFindings();
        }

        private void clearFindings()
        {
            _allFoundDefaultRules.Clear();
            _allStandaloneRuleValues.Clear();
            _allDiscoveredRuleSets.Clear();
        }

        private void logRuleValues( IEnumerable<IRuleValue> ruleValues )
        {
            // The text is built lazily, and the sequence is enumerated again only when debug
            // output is written.
            IHEWriter.WriteDebug( () =>
            {
                var debugging = new StringBuilder();
                foreach (var ruleValue in ruleValues)
                {
                    debugging.AppendLine(FormattableString.Invariant($"Found {ruleValue.ToLongString()}"));
                }
                return debugging.ToString();
            } );
        }
    }
}
