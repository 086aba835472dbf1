/*
 * Builds the patient record cache by reflection, reaching its types by name in the core assembly,
 * and checks that looking up an internal number with no record behind it gives null. The lookup is
 * made twice, so a repeated lookup of the same number must also give null.
 */
using System;
using System.Reflection;
using Meldanix.Core.MedicalRecords;
using Meldanix.Tests.Workflow;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The patient record cache that bulk document attachment puts in front of the record
    /// provider, looked up by a record's internal number.
    /// </summary>
    public class PatientRecordsCacheTests
    {
        private const string Namespace = "Meldanix.Core.MedicalRecords.MedicalIdentifiers.Cache.";

        [Fact]
        public void AnInternalNumberThatNamesNoRecordGivesNoRecord()
        {
            Assembly core = typeof(IChartMetaData).Assembly;
            object provider = Fakes.Of(core.GetType(Namespace + "IPatientRecordProvider", true));
            IChartMetaData metaData = Fakes.Of<IChartMetaData>();
            // NonPublic is among the binding flags so that a non-public constructor is also found;
            // the three IChartMetaData arguments share one fake.
            object cache = Activator.CreateInstance(core.GetType(Namespace + "PatientRecordsCache", true),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { provider, 10, TimeSpan.FromMinutes(5), metaData, metaData, metaData }, null);
            MethodInfo byInternalNumber = cache.GetType().GetMethod("MPIFromInternalID");

            Assert.Null(byInternalNumber.Invoke(cache, new object[] { 41L }));
            Assert.Null(byInternalNumber.Invoke(cache, new object[] { 41L }));
        }
    }
}
