using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// A session on an application server shared by the client processes of one logon: its ID,
    /// where the server is, who logged on, and the processes that use it. A negative process ID
    /// marks a child process of a COM host.
    /// </summary>
    public class ServiceSession
    {
        private readonly List<int> _pidList = new List<int>();

        /// <summary>
        /// Keeps the service URL and data source of the location the session was opened on.
        /// </summary>
        public ServiceSession(string sessionId, ServiceLocation serviceLocation, string user, int processId,
            bool isComHost, bool passwordExpired)
            : this(sessionId, serviceLocation?.ServiceUrl, serviceLocation?.DataSource, user, isComHost, passwordExpired)
        {
            _pidList.Add(processId);
        }

        private ServiceSession(string sessionId, string serviceLocation, string dataSource, string user, bool isComHost,
            bool passwordExpired)
        {
            SessionID = sessionId;
            ServiceLocation = serviceLocation;
            DataSource = dataSource;
            User = user;
            IsCOMHost = isComHost;
            PasswordExpired = passwordExpired;
        }

        public string SessionID { get; }

        /// <summary>Gets the full URL of the server the session is on.</summary>
        public string ServiceLocation { get; }

        public string DataSource { get; }

        public string User { get; }

        public bool IsCOMHost { get; }

        public bool PasswordExpired { get; set; }

        public List<int> PidList
        {
            get { return _pidList; }
        }

        /// <summary>Writes the session as one Session element.</summary>
        public void SerializeToXml(StringBuilder sb)
        {
            XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment };
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                WriteXml(writer);
            }
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Session");
            writer.WriteAttributeString("SessionID", SessionID);
            writer.WriteAttributeString("ServiceLocation", ServiceLocation);
            writer.WriteAttributeString("DataSource", DataSource);
            writer.WriteAttributeString("User", User);
            writer.WriteAttributeString("IsCOMHost", XmlConvert.ToString(IsCOMHost));
            writer.WriteAttributeString("PasswordExpired", XmlConvert.ToString(PasswordExpired));
            writer.WriteAttributeString("Pids", string.Join(",", _pidList.ConvertAll(p => p.ToString(CultureInfo.InvariantCulture))));
            writer.WriteEndElement();
        }

        /// <summary>Reads the first Session element of the document.</summary>
        public static ServiceSession GetFromXml(XmlDocument doc)
        {
            XmlElement element = doc.SelectSingleNode("//Session") as XmlElement;
            return element == null ? null : FromXml(element);
        }

        internal static ServiceSession FromXml(XmlElement element)
        {
            ServiceSession result = new ServiceSession(
                element.GetAttribute("SessionID"),
                element.GetAttribute("ServiceLocation"),
                element.GetAttribute("DataSource"),
                element.GetAttribute("User"),
                element.GetAttribute("IsCOMHost") == "true",
                element.GetAttribute("PasswordExpired") == "true");
            foreach (string pid in element.GetAttribute("Pids").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                result._pidList.Add(int.Parse(pid, CultureInfo.InvariantCulture));
            }
            return result;
        }
    }
}
