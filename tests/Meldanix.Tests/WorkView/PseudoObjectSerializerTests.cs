using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.WorkView.Models;
using Meldanix.Types;
using Meldanix.WorkView;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The pseudo object (a base object with the constraints given for its dotted addresses) as the
    /// web client's WorkView controller (106) writes it into a request and the Canvas WorkView filter
    /// service (127, its BaseObject and PseudoObject parameters) reads it back for the filter query.
    /// </summary>
    public class PseudoObjectSerializerTests
    {
        [Fact]
        public void APseudoObjectsConstraintsComeBackUnderTheirDottedAddresses()
        {
            var written = new PseudoObjectModel { ClassID = 12, ObjectID = 34 };
            written.DottedAddressToConstraints["101.5"] = new List<ConstraintModel>
            {
                new ConstraintModel { Value = "a", Operator = wvOperator.Equal, Connector = wvConnector.AndConnector, Grouping = wvGrouping.LeftOpen },
                new ConstraintModel { Value = "b*", Operator = wvOperator.Like, Connector = wvConnector.OrConnector, Grouping = wvGrouping.RightClosed },
            };
            written.DottedAddressToConstraints["7"] = new List<ConstraintModel> { new ConstraintModel { Value = "9", Operator = wvOperator.GreaterThan } };

            ElementList request = PseudoObjectModelSerializer.CreateElementList(new[] { written });
            PseudoObjectModel read = PseudoObjectModelSerializer.CreateFromElement((Element)request[0]);

            Assert.Equal(12, read.ClassID);
            Assert.Equal(34, read.ObjectID);
            Assert.Equal(new[] { "101.5", "7" }, read.DottedAddressToConstraints.Keys.ToArray());
            Assert.Equal(
                written.DottedAddressToConstraints.SelectMany(e => e.Value.Select(c => $"{e.Key} {c.Value} {c.Operator} {c.Connector} {c.Grouping}")),
                read.DottedAddressToConstraints.SelectMany(e => e.Value.Select(c => $"{c.DottedAddress} {c.Value} {c.Operator} {c.Connector} {c.Grouping}")));
        }
    }
}
