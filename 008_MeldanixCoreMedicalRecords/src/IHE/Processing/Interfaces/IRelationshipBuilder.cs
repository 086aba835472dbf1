using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    ///     Creates relationships from a given PendingItem (ASM from ITI-47)
    ///     Allows us to abstract the inner workings of relationship building.  A visitor is a super heavyweight setup
    ///     to perhaps pass a simple condition for selecting ParameterSets which should be collected
    /// </summary>
    public interface IRelationshipBuilder
    {

        /// <summary>
        ///     Builds the Relationship and returns the ObjectRelationship
        /// </summary>
        /// <returns></returns>
        IDocumentRelationship Build();

    }
}
