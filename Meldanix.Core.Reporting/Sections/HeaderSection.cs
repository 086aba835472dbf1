/*
 * A name/value list section that turns a fixed set of run properties into labelled list entries:
 * start date, build and database version, user, data source, elapsed time, status and file name.
 * The first GetXml or GetText call adds the entries and no later call adds them again. All
 * properties must therefore be set before the section is first rendered, since later changes do
 * not appear.
 */
using System;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.Core.Reporting.Sections
{
    /// <summary>
    /// Name/value list used for the normal section header
    /// </summary>
    public class HeaderSection : NameValueListSection
    {

        #region Constructors
        public HeaderSection()
        {
            Name = "Header";
        }
        #endregion

        #region Public Methods
        public System.DateTime DateStarted
        {
            get;
            set;
        }
        public string SoftwareVersion
        {
            get;
            set;
        }
        public string DatabaseVersion
        {
            get;
            set;
        }
        public string UserName
        {
            get;
            set;
        }
        public string DataSource
        {
            get;
            set;
        }
        public TimeSpan ElapsedTime
        {
            get;
            set;
        }

        public string ProcessingStatus
        {
            get;
            set;
        }
        public string FileName
        {
            get;
            set;
        }

        public override System.Xml.Linq.XElement GetXml()
        {
            AddSectionInformation();
            return base.GetXml();
        }

        public override string GetText()
        {
            AddSectionInformation();
            return base.GetText();
        }
        #endregion

        private bool _sectionInformationAdded;

        private void AddSectionInformation()
        {
            // The flag stops a second render from appending every label again, for example when
            // one section produces both XML and text.
            if (_sectionInformationAdded)
            {
                return;
            }
            _sectionInformationAdded = true;
            // Each label is added only when its value is set, and always in this order.
            // DateTime.MinValue counts as unset, and the date uses the current culture's default
            // format.
            if (DateStarted != DateTime.MinValue)
            {
                this.AddNewLabel("Date Started:", DateStarted.ToString());
            }
            if (!string.IsNullOrEmpty(SoftwareVersion))
            {
                this.AddNewLabel("Build:", SoftwareVersion);
            }
            if (!string.IsNullOrEmpty(DatabaseVersion))
            {
                this.AddNewLabel("Database Version:", DatabaseVersion);
            }
            if (!string.IsNullOrEmpty(UserName))
            {
                this.AddNewLabel("User Name:", UserName);
            }
            if (!string.IsNullOrEmpty(DataSource))
            {
                this.AddNewLabel("Data Source:", DataSource);
            }
            if (ElapsedTime != TimeSpan.MinValue)
            {
                // The c format gives [-][d.]hh:mm:ss[.fffffff], so 65 seconds prints as 00:01:05.
                this.AddNewLabel("Elapsed Time:", ElapsedTime.ToString("c"));
            }
            if (!string.IsNullOrEmpty(ProcessingStatus))
            {
                this.AddNewLabel("Processing Status:", ProcessingStatus);
            }
            if (!string.IsNullOrEmpty(FileName))
            {
                this.AddNewLabel("File Name:", FileName);
            }  
        }

        /// <summary>
        /// Copies both version strings, and a null argument throws. The values only appear if this
        /// runs before the first render.
        /// </summary>
        public void SetVersionInformation(VersionInformation version)
        {
            this.SoftwareVersion = version.SoftwareVersion;
            this.DatabaseVersion = version.DBVersion;
        }
    }
}
