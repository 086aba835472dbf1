using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Reporting.Sections;
using System.Xml.Linq;

namespace Meldanix.Core.Reporting
{
    /// <summary>
    /// Extends ReportBase to use sections to create more complex output. The report is broken up into sections
    /// for use by the calling application. Content is available in Text or XML format.
    /// </summary>
    public class SectionReport : ReportBase
    {
        #region Private Members
        /// <summary>
        /// Keyed by section name and kept in insertion order, so output order is the order sections
        /// were added unless moved. Keys compare with the dictionary's default comparer.
        /// </summary>
        private System.Collections.Specialized.OrderedDictionary _sections = new System.Collections.Specialized.OrderedDictionary();        
        #endregion

        #region Public Members
        /// <summary>
        /// A read-only collection of the sections in the report. When the report is output
        /// the sections are sorted in the same order as this collection.
        /// </summary>
        public System.Collections.Specialized.OrderedDictionary Sections
        {
            // Returns a read-only view, so callers cannot add or remove sections directly. Changes
            // go through CreateSection and the Move methods.
            get { return _sections.AsReadOnly(); }
        }

        /// <summary>
        /// Description stored as a keyword value on the report document.
        /// </summary>
        public string DescriptionValue
        {
            get { return _reportDescription; }
            set { _reportDescription = value; }
        }

        /// <summary>
        /// Chooses the system document type, and through it the file type, used when the report is
        /// stored.
        /// </summary>
        public SystemDocumentTypes ReportDocumentType { get; set; }
        #endregion

        #region Events

        /// <summary>
        /// Raised before any content is written, in both formats. Subscribers can still add or
        /// change sections at that point.
        /// </summary>
        protected event EventHandler PreviewStoreReport;
        #endregion

        #region Constructor
        /// <summary>
        /// The SectionReport constructor
        /// </summary>
        /// <param name="session">A ISession the caller should be connected to.</param>
        /// <param name="format">The ReportFormat that the caller wants the report to be created in.</param>
        public SectionReport(ISession session, ReportFormat format, bool inMemory = false)
            : base(session, format, inMemory)
        {
            // Default description. Set it to null or empty to store the document with no Name
            // keyword.
            this.DescriptionValue = "Verification Report";
            this.ReportDocumentType = SystemDocumentTypes.Report;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new section and add it to the collection of sections. The section is added and is available
        /// from the collection.
        /// </summary>
        /// <typeparam name="T">A section type that conforms to the IReportSection interface.</typeparam>
        /// <param name="name">The unique name to give the section.</param>
        /// <param name="label">The section label. This is generally displayed immediately before the content in the section.</param>
        /// <returns>An IReportSection with the given name copied into the Name property. If a section with Name already exists
        /// then a null is returned.</returns>
        public T CreateSection<T>(string name, string label) where T : class, IReportSection, new()
        {
            // Stays null when the name is already taken. Callers must check the result rather than
            // assume a new section.
            T section = null;
            if (!_sections.Contains(name))
            {
                section = new T();
                section.Name = name;
                section.Label = label;
                _sections.Add(name, section);
            }
            return section;
        }

        /// <summary>
        /// Tries to get an existing section with the matching name.
        /// </summary>
        /// <param name="name">The name of the section to search for. The search is not case
        /// sensitive.</param>
        /// <param name="section">If the search is successful a IReportSection to the section is
        /// returned.  Otherwise null is returned.</param>
        /// <returns>True if the search is successful and False otherwise.</returns>
        public bool TryGetSection<T>(string name, out T section) where T : class, IReportSection
        {
            var found = false;
            section = null;

            // A null or empty name never matches, so the dictionary is never queried with a null
            // key.
            if (StringUtils.IsNotNullOrEmpty(name) && _sections.Contains(name))
            {
                // The 'as' cast yields null when the stored section is of another type. In that
                // case the method returns false even though the name exists.
                section = _sections[name] as T;
                if (null != section)
                {
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Tries to get an existing section with the matching name.  This can be used if the type of section is not known.
        /// </summary>
        /// <param name="name">The name of the section to search for. The search is not case
        /// sensitive.</param>
        /// <param name="section">If the search is successful a IReportSection to the section is
        /// returned.  Otherwise null is returned.</param>
        /// <returns>True if the search is successful and False otherwise.</returns>
        public bool TryGetSection(string name, out IReportSection section)
        {
            return this.TryGetSection<IReportSection>(name, out section);
        }

        /// <summary>
        /// Moves the section to the first position in the Section collection.
        /// </summary>
        /// <param name="name">The name of the section to search for. The search is not case
        /// sensitive.</param>
        public void MoveSectionToBeginning(string name)
        {
            MoveSection(name, 0);
        }

        /// <summary>
        /// Moves the section to the last position in the Section collection.
        /// </summary>
        /// <param name="name">The name of the section to search for. The search is not case
        /// sensitive.</param>
        public void MoveSectionToEnd(string name)
        {
            MoveSection(name, _sections.Count - 1);
        }

        /// <summary>
        /// Moves the section to the position in the Section collection indicated by the index parameter.
        /// </summary>
        /// <param name="name">The name of the section to search for. The search is not case
        /// sensitive.</param>
        /// <param name="index">The zero-based index position to move the section to.</param>
        public void MoveSection(string name, int index)
        {
            IReportSection section;
            // Indexes outside 0..Count-1 and unknown names are ignored. The index counts positions
            // before removal; for example, with three sections, index 2 always puts the section
            // last.
            if ((index >= 0 && index < _sections.Count) && this.TryGetSection(name, out section))
            {
                // The section is removed before it is reinserted, so the index refers to its place
                // in the final order.
                _sections.Remove(name);
                _sections.Insert(index, name, section);
            }
        }

        /// <summary>
        /// Generates the report and stores it as a document per the property values set for the report
        /// </summary>
        /// <returns>The report as a document</returns>
        public Document StoreReport()
        {
            Document document;
            // Formats other than Text and Xml fall back to text output.
            switch (_format)
            {
                case ReportFormat.Text:
                    document = this.StoreReportAsText();
                    break;
                case ReportFormat.Xml:
                    document = this.StoreReportAsXml();
                    break;
                default:
                    document = this.StoreReportAsText();
                    break;
            }
            return document;
        }
    
        #endregion
        
        #region Private Methods
        private Document StoreReportAsText()
        {
            // The event fires before rendering, so changes made by handlers appear in the stored
            // document.
            firePreviewStoreReport();
            getContentAsText();
            return archiveReport();
        }

        private Document StoreReportAsXml()
        {
            this.firePreviewStoreReport();

            // All sections are wrapped in a single Report root element, so the output is one
            // well-formed XML document.
            XElement rootNode = new XElement("Report", getContentAsXml());
            var writer = System.Xml.XmlWriter.Create(this.ReportBuilder);

            rootNode.WriteTo(writer);
            // Flush pushes the buffered XML into ReportBuilder before archiving. Without it the
            // stored document could be empty or cut off.
            writer.Flush();

            return archiveReport();
        }

        private IEnumerable<XElement> getContentAsXml()
        {
            foreach (IReportSection section in this.Sections.Values)
            {
                yield return section.GetXml();
            }
        }

        private void getContentAsText()
        {
            foreach (IReportSection section in this.Sections.Values)
            {
                // Tables are written with Write because their text already ends in a blank line.
                // Every other section gets a trailing newline from WriteLine.
                TableSection tableSection = section as TableSection;
                if (tableSection != null)
                {
                    this.ReportBuilder.Write(tableSection.GetText());
                }
                else
                {
                    this.ReportBuilder.WriteLine(section.GetText());
                }
            }
        }

        private void firePreviewStoreReport()
        {
            if (this.PreviewStoreReport != null)
            {
                this.PreviewStoreReport(this, new EventArgs());
            }
        }
        #endregion

        protected override DocumentStorageProperties GetDocumentStorageProperties()
        {
            DocumentStorageProperties properties = new DocumentStorageProperties();
            // The document type is resolved per data source from ReportDocumentType. Its file type
            // is then copied into the system properties.
            properties.DocumentProperties.DocumentType = DocumentType.GetSystemDocumentType(Session.DataSourceName, this.ReportDocumentType);
            properties.SystemProperties.FileType = properties.DocumentProperties.DocumentType.FileType;

            // The Name keyword is only attached when a description is set.
            if (!string.IsNullOrEmpty(this._reportDescription))
            {
                KeywordList keywords = new KeywordList();
                Keyword keyword = KeywordType.GetSystemKeywordType(Session.DataSourceName, Meldanix.Keywords.SystemKeywordTypes.Name).CreateKeyword(Session);
                keyword.SetValue(this._reportDescription);
                keywords.Add(keyword);
                properties.KeywordProperties.Keywords = keywords;
            }

            return properties;
        }
    }
}
