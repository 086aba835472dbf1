/*
 * Seeds confidentiality codes 3 and 4 for two patients in the shared created database. It then
 * reads them back in one call through the non-public static
 * GetNonVVIPConfidentialityCodesForPatient, which takes a data source name and a list of patient
 * numbers. The result is indexed by patient number, and each patient must get only its own code.
 */
using System.Collections.Generic;
using System.Reflection;
using FenteLor;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// Confidentiality codes of patients in the created database, read by patient.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class ConfidentialityCodeXPatientTests
    {
        public ConfidentialityCodeXPatientTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void TheNonVvipCodesOfSeveralPatientsComeBackByPatient()
        {
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                context.Insert(new mrconfcodexpatient { mpinum = 73501, confcodenum = 3 }, false);
                context.Insert(new mrconfcodexpatient { mpinum = 73502, confcodenum = 4 }, false);
            }
            // Passing the parameter types selects the method by its string and IEnumerable<long>
            // signature, not by name alone.
            MethodInfo get = typeof(ConfidentialityCodeXPatient).GetMethod("GetNonVVIPConfidentialityCodesForPatient",
                BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(string), typeof(IEnumerable<long>) }, null);

            var codes = (ConfidentialityCodeXPatientListByMPIID)get.Invoke(null, new object[] { CreatedDatabase.DataSourceName, new[] { 73501L, 73502L } });

            // Patient 73501 must get exactly code 3 and patient 73502 exactly code 4, so codes
            // leaking from one patient to the other fail.
            Assert.Equal(new[] { 3L }, codes[73501]);
            Assert.Equal(new[] { 4L }, codes[73502]);
        }
    }
}
