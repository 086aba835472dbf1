using System.Collections.Generic;
using Meldanix.Data;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// Exposes the attributes of an entity whose stored record type is U.
    /// </summary>
    public interface IAttributeContainer<T,U> where U : DataObject, new()
    {
        IEnumerable<T> Attributes { get; }
    }
}
