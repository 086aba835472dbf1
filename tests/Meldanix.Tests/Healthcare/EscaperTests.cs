using System;
using System.Reflection;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The IHE HL7 template escaper: a value escaped for a message and read back from the
    /// repository is the value that was escaped.
    /// </summary>
    public class EscaperTests
    {
        private static readonly Type Escaper = typeof(Meldanix.Core.MedicalRecords.Deficiency).Assembly
            .GetType("Meldanix.Core.MedicalRecords.IHE.HL7Template.Escaper", true);

        private static string Call(string method, string value) =>
            (string)Escaper.GetMethod(method, BindingFlags.Public | BindingFlags.Static).Invoke(null, new object[] { value });

        [Fact]
        public void APathWithAFolderNamedFReadsBackAsItWasEscaped()
        {
            const string path = @"C:\F\notes.txt";
            string escaped = Call("SourceEscapeValue", path);

            Assert.Equal(@"C:\E\F\E\notes.txt", escaped);
            Assert.Equal(path, Call("RepositoryEscapeValue", escaped));
        }
    }
}
