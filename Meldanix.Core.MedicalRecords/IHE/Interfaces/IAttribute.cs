/*
 * Describes an attribute with a name, a value, a display name, a type and a context.
 * ParentAttributeID lets attributes refer to another attribute by numeric ID.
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

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    public interface IAttribute
    {
        long ID { get; }
        string AttributeName { get; }
        string AttributeValue { get; }
        string DisplayName { get; }
        long ParentAttributeID { get; }
        IHEAttributeType AttributeType { get; }
        AttributeContextType Context { get; }
        /// <summary>
        /// A CanStore flag of the same name also appears on IRuleValue.
        /// </summary>
        bool CanStore { get; }
    }
}
