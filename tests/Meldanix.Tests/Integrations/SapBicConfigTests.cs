using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Meldanix.SAPIntegration.BIC;
using Xunit;

namespace Meldanix.Tests.Integrations
{
    /// <summary>
    /// The IDoc configuration file of the SAP business integration (part 132), as Config.Write
    /// writes it and Config.Read reads it back for the IDoc process. Config keeps its list in
    /// statics and finds the file through the appSettings key "configFile", so it runs in its own
    /// application domain with a configuration file of its own.
    /// </summary>
    public class SapBicConfigTests
    {
        [Fact]
        public void EveryFilterOfAnIDocIsReadBack()
        {
            string idocs = Path.Combine(Path.GetTempPath(), "bic-" + Guid.NewGuid().ToString("N") + ".xml");
            string config = idocs + ".config";
            File.WriteAllText(idocs,
                "<config><idocs><idoc><friendlyName>Orders</friendlyName><linkTable>TOA01</linkTable><idocString>ORDERS05</idocString>" +
                "<MessageType>ORDERS</MessageType><objectKeys><objectKey>E1EDK01/BELNR</objectKey></objectKeys><mappings /><linkTableOverrides />" +
                "<Filters><Filter nodeName=\"E1EDK01\"><Value>A</Value><Value>B</Value></Filter>" +
                "<Filter nodeName=\"E1EDKA1\"><XPath>PARVW='AG'</XPath></Filter></Filters></idoc></idocs></config>");
            XDocument xml = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            xml.Root.Add(XElement.Parse("<appSettings><add key=\"configFile\" value=\"" + idocs + "\" /></appSettings>"));
            xml.Save(config);
            AppDomain domain = AppDomain.CreateDomain("bicconfig", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                var read = (ConfigRead)domain.CreateInstanceAndUnwrap(typeof(ConfigRead).Assembly.FullName, typeof(ConfigRead).FullName);

                Assert.Equal(new[] { "E1EDK01: A,B", "E1EDKA1: PARVW='AG'" }, read.Filters());
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
                File.Delete(idocs);
            }
        }

        /// <summary>
        /// Runs inside the configuration's application domain.
        /// </summary>
        public class ConfigRead : MarshalByRefObject
        {
            public string[] Filters()
            {
                IDocInfo idoc = Config.GetIDocInformation().Cast<IDocInfo>().Single();
                return idoc.Filters.Values.Cast<IDocFilter>()
                    .Select(f => f.NodeName + ": " + (f.XPathQuery.Length > 0 ? f.XPathQuery : string.Join(",", f.FilterValues.Cast<string>())))
                    .OrderBy(f => f).ToArray();
            }
        }
    }
}
