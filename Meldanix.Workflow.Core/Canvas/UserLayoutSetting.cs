/*
 * Per-user layout setting backed by a cvswfuserlayoutsettings row, with the same XML handling as
 * named layouts: the layout document is loaded lazily from the row's blob number, cached, and read
 * or edited through GetXPath. The layout kind is stored in the row's priority column and decides
 * the display name. Save inserts the row, and CreateLayoutBlobStream serializes the cached
 * document to UTF-8 bytes.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Unity;
using Meldanix.Workflow.Canvas;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Workflow.Core.Canvas
{
    internal class UserLayoutSetting : CoreDataObjectContainerDataSourceBased<cvswfuserlayoutsettings>, IUserLayoutSetting, ICoreObjectIndexedByName
    {
        private readonly IUnityClientLayoutDataAccess _unityClientNamedLayoutDataAccess;

        /// <summary>
        /// Null until LayoutDataXml first loads it; after that, every layout property of this
        /// object shares it.
        /// </summary>
        private XmlDocument _layoutDataXml;

        public UserLayoutSetting(
            string dataSourceName,
            cvswfuserlayoutsettings dbObject,
            IUnityClientLayoutDataAccess unityClientNamedLayoutDataAccess) : base(dbObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dbObject, nameof(dbObject));
            Guard.VerifyArgumentNotNull(unityClientNamedLayoutDataAccess, nameof(unityClientNamedLayoutDataAccess));

            DataSourceName = dataSourceName;
            _unityClientNamedLayoutDataAccess = unityClientNamedLayoutDataAccess;
        }

        #region IUserLayoutSetting
        /// <summary>
        /// Read-only; the user number comes from the row passed to the constructor.
        /// </summary>
        public long UserID => this.dataObject.usernum;

        public long BlobNum
        {
            get { return this.dataObject.obblobnum; }
            // Setting this after the XML has loaded does not reload the cached document.
            set { this.dataObject.obblobnum = value; }
        }

        public virtual LayoutType Type
        {
            // The LayoutType is kept in the priority column, and a stored number with no matching
            // member still casts without error.
            get { return (LayoutType)this.dataObject.priority; }
            set { this.dataObject.priority = (long)value; }
        }

        public string Name
        {
            get
            {
                // Only Default is localized; RecentWorkspace returns fixed English text and every
                // other type returns an empty string.
                switch (this.Type)
                {
                    case LayoutType.Default:
                        return Strings.GetString("STR_RC_DEFAULT");
                    case LayoutType.RecentWorkspace:
                        return "Most Recent";
                    default:
                        return string.Empty;
                }
            }
        }

        public DateTime LastUpdated
        {
            // Save does not update this, so the caller must set it before saving whenever it needs
            // to change.
            get { return this.dataObject.lastupdated; }
            set { this.dataObject.lastupdated = value; }
        }

        public string LayoutData
        {
            get
            {
                // Null when Layout has no Data element; reading never adds one.
                var node = this.LayoutDataXml.GetXPath("//Layout/Data", false);
                return node != null ? node.InnerText : null;
            }
            set
            {
                var node = this.LayoutDataXml.GetXPath("//Layout/Data", true);
                // Clearing first leaves the new CDATA section as the Data element's only child.
                node.RemoveAll();
                node.AppendChild(this.LayoutDataXml.CreateCDataSection(value));
            }
        }

        public bool HasFloatingWindows
        {
            get
            {
                var element = this.LayoutDataXml.GetXPath("//Layout", false) as XmlElement;
                // GetAttribute returns the empty string when the attribute is missing, which
                // Convert.ToBoolean cannot parse, so a missing attribute means false.
                return element != null && element.HasAttribute("hasFloatingWindows") &&
                    Convert.ToBoolean(element.GetAttribute("hasFloatingWindows"));
            }
            set
            {
                // Creates the Layout element if needed and stores True or False, the text
                // Convert.ToBoolean reads back.
                var element = this.LayoutDataXml.GetXPath("//Layout", true) as XmlElement;
                // ReSharper disable once PossibleNullReferenceException
                element.SetAttribute("hasFloatingWindows", Convert.ToString(value));
            }
        }

        public bool IsRelatedViewerVisible
        {
            get
            {
                var element = this.LayoutDataXml.GetXPath("//Layout", false) as XmlElement;
                // Same as HasFloatingWindows: a Layout element without this attribute means
                // false.
                return element != null && element.HasAttribute("isRelatedViewerVisible") &&
                    Convert.ToBoolean(element.GetAttribute("isRelatedViewerVisible"));
            }
            set
            {
                var element = this.LayoutDataXml.GetXPath("//Layout", true) as XmlElement;
                // ReSharper disable once PossibleNullReferenceException
                element.SetAttribute("isRelatedViewerVisible", Convert.ToString(value));
            }
        }

        public bool IsPrimaryViewerVisible
        {
            get
            {
                var element = this.LayoutDataXml.GetXPath("//Layout", false) as XmlElement;
                // Defaults to true when the Layout element or the attribute is missing, the
                // opposite of the other two flags.
                return element == null ||
                    !element.HasAttribute("isPrimaryViewerVisible") ||
                    Convert.ToBoolean(element.GetAttribute("isPrimaryViewerVisible"));
            }
            set
            {
                var element = this.LayoutDataXml.GetXPath("//Layout", true) as XmlElement;
                // ReSharper disable once PossibleNullReferenceException
                element.SetAttribute("isPrimaryViewerVisible", Convert.ToString(value));
            }
        }
        #endregion

        private XmlDocument LayoutDataXml
        {
            get
            {
                // Loaded once from dataObject.obblobnum and kept for the life of this object.
                if (_layoutDataXml == null)
                {
                    _layoutDataXml = _unityClientNamedLayoutDataAccess.LoadLayoutXmlData(
                        DataSourceName, dataObject.obblobnum);
                }
                return _layoutDataXml;
            }
        }

        /// <summary>
        /// Loads the XML if needed and encodes the in-memory document, unsaved edits included, as
        /// UTF-8 without a byte-order mark.
        /// </summary>
        public Stream CreateLayoutBlobStream()
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            return new MemoryStream(Encoding.UTF8.GetBytes(LayoutDataXml.InnerXml));
        }

        /// <summary>
        /// Opens a new DatabaseContext per call and inserts only the row; the layout XML is not
        /// written here.
        /// </summary>
        public void Save()
        {
            var db = new DatabaseContext(DataSourceName);
            db.Insert(this.dataObject, false);
        }
    }
}
