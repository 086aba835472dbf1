using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Services.Data;
using System;
using System.Xml;

namespace Meldanix.ReportingDashboards.Shared.SqlQueryEngine
{
    /// <summary>
    /// A display column backed by an XmlElement. The index supports reordering of
    /// display columns in the user interface.
    /// </summary>
    internal class DisplayColumn : IDisplayColumn
    {
        /// <summary>
        /// For creating a new instance from scratch.
        /// </summary>
        internal static DisplayColumn Create(XmlDocument xmlDoc, string columnId, IRDColumnService rdColumnService, ReportDataTypeCode dataType, int index)
        {
            Guard.VerifyArgumentNotNull(rdColumnService);
            // The name is checked by the column service before any XML is built, so an invalid id
            // throws without creating an element. The new element is not attached to xmlDoc; the
            // caller has to append it.
            rdColumnService.GuardVerifyName(columnId);
            XmlElement element = xmlDoc.CreateElement("DisplayColumn");
            element.SetAttribute("columnID", columnId);

            // Setting DataType and Index through the properties writes the type and index
            // attributes in their stored form.
            return new DisplayColumn(element)
            {
                DataType = dataType,
                Index = index
            };
        }

        /// <summary>
        /// For constructing a new instance that wraps an existing XmlElement.
        /// </summary>
        internal DisplayColumn(XmlElement xmlElem)
        {
            XmlElem = xmlElem ?? throw new ArgumentNullException("xmlElem");
        }

        /// <summary>
        /// The XmlElement representation of this object.
        /// </summary>
        public XmlElement XmlElem { get; private set; }

        /// <summary>
        /// Returns the columnId from the underlying XmlElement.
        /// </summary>
        public string ColumnID => XmlElem.GetAttribute("columnID");

        /// <summary>
        /// Returns the index from the underlying XmlElement.
        /// </summary>
        public int Index
        {
            get
            {
                if (int.TryParse(XmlElem.GetAttribute("index"), out int index))
                {
                    return index;
                }
                // -1 means the index attribute is missing or is not an integer.
                return -1;
            }
            set
            {
                XmlElem.SetAttribute("index", value.ToString());
            }
        }

        /// <summary>
        /// Returns the deprecated value from the underlying XmlElement or false if the
        /// attribute does not exist.
        /// </summary>
        public bool IsDeprecated
        {
            get
            {
                if (bool.TryParse(XmlElem.GetAttribute("deprecated"), out bool isDeprecated))
                {
                    return isDeprecated;
                }
                return false;
            }
            set
            {
                // Written as "True" or "False". bool.TryParse reads these without regard to case,
                // and any other text reads back as false.
                XmlElem.SetAttribute("deprecated", value.ToString());
            }
        }

        /// <summary>
        /// Returns the dataType from the underlying XmlElement.
        /// </summary>
        public ReportDataTypeCode DataType
        {
            get
            {
                // The type is stored as its integer value. Enum.TryParse accepts any integer
                // string, so IsDefined is what turns an undefined number into Unknown.
                if (Enum.TryParse(XmlElem.GetAttribute("type"), true, out ReportDataTypeCode typeCode)
                    && Enum.IsDefined(typeof(ReportDataTypeCode), typeCode))
                {
                    return typeCode;
                }
                return ReportDataTypeCode.Unknown;
            }
            set
            {
                XmlElem.SetAttribute("type", ((int)value).ToString());
            }
        }

        /// <summary>
        /// Overridden to return the columnID of the underlying XmlElement.
        /// </summary>
        public override string ToString()
        {
            return ColumnID;
        }
    }
}
