/*
 * Wraps a data object of type T and exposes its cardinality rule as five flag properties. A
 * subclass supplies the rule through the abstract Cardinality property. Each flag is worked out on
 * every read by comparing Cardinality with one distinct enum value, so at most one flag is true at
 * a time. CardinalityValidationBase reads these flags to decide which checks to run on incoming
 * values.
 */
using System;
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
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Base
{
    /// <inheritdoc />
    public abstract class CardinalityDataObjectContainerBase<T> : ICardinality where T : Meldanix.Data.DataObject, new()
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CardinalityDataObjectContainerBase{T}"/> class.
        /// </summary>
        protected CardinalityDataObjectContainerBase(T dataObject)
        {
            // Stored without a null check. Subclasses reach it only through the protected
            // DataObject property.
            DataObject = dataObject;
        }

        /// <inheritdoc />
        public abstract CardinalityType Cardinality { get; }

        /// <summary>
        /// Data object that wraps the cardinality data object.
        /// </summary>
        protected T DataObject { get; }
        /// <inheritdoc />
        public bool IsProhibited
        {
            get
            {
                // None of the flags are cached. A subclass whose Cardinality changes sees every
                // flag follow that change on the next read.
                return Cardinality == CardinalityType.Prohibited;
            }
        }

        /// <inheritdoc />
        public bool IsOptionalSingular
        {
            get
            {
                return Cardinality == CardinalityType.OptionalSingular;
            }
        }

        /// <inheritdoc />
        public bool IsOptionalAny
        {
            get
            {
                return Cardinality == CardinalityType.OptionalAny;
            }
        }

        /// <inheritdoc />
        public bool IsRequiredSingle
        {
            get
            {
                return Cardinality == CardinalityType.RequiredSingle;
            }
        }

        /// <inheritdoc />
        public bool IsRequiredAtLeastOne
        {
            get
            {
                // A Cardinality outside these five values leaves every flag false. In that case
                // ValidateValues runs none of its checks and reports no error.
                return Cardinality == CardinalityType.RequiredAtLeastOne;
            }
        }
    }
}
