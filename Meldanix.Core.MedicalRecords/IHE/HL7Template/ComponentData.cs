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
namespace Meldanix.Core.MedicalRecords.IHE.HL7Template
{
    /// <summary>
    /// Comopnent data models a single component in an HL7 message. 
    /// </summary>
    internal sealed class ComponentData : Interfaces.IComponentData
    {
        private string _value = string.Empty;

        /// <summary>
        /// Default C'tor
        /// </summary>
        public ComponentData()
        {
            // Positions start at 1, so a default component sits in the first field, component and
            // subcomponent.
            FieldId = 1;
            ComponentId = 1;
            SubcomponentId = 1;
        }

        /// <summary>
        /// Creates a component with the given value at the position of the field identifier
        /// </summary>
        /// <param name="value">The value of the component</param>
        /// <param name="fieldIdentifier">The field, component and subcomponent position</param>
        public ComponentData( string value, HL7Template.Interfaces.IFieldIdentifier fieldIdentifier )
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull( fieldIdentifier, "fieldIdentifier" );

            // This goes through the property, so a null value is stored as an empty string.
            Value = value;
            FieldId = fieldIdentifier.FieldId;
            ComponentId = fieldIdentifier.ComponentId;
            SubcomponentId = fieldIdentifier.SubcomponentId;
        }

        #region IComponentData

        /// <summary>
        /// The value of the component
        /// </summary>
        public string Value
        {
            get { return _value; }
            // Null is turned into an empty string, so Value never returns null and readers need no
            // null check.
            set { _value = value ?? string.Empty; }
        }

        #endregion //IComponentData

        #region IFieldIdentifier

        /// <summary>
        /// The FieldID of the component
        /// </summary>
        public long FieldId { get; set; }

        /// <summary>
        /// The Component ID of the component.
        /// </summary>
        public long ComponentId { get; set; }

        /// <summary>
        /// The Subcomponent ID of the component.
        /// </summary>
        public long SubcomponentId { get; set; }

        #endregion //IFieldIdentifier
    }
}
