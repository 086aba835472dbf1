/*
 * Seeds two associations from source 7300 in the shared created database: a transform to 7290 and
 * a replacement to 7280. The internal IHEAssociationDataAccess, built by reflection on the open
 * context, must return the replacement's target, 7280, from GetReplacedTargetID. The inserts and
 * the query share one context.
 */
using System;
using FenteLor;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The IHE association data access against the created database: the entry a document entry
    /// replaced, which the deprecation of a replaced chain walks.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class IHEAssociationDataAccessTests
    {
        [Fact]
        public void TheReplacedTargetIsTheTargetOfTheReplacementNotOfATransform()
        {
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // Both rows share source 7300 and differ only in target and type, so only the
                // association type can pick the right one.
                context.Insert(new iheassociation { iheregistryobjnum = 7301, iheassociationuuid = "urn:uuid:7301", ihesourcenum = 7300, ihetargetnum = 7290, iheassociationtype = (long)AssociationType.XFRM }, true);
                context.Insert(new iheassociation { iheregistryobjnum = 7302, iheassociationuuid = "urn:uuid:7302", ihesourcenum = 7300, ihetargetnum = 7280, iheassociationtype = (long)AssociationType.RPLC }, true);

                object dataAccess = Activator.CreateInstance(typeof(IMetadataRelationship).Assembly
                    .GetType("Meldanix.Core.MedicalRecords.IHE.Data.IHEAssociationDataAccess", true), context);
                var replaced = (IMetadataRelationship)dataAccess.GetType().GetMethod("GetReplacedTargetID").Invoke(dataAccess, new object[] { 7300L });

                // The ?. turns a null result into a null TargetID, which fails the comparison with
                // 7280 instead of throwing.
                Assert.Equal(7280L, replaced?.TargetID);
            }
        }
    }
}
