using System.Text;
using System.Xml;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Keeps the session collection in named shared memory, so that the client processes of one
    /// logon see the same sessions. Callers serialize their changes with ClientDomain's lock.
    /// </summary>
    internal static class SessionHandler
    {
        private static readonly NamedSharedMemory _memory =
            new NamedSharedMemory("Local\\Meldanix.Services.Client.ServiceSessions");

        /// <summary>Reads the stored sessions; an empty collection when none are stored.</summary>
        public static ServiceSessionCollection GetSessionCollection()
        {
            ServiceSessionCollection result = new ServiceSessionCollection();
            string xml = _memory.GetString();
            if (!string.IsNullOrEmpty(xml))
            {
                XmlDocument doc = new XmlDocument();
                SecureXmlDocument.SecureLoadXml(doc, xml);
                foreach (XmlElement element in doc.SelectNodes("/Sessions/Session"))
                {
                    result.Add(ServiceSession.FromXml(element));
                }
            }
            return result;
        }

        /// <summary>Replaces the stored sessions.</summary>
        public static void SetSessionCollection(ServiceSessionCollection sessions)
        {
            StringBuilder sb = new StringBuilder(256);
            using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("Sessions");
                foreach (ServiceSession session in sessions)
                {
                    session.WriteXml(writer);
                }
                writer.WriteEndElement();
            }
            _memory.SetString(sb.ToString());
        }

        /// <summary>Drops every stored session.</summary>
        public static void ResetSessions()
        {
            _memory.SetString(string.Empty);
        }
    }
}
