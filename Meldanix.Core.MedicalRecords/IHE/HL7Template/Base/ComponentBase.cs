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
using System.Text;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Base
{
    /// <summary>
    /// Base class for components to share properties.
    /// </summary>
    public abstract class ComponentBase : IComponentData, IFieldIdentifier
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentBase"/> class. This constructor allows the new
        /// instance to not use the <see cref="IFieldIdentifier"/> per reference.
        /// </summary>
        /// <param name="component">The component used to populate the <see cref="IComponentData"/> object.</param>
        public ComponentBase(IComponentData component)
            : this(component.FieldId, component.ComponentId, component.SubcomponentId)
        {
            // The chained constructor has already read component's members, so a null component
            // fails there before this check runs.
            Guard.VerifyArgumentNotNull(component, nameof(component));
            // A null source value is stored as empty so Value is never null.
            Value = component.Value ?? string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentBase" /> class. This constructor copies the identifiers
        /// by value.
        /// </summary>
        /// <param name="fieldId">The <see cref="IFieldIdentifier.FieldId" /> value.</param>
        /// <param name="componentId">The <see cref="IFieldIdentifier.ComponentId" /> value.</param>
        /// <param name="subcomponentId">The <see cref="IFieldIdentifier.SubcomponentId" /> value.</param>
        public ComponentBase(long fieldId, long componentId, long subcomponentId)
        {
            // Identifiers are stored directly without range checks; Value starts empty so it is
            // never null.
            FieldId = fieldId;
            ComponentId = componentId;
            SubcomponentId = subcomponentId;
            Value = string.Empty;
        }

        /// <inheritdoc/>
        public long FieldId { get; }

        /// <inheritdoc/>
        public long ComponentId { get; }

        /// <inheritdoc/>
        public long SubcomponentId { get; }

        /// <inheritdoc/>
        public string Value { get; }

        /// <inheritdoc/>
        public abstract void Build(StringBuilder stringBuilder);
    }
}
