using System.Collections.Generic;
using Meldanix.Data;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// Exposes the codes of an entity whose stored record type is U.
    /// </summary>
    public interface ICodeContainer<T,U> where U : DataObject, new()
    {
        IEnumerable<T> Codes { get; }
    }
}
