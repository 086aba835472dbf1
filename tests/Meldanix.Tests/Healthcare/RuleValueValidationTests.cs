using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using Meldanix.Tests.Workflow;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The cardinality check of the values an IHE message gives for its rules: the values of one
    /// rule count together, however many times the message names that rule.
    /// </summary>
    public class RuleValueValidationTests
    {
        private static IRule ZeroOrOneRule(long id, int hash) => Fakes.Of<IRule>((name, args) =>
            name == "get_ID" ? id : name == "get_IsOptionalSingular" ? true : name == "GetHashCode" ? (object)hash : null);

        private static IRuleValue Value(IRule rule, string value) => Fakes.Of<IRuleValue>((name, args) =>
            name == "get_Rule" ? rule : name == "get_Value" ? (object)value : null);

        [Fact]
        public void TwoValuesOfAZeroOrOneRuleFoundTwiceInTheMessageAreTooMany()
        {
            var validation = new RuleValueValidation(Fakes.Of<IDataAccessRoot>(), Fakes.Of<IFailedValidation>());

            Assert.Throws<RepositoryException>(() => validation.ValidateValues(new[]
            {
                Value(ZeroOrOneRule(12, 1), "urn:oid:1.2.3"),
                Value(ZeroOrOneRule(12, 2), "urn:oid:4.5.6"),
            }));
        }
    }
}
