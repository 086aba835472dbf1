/*
 * Named layout setting backed by a cvswfnamedlayout row. Its layout XML and user group list are
 * loaded lazily through the layout data access object and cached on first use. Layout properties
 * read and write elements and attributes of that cached XML through GetXPath, and setters create
 * the Layout and Data elements when needed. Save inserts the row, while CreateLayoutBlobStream
 * serializes the cached XML to UTF-8 bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Unity;
using Meldanix.Workflow.Canvas;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Canvas
{
    internal class NamedLayoutSetting : CoreDataObjectContainerDataSourceBased<cvswfnamedlayout>, INamedLayoutSetting, ICoreObjectIndexedById
    {
        /// <summary>
        /// Source of both the layout XML and the user group ids for this layout.
        /// </summary>
        private readonly IUnityClientLayoutDataAccess _unityClientNamedLayoutDataAccess;

        /// <summary>
        /// Null until LayoutDataXml first loads it; after that, every layout property works on this
        /// same document.
        /// </summary>
        private System.Xml.XmlDocument _layoutDataXml;
        /// <summary>
        /// Null means not yet loaded; the setter never leaves it null.
        /// </summary>
        private List<long> _userGroupIds;

        public NamedLayoutSetting(
            string dataSourceName,
            cvswfnamedlayout dataObject,
            IUnityClientLayoutDataAccess unityClientNamedLayoutDataAccess) : base(dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            Guard.VerifyArgumentNotNull(unityClientNamedLayoutDataAccess, nameof(unityClientNamedLayoutDataAccess));

            DataSourceName = dataSourceName;
            _unityClientNamedLayoutDataAccess = unityClientNamedLayoutDataAccess;
        }

        #region INamedLayoutSetting
        /// <summary>
        /// The setter is internal, so only this assembly can assign the id that UserGroups uses
        /// when loading groups.
        /// </summary>
        public long ID
        {
            get { return dataObject.cvswflayoutnum; }
            internal set { dataObject.cvswflayoutnum = value; }
        }

        public string Name
        {
            get { return dataObject.layoutname; }
            set { dataObject.layoutname = value; }
        }

        /// <summary>
        /// The layout XML is loaded from this blob number only once; changing BlobNum afterwards
        /// does not reload the cached document.
        /// </summary>
        public long BlobNum
        {
            get { return dataObject.obblobnum; }
            set { dataObject.obblobnum = value; }
        }

        public IEnumerable<long> UserGroups
        {
            get
            {
                // Loaded once per object from the data source by ID; later changes in storage are
                // not seen.
                if (_userGroupIds == null)
                {
                    _userGroupIds = new List<long>(
                        _unityClientNamedLayoutDataAccess.GetUserGroupsForNamedLayout(DataSourceName, ID));
                }
                return _userGroupIds;
            }
            set
            {
                // Null becomes an empty list; other input is copied with ToList, so later changes
                // to the caller's collection do not leak in. Save inserts only the row, not this
                // list.
                _userGroupIds = value == null
                    ? new List<long>()
                    : value.ToList();
            }
        }

        public string LayoutData
        {
            get
            {
                // Null when no Data element exists under Layout; the getter never creates one.
                var node = this.LayoutDataXml.GetXPath("//Layout/Data", false);
                return node != null ? node.InnerText : null;
            }
            set
            {
                var node = this.LayoutDataXml.GetXPath("//Layout/Data", true);
                // RemoveAll clears the Data element's children and attributes, so the new CDATA
                // section becomes its only content.
                node.RemoveAll();
                node.AppendChild(this.LayoutDataXml.CreateCDataSection(value));
            }
        }

        public bool HasFloatingWindows
        {
            get
            {
                var element = this.LayoutDataXml.GetXPath("//Layout", false) as System.Xml.XmlElement;
                // A missing attribute reads as an empty string, which Convert.ToBoolean cannot
                // parse, so a Layout element without this attribute reads as false.
                return element != null &&
                    element.HasAttribute("hasFloatingWindows") &&
                    System.Convert.ToBoolean(element.GetAttribute("hasFloatingWindows"));
            }
            set
            {
                // Convert.ToString of a bool stores True or False, which the getter's
                // Convert.ToBoolean reads back; any other stored text makes the getter throw
                // FormatException.
                var element = this.LayoutDataXml.GetXPath("//Layout", true) as System.Xml.XmlElement;
                // ReSharper disable once PossibleNullReferenceException
                element.SetAttribute("hasFloatingWindows", System.Convert.ToString(value));
            }
        }

        public bool IsRelatedViewerVisible
        {
            get
            {
                var element = this.LayoutDataXml.GetXPath("//Layout", false) as System.Xml.XmlElement;
                // As with HasFloatingWindows, a missing Layout element or attribute reads as
                // false.
                return element != null &&
                    element.HasAttribute("isRelatedViewerVisible") &&
                    System.Convert.ToBoolean(element.GetAttribute("isRelatedViewerVisible"));
            }
            set
            {
                var element = this.LayoutDataXml.GetXPath("//Layout", true) as System.Xml.XmlElement;
                // ReSharper disable once PossibleNullReferenceException
                element.SetAttribute("isRelatedViewerVisible", System.Convert.ToString(value));
            }
        }

        public bool IsPrimaryViewerVisible
        {
            get
            {
                var element = this.LayoutDataXml.GetXPath("//Layout", false) as System.Xml.XmlElement;
                // Unlike the other two flags, this defaults to true: a missing Layout element or
                // attribute means the primary viewer is visible.
                return element == null ||
                    !element.HasAttribute("isPrimaryViewerVisible") ||
                    System.Convert.ToBoolean(element.GetAttribute("isPrimaryViewerVisible"));
            }
            set
            {
                var element = this.LayoutDataXml.GetXPath("//Layout", true) as System.Xml.XmlElement;
                // ReSharper disable once PossibleNullReferenceException
                element.SetAttribute("isPrimaryViewerVisible", Convert.ToString(value));
            }
        }
        #endregion

        protected System.Xml.XmlDocument LayoutDataXml
        {
            get
            {
                if (_layoutDataXml == null)
                {
                    // Loads by the row's obblobnum on first access; whatever document the data
                    // access object returns is cached for the life of this object.
                    _layoutDataXml =  _unityClientNamedLayoutDataAccess.LoadLayoutXmlData(
                        DataSourceName, this.dataObject.obblobnum);
                }
                return _layoutDataXml;
            }
        }

        /// <summary>
        /// Loads the XML if needed and serializes the current in-memory document, unsaved property
        /// changes included; Encoding.UTF8.GetBytes adds no byte-order mark.
        /// </summary>
        public Stream CreateLayoutBlobStream()
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            return new MemoryStream(System.Text.Encoding.UTF8.GetBytes(this.LayoutDataXml.InnerXml));
        }

        /// <summary>
        /// Each call opens a new DatabaseContext and inserts the row; the layout XML itself is not
        /// written here.
        /// </summary>
        public void Save()
        {
            var db = new DatabaseContext(DataSourceName);
            db.Insert(this.dataObject, false);
        }
    }
}
