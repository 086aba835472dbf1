using System;
using System.Linq;
using Meldanix.Core.MedicalRecords;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The chart pop address an outside system opens: each value reaches the page as it was given.
    /// </summary>
    public class ChartPopURLTests
    {
        [Fact]
        public void TheSignInValuesReachThePageWhole()
        {
            string url = ChartPopURL.CreateURL(new PopURLProperties
            {
                VirtualRoot = "/AppNet",
                ChartID = 12,
                UserName = "ann smith",
                Password = "a&b=c#d",
            });

            var values = url.Substring(url.IndexOf('?') + 1).Split('&').Select(pair => pair.Split('='))
                .ToDictionary(pair => pair[0], pair => Uri.UnescapeDataString(pair[1]));
            Assert.Equal("12", values["chartID"]);
            Assert.Equal("ann smith", values["userName"]);
            Assert.Equal("a&b=c#d", values["password"]);
        }
    }
}
