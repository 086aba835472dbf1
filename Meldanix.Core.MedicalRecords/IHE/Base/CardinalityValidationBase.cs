/*
 * Checks how many values a metadata field carries against the cardinality rule described by a T,
 * and reports each broken rule to the subclass through HandleError. ValidateValues works out three
 * facts about the input once: whether it is empty, whether it has two or more values, and whether
 * every value is blank. It then tests those facts against each rule flag of the relation. The
 * flags are checked independently, so one call can raise several errors. The input sequence is
 * returned unchanged, and the data access root and failure handler are held for subclasses, which
 * decide what an error does.
 */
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
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Base
{
    /// <inheritdoc />
    public abstract class CardinalityValidationBase<T> where T : ICardinality
    {
        /// <summary>
        /// Initializes a new instance of
        /// the <see cref="CardinalityValidationBase{T}" /> class.
        /// </summary>
        protected CardinalityValidationBase(
            IDataAccessRoot root,
            IFailedValidation failedHandler)
        {
            // Both dependencies are checked once at construction, so subclasses can use the two
            // properties without null checks.
            Guard.VerifyArgumentNotNull(root, nameof(root));
            Guard.VerifyArgumentNotNull(failedHandler, nameof(failedHandler));

            FailedHandler = failedHandler;
            DataAccessRoot = root;
        }

        /// <summary>
        /// Kinds of cardinality validation errors.
        /// </summary>
        protected enum ValidationErrorType : long
        {
            ExpectsZeroOrOne = 1L,
            NotEnoughValues = 2L,
            AllValuesEmpty = 3L,
            SingleValueEmpty = 4L,
            ValuesProhibited = 5L,
            RequireExactlyOne = 6L,
            ProhibitedInstance = 7L,
            RequireOneInstance = 8L,
            RequireAtLeastOneInstance = 9L,
            TooManyInstances = 10L,
        }

        /// <summary>
        /// Data interface to get data structures.
        /// </summary>
        protected IDataAccessRoot DataAccessRoot { get; }
        /// <summary>
        /// Handles validation failures.
        /// </summary>
        protected IFailedValidation FailedHandler { get; }

        /// <inheritdoc />
        public string ValidateValue(string value, T valueRelation)
        {
            // ValidateValue goes through the same path as ValidateValues and returns its first
            // element, or null when that sequence is empty.
            return ValidateValues(
                       value.AsEnumerable(),
                       valueRelation)
                   .FirstOrDefault();
        }

        /// <inheritdoc />
        public IEnumerable<string> ValidateValues(
            IEnumerable<string> values,
            T valueRelation)
        {
            var isEmpty = !values.Any();
            var hasMany = values.HasAtLeast(2);
            // An empty sequence counts as all blank, because zero blank values equals zero values.
            // Whitespace-only strings are blank too, so {"", " "} is all blank while {"a", ""} is
            // not.
            var allEmpty =
                values.Count(v => string.IsNullOrWhiteSpace(v)) == values.Count();
            // Only a value with visible content breaks a prohibition: {" "} passes, while {"x"}
            // raises ValuesProhibited.
            if (valueRelation.IsProhibited)
            {
                if (!isEmpty && !allEmpty)
                {
                    HandleError(
                        ValidationErrorType.ValuesProhibited,
                        valueRelation,
                        IHEStatusType.Metadata_Custom_Failure);
                }
            }

            // With no input allEmpty is true, so a required single value reports SingleValueEmpty.
            // With {"a", "b"} only RequireExactlyOne is raised.
            if (valueRelation.IsRequiredSingle)
            {
                if (hasMany)
                {
                    HandleError(
                        ValidationErrorType.RequireExactlyOne,
                        valueRelation,
                        IHEStatusType.Metadata_Custom_Failure);
                }

                if (allEmpty)
                {
                    HandleError(
                        ValidationErrorType.SingleValueEmpty,
                        valueRelation,
                        IHEStatusType.Metadata_Custom_Failure);
                }
            }

            // Zero values or one value, blank or not, satisfy this rule.
            if (valueRelation.IsOptionalSingular && hasMany)
            {
                HandleError(
                    ValidationErrorType.ExpectsZeroOrOne,
                    valueRelation,
                    IHEStatusType.Metadata_Custom_Failure);
            }

            // An empty input raises both NotEnoughValues and AllValuesEmpty, since allEmpty is
            // also true when there are no values.
            if (valueRelation.IsRequiredAtLeastOne)
            {
                if (isEmpty)
                {
                    HandleError(
                        ValidationErrorType.NotEnoughValues,
                        valueRelation,
                        IHEStatusType.Metadata_Custom_Failure);
                }

                if (allEmpty)
                {
                    HandleError(
                        ValidationErrorType.AllValuesEmpty,
                        valueRelation,
                        IHEStatusType.Metadata_Custom_Failure);
                }
            }

            // The values are returned as given; failures are reported only through HandleError and
            // never by filtering the result.
            return values;
        }

        /// <summary>
        /// Handles a cardinality validation error.
        /// </summary>
        protected abstract void HandleError(
            ValidationErrorType errorType,
            T valueRelation,
            IHEStatusType status);
    }
}
