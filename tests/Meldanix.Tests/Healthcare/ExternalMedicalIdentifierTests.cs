/*
 * Builds the internal MasterPatientIndexExternalIdentifier by reflection from an
 * IExternalIDProvider whose properties answer by name. Its identifier type is an MRN
 * IChartMetaData that may or may not use an assigning authority. IsPopulated and IsValidID are
 * checked on two cases: a blank ID with no authority, and an ID whose type needs an authority that
 * is empty.
 */
using System;
using System.Reflection;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords;
using Meldanix.Tests.Workflow;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// A patient identifier as a document's keywords give it: populated when it holds any value,
    /// valid only with its ID and the assigning authority its type uses.
    /// </summary>
    public class ExternalMedicalIdentifierTests
    {
        private static readonly Assembly Core = typeof(IChartMetaData).Assembly;

        private const string Namespace = "Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier.";

        /// <summary>
        /// id and authority become PrimaryID and AssigningAuthority. usesAuthority becomes
        /// UsesAssigningAuthority on the identifier type. Any other member answers null.
        /// </summary>
        private static object Identifier(string id, string authority, bool usesAuthority)
        {
            IChartMetaData type = Fakes.Of<IChartMetaData>((name, args) =>
                name == "get_Type" ? ChartMetaDataType.MRN : name == "get_UsesAssigningAuthority" ? (object)usesAuthority : null);
            object provider = Fakes.Of(Core.GetType(Namespace + "IExternalIDProvider", true), (name, args) =>
                name == "get_PrimaryID" ? id : name == "get_AssigningAuthority" ? authority : name == "get_IdentifierType" ? (object)type : null);
            return Activator.CreateInstance(Core.GetType(Namespace + "MasterPatientIndexExternalIdentifier", true),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { provider }, null);
        }

        private static bool Call(object identifier, string method) => (bool)identifier.GetType().GetMethod(method).Invoke(identifier, null);

        [Fact]
        public void AnIdentifierIsPopulatedByAnyValueItHolds()
        {
            // A single space with a null authority counts as holding no value, so IsPopulated must
            // be false.
            Assert.False(Call(Identifier(" ", null, usesAuthority: false), "IsPopulated"));

            object idWithoutItsAuthority = Identifier("12345", "", usesAuthority: true);
            Assert.True(Call(idWithoutItsAuthority, "IsPopulated"));
            // ID 12345 makes the identifier populated. Its type uses an assigning authority and
            // the authority is empty, so the ID is not valid.
            Assert.False(Call(idWithoutItsAuthority, "IsValidID"));
        }
    }
}
