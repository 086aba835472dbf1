/*
 * Creates XML readers over source streams and writers over target streams, within this assembly.
 */
using System.IO;
using System.Xml;

namespace Meldanix.ServiceModel
{
    internal interface IXmlProvider
    {
        XmlReader CreateReader(Stream source);
        XmlWriter CreateWriter(Stream target);
    }
}
