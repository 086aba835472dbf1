using System;
using System.Configuration;
using Meldanix.Core.Applications.PaperlessRegistrationForms;
using Meldanix.Common.Core.HealthcareFormManager;
using Meldanix.Data.Database;

namespace PaperlessForms
{
    /// <summary>
    /// Does the registration kiosk's part: stores a pending form set for a patient of a department,
    /// requested the given hours ago, says whether it has expired, and lists the department's
    /// incomplete sets:
    /// PaperlessForms "connection string" &lt;department id&gt; &lt;patient name&gt; &lt;medical record number&gt; &lt;hours ago&gt;
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 5)
            {
                Console.Error.WriteLine("usage: PaperlessForms \"connection string\" <department id> <patient name> <medical record number> <hours ago>");
                return 2;
            }
            const string dataSource = "OnBase";
            Meldanix.Data.Oracle.OracleDatabaseProviderFactory.Initialize();
            DatabasePropertiesCache.AddConnectionString(new ConnectionStringSettings(dataSource, args[0], "Oracle.ManagedDataAccess.Client"));
            var set = new PrfPendingSet
            {
                DepartmentID = long.Parse(args[1]),
                PatientName = args[2],
                MedicalRecordID = args[3],
                RequestDate = DateTime.Now.AddHours(-double.Parse(args[4])),
                DateOfBirth = DateTime.Today,
                Status = (long)PrfPendingSetStatus.Active,
            };
            long id = PrfPendingSet.Save(dataSource, set);
            PrfPendingSet stored = PrfPendingSet.GetPrfPendingSetByID(dataSource, id);
            Console.WriteLine("Pending set " + id + " for " + stored.PatientName + " (" + stored.MedicalRecordID + "), requested "
                + stored.RequestDate + ", expired: " + PrfPendingSet.IsExpired(stored, dataSource));
            foreach (PrfPendingSet incomplete in PrfQuery.GetIncompletePrfPendingSetsForDeptID(dataSource, set.DepartmentID))
            {
                Console.WriteLine("Incomplete in department " + incomplete.DepartmentID + ": set " + incomplete.ID + ", " + incomplete.PatientName
                    + ", status " + (PrfPendingSetStatus)incomplete.Status);
            }
            return 0;
        }
    }
}
