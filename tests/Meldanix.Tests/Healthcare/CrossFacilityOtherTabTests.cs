using System;
using System.Reflection;
using Meldanix.Core;
using Meldanix.Core.MedicalRecords;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The cross-facility Other tab lists one patient's documents, so it needs a patient number to
    /// find them by, as every other tab does.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class CrossFacilityOtherTabTests
    {
        public CrossFacilityOtherTabTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void TheOtherTabWithoutAPatientNumberIsRefused()
        {
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);
            MethodInfo getOtherTabDocuments = typeof(CrossFacilityDocument).GetMethod("GetOtherTabDocuments", BindingFlags.Static | BindingFlags.NonPublic);

            var error = Assert.Throws<TargetInvocationException>(() => getOtherTabDocuments.Invoke(null,
                new object[] { session, "", null, DocumentType.GetDocumentTypes(CreatedDatabase.DataSourceName) }));
            Assert.IsType<ArgumentException>(error.InnerException);
        }
    }
}
