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
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Base;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    /// <summary>
    /// Simple validation for finding the values associated to a Rule/Rule Set based on the cardinality configured for the Rule. This does
    /// not validate the values at a deeper layer as to what they contain.
    /// Example:
    ///     Say I have a Rule Set configured to have CodedValues that have a cardinality of 1. This class will validate that there is at
    /// least one value and no more than one value. It will not validate that the value IS a valid coded value.
    /// </summary>
    public sealed class RuleValueValidation : CardinalityValidationBase<IRuleValueRelationship>
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="root">The data access root</param>
        /// <param name="failedHandler">Specify how to handle error situations</param>
        public RuleValueValidation(IDataAccessRoot root, IFailedValidation failedHandler)
            : base( root, failedHandler )
        { }

        /// <summary>
        /// Performs the validation based on the information supplied at construction.
        /// </summary>
        /// <param name="ruleValues">
        /// The rule values found in the document. These are organized by validation to account for
        /// multiple attribute types existing in the message
        /// </param>
        public void ValidateValues( IEnumerable<IRuleValue> ruleValues )
        {
            // Values are grouped by rule ID, so the same rule found several times in the message
            // yields one group holding all of its values, and each group is validated once against
            // its rule.
            var lookupValidation = ruleValues.ToLookup( rv => rv.Rule, rv => rv.Value, new RuleIDComparer() );
            foreach( var validation in lookupValidation )
            {
                // This calls the base overload that takes the values and the rule, which checks
                // the value count against the rule's cardinality.
                ValidateValues( validation, validation.Key );
            }
        }

        /// <summary>
        /// Performs multiplicity checks on the found rules based on the configured rules. This checks
        /// for prohbited rules, requires at least one rule and multiplicity checks.
        /// </summary>
        /// <param name="foundRules">The found rules</param>
        /// <param name="configuredRules">The configured rules</param>
        /// <exception cref="RepositoryException">Thrown if the validation fails</exception>
        public void ValidateRuleInstance( IEnumerable<IRuleIdentity> foundRules, IEnumerable<IRuleValueRelationship> configuredRules )
        {
            // Only configuredRules is guarded; foundRules is read inside the loop, so a null there
            // fails on the first configured rule, and an empty configured list validates nothing.
            Guard.VerifyArgumentNotNull( configuredRules, nameof( configuredRules ) );

            foreach( var ruleRelationship in configuredRules )
            {
                // Matching is by ID only, so duplicates of one rule all count toward its
                // multiplicity.
                var foundMatchedRules = foundRules.Where( r => r.ID == ruleRelationship.ID ).ToList();

                // prohibited can only be passed if nothing was found
                if( ruleRelationship.IsProhibited && foundMatchedRules.Any() )
                {
                    // HandleError always throws, so the first failing check ends validation and
                    // later rules are not checked.
                    HandleError( ValidationErrorType.ProhibitedInstance, ruleRelationship, IHEStatusType.RequiredComponentMissing );
                }

                // 1..n
                if( ruleRelationship.IsRequiredAtLeastOne && !foundMatchedRules.Any() )
                {
                    HandleError( ValidationErrorType.RequireAtLeastOneInstance, ruleRelationship, IHEStatusType.RequiredComponentMissing );
                }

                // 1..1
                var ruleCount = foundMatchedRules.Count();
                // For 1..1, both zero and more than one found instance raise the same
                // RequireOneInstance error.
                if( ruleRelationship.IsRequiredSingle )
                {
                    if( !foundMatchedRules.Any() || ruleCount > 1 )
                    {
                        HandleError( ValidationErrorType.RequireOneInstance, ruleRelationship, IHEStatusType.RequiredComponentMissing );
                    }
                }

                // 0..1
                if( ruleRelationship.IsOptionalSingular && ruleCount > 1 )
                {
                    HandleError( ValidationErrorType.TooManyInstances, ruleRelationship, IHEStatusType.RequiredComponentMissing );
                }
            }
        }

        /// <summary>
        /// Iterates over the found rule sets and attempts to validate that the rule values associated to the found rules are
        /// valid.
        /// </summary>
        /// <param name="foundRuleSets">The found rule sets</param>
        /// <param name="configuredRuleSets">The configured rule sets</param>
        public void ValidateRuleSetInstance( IEnumerable<IDiscoveredRuleSet> foundRuleSets, IEnumerable<ILocationRuleSet> configuredRuleSets )
        {
            foreach (var locationRuleSet in configuredRuleSets)
            {
                // A configured rule set is matched to discovered sets through its default rule ID;
                // each discovered instance is checked separately against the set's child rules, so
                // two instances of one set are each validated on their own.
                var discoveredRuleSet = foundRuleSets.Where(d => d.DefaultRuleID == locationRuleSet.DefaultRule.ID);
                foreach (var d in discoveredRuleSet)
                {
                    ValidateRuleInstance(d.FoundRules, locationRuleSet.ChildRules);
                }
            }
        }

        /// <summary>
        /// Overridden to handle errors based on the cardinality provided to the class.
        /// </summary>
        /// <param name="errorType">The type of error encountered</param>
        /// <param name="valueRelation">The association between attribute type and rule</param>
        /// <param name="status">The status property</param>
        /// <exception cref="RepositoryException">Because this is a structural error, an exception is always
        /// thrown.</exception>
        protected override void HandleError( ValidationErrorType errorType, IRuleValueRelationship valueRelation, IHEStatusType status )
        {
            // The message is built before the handler is notified, so the handler and the
            // exception carry the same text.
            var message = ValidationErrors.BuildError( DataAccessRoot, errorType, valueRelation );

            FailedHandler.OnError( message, status );

            // This throws even after the handler has run, so validation stops at the first
            // structural error.
            throw new RepositoryException( message, status );
        }

        /// <summary>
        /// This comparer is used for comparing the ID of a rule with another. This will NOT check the value. This is suited to
        /// handle cases where a rule instance is found in the message more than once.
        /// </summary>
		private class RuleIDComparer : IEqualityComparer<IRuleValueRelationship>
        {
            /// <summary>
            /// Checks that the two ruls have the same ID
            /// </summary>
            /// <param name="x">The first Rule</param>
            /// <param name="y">The second rule</param>
            /// <returns>True if the IDs are the same</returns>
            public bool Equals( IRuleValueRelationship x, IRuleValueRelationship y )
            {
                // Only the ID is compared, so two relationships with the same ID group together
                // even when their values differ.
                return x.ID == y.ID;
            }

            /// <summary>
            /// Calculates the hash code for the rule. This only relies on the Hash Code for the rule,
            /// it does not take into account a value.
            /// </summary>
            /// <param name="obj">The object to get the hash code for</param>
            /// <returns>The HashCode for the object</returns>
            public int GetHashCode( IRuleValueRelationship obj )
            {
                // Equality compares only IDs, and the hash comes from the ID as well, so
                // equal-ID objects always fall into the same lookup group.
                return obj.ID.GetHashCode();
            }
        }

        /// <summary>
        /// Helper object for building validation messages based on the validation type.
        /// </summary>
		private static class ValidationErrors
        {
            private static readonly IDictionary<ValidationErrorType, string> _errors;

            static ValidationErrors()
            {
                // The message table is built once per process and only read afterwards.
                _errors = createErrorDictionary();
            }

            /// <summary>
            /// Builds the error message for the given error type
            /// </summary>
            /// <param name="root">The data access root</param>
            /// <param name="errorType">The type of error encountered</param>
            /// <param name="valueRelationship">The association between attribute type and rule</param>
            /// <returns>The formatted error message</returns>
            public static string BuildError( IDataAccessRoot root, ValidationErrorType errorType, IRuleValueRelationship valueRelationship )
            {
                try
                {
                    var errorMessage = string.Empty;
                    // Error types without an entry fall back to a generic message that uses the
                    // same three placeholders.
                    if( !_errors.TryGetValue( errorType, out errorMessage ) )
                    {
                        errorMessage = "Rule [{0}] with Attribute [{1} ({2})] contains values that cannot be processed.";
                    }

                    // Looking up the attribute can fail; the catch below then returns a shorter
                    // message with only the rule and attribute IDs, so building the error never
                    // throws.
                    var att = IHEAttribute.FromID( root, valueRelationship.AttributeID );

                    // For example, rule 12 with attribute "Author (7)" gives "Rule [12] with
                    // Attribute [Author (7)] ...".
                    return string.Format( System.Globalization.CultureInfo.InvariantCulture, errorMessage, valueRelationship.ID, att.DisplayName, valueRelationship.AttributeID );
                }
                catch
                {
                    // if we failed on this, just use the min required version
                    return string.Format( System.Globalization.CultureInfo.InvariantCulture, "Rule [{0}] with Attribute [{1}] contains values that cannot be processed.",
                        valueRelationship.ID, valueRelationship.AttributeID );
                }
            }

            /// <summary>
            /// Creates a dictionary of all error messages to those types
            /// </summary>
            /// <returns>The error messages keyed by error type</returns>
            /// <remarks>format is rule {0} with attribute {1} ({2}).
            /// {0} - rule ID
            /// {1} - attribute name
            /// {2} - attribute ID</remarks>
            private static IDictionary<ValidationErrorType, string> createErrorDictionary()
            {
                // Every message uses {0} for the rule ID, {1} for the attribute name and {2} for
                // the attribute ID, matching the arguments in BuildError.
                var dict = new Dictionary<ValidationErrorType, string>
                {
                    { ValidationErrorType.ExpectsZeroOrOne, "Rule [{0}] with Attribute [{1} ({2})] expects zero or one value but many were found." },
                    { ValidationErrorType.NotEnoughValues, "Rule [{0}] with Attribute [{1} ({2})] expects at least one value." },
                    { ValidationErrorType.AllValuesEmpty, "Rule [{0}] with Attribute [{1} ({2})] expects at least one value to be populated but all are empty" },
                    { ValidationErrorType.SingleValueEmpty, "Rule [{0}] with Attribute [{1} ({2})] expects one value but it was empty." },
                    { ValidationErrorType.ValuesProhibited, "Rule [{0}] with Attribute [{1} ({2})] prohibits any values from being processed." },
                    { ValidationErrorType.RequireExactlyOne, "Rule [{0}] with Attribute [{1} ({2})] requires one value but many were found." },
                    { ValidationErrorType.ProhibitedInstance, "Rule [{0}] with Attribute [{1} ({2})] prohibits the processing of any instances." },
                    { ValidationErrorType.RequireOneInstance, "Rule [{0}] with Attribute [{1} ({2})] requires exactly one instance to be in the message" },
                    { ValidationErrorType.RequireAtLeastOneInstance, "Rule [{0}] with Attribute [{1} ({2})] requires at least one instance to be in the message" },
                    { ValidationErrorType.TooManyInstances, "Rule [{0}] with Attribute [{1} ({2})] found many values but expected none or only one." }
                };

                return dict;
            }
        }
    }
}
