using System;
using System.Reflection;
using Meldanix.Core;
using Meldanix.Core.UnityAPI;
using Xunit;

namespace Meldanix.Tests.Core
{
    /// <summary>
    /// The core reaches the medical records, WorkView, EIS and Unity script add-ons by assembly file
    /// and class name; built into the program, they are no files of their own, and the core finds
    /// them in its own assembly.
    /// </summary>
    public class AddOnLookupTests
    {
        private static object Static(Type type, string member)
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
            return type.GetProperty(member, flags).GetValue(null);
        }

        [Fact]
        public void TheAddOnsTheCoreNamesByFileAreFoundInTheProgram()
        {
            // Unity client, form and scan queue event scripts.
            Assert.NotNull(UnityClientEventHandler.Instance);

            // Chart, medical record and master patient index based keysets; WorkView filter and
            // EIS message item keysets.
            MethodInfo lookup = typeof(Session).Assembly.GetType("Meldanix.Core.Data.KeysetDataAccess", true)
                .GetMethod("getTypeByReflection", BindingFlags.Static | BindingFlags.NonPublic);
            foreach (var (assembly, type) in new[]
            {
                ("Meldanix.Core.MedicalRecords.dll", "Meldanix.Core.MedicalRecords.ChartMetaData"),
                ("Meldanix.Core.Workview.dll", "Meldanix.Core.Workview.LegacyWorkView"),
                ("Meldanix.Integrations.EISWorkflowMessaging.dll", "Meldanix.Integrations.EISWorkflowMessaging.EISMessageItemHandler"),
            })
            {
                Assert.Equal(type, ((Type)lookup.Invoke(null, new object[] { assembly, type })).FullName);
            }

            // Page metadata of a medical records rendition, and the deficiency of a cloned note.
            Assert.NotNull(Static(typeof(ImageDocumentEditor), "MethodForMedRecsMetaData"));
            Assert.NotNull(Static(typeof(Note), "MethodInforForCloneDeficiencyForNewNote"));
        }
    }
}
