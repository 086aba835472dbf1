/*
 * Holds one data source's connection settings and timer IDs in a shape for XML serialization: a
 * Registration root with DataSource, UserName, Password and Timer elements.
 */
using System;
using System.Collections;
using System.Xml.Serialization;


namespace Meldanix.Core.Timers
{
    [Serializable]
    [XmlRoot("Registration")]
    public class RegistrationInfo
    {
        [XmlArray("Timer")]
        public ArrayList	timerIds;

        [XmlElement("DataSource")]
        public string dataSourceName;

        [XmlElement("UserName")]
        public string userName;

        [XmlElement("Password")]
        public string password;

        /// <summary>
        /// XmlSerializer needs this constructor; it leaves timerIds null until deserialization
        /// fills the field.
        /// </summary>
        public RegistrationInfo()
        {

        }

        public RegistrationInfo(string dataSourceName, string userName, string password)
        {
            this.dataSourceName = dataSourceName;
            this.userName = userName;
            this.password = password;
            this.timerIds = new ArrayList();
        }

        public string DataSource
        {
            get { return dataSourceName; }
        }

        public string UserName
        {
            get { return userName; }
        }

        public string Password
        {
            get { return password; }
        }

        public int[] TimerIds
        {
            // ArrayList.ToArray(typeof(int)) throws InvalidCastException if any stored ID is not
            // an int.
            get { return (int[]) timerIds.ToArray( typeof(int) ); }
        }

        public void AddTimer(int timerId)
        {
            timerIds.Add(timerId);
        }
    }
}
