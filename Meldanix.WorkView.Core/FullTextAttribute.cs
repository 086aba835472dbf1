using System;

using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Providers;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Containment class for full text attributes.
    /// </summary>
    public class FullTextAttribute : BasicDataObjectContainer<rmfulltextattribute>, IFullTextAttribute
    {
        internal FullTextAttribute(string dataSourceName, rmfulltextattribute dataObject, IAttributeProvider attributeProvider, ILocalizedConfigItemProvider localizedConfigItemProvider)
            : base(dataObject)
        {
            // The constructor rejects a blank data source name and null providers up front, so the
            // lazy properties below can use them without null checks.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider));
            Guard.VerifyArgumentNotNull(localizedConfigItemProvider, nameof(localizedConfigItemProvider));
            DataSourceName = dataSourceName;
            _localizedConfigItemProvider = localizedConfigItemProvider;
            _attributeProvider = attributeProvider;
        }

        /// <summary>
        /// The data source name for the data source where this Full Text Attribute lives.
        /// </summary>
        public string DataSourceName { get; private set; }

        /// <summary>
        /// The full text attribute's unique identifier.
        /// </summary>
        [DatabaseColumn("fulltextattributeid")]
        public long ID
        {
            get
            {
                return DataObject.fulltextattributeid;
            }
        }

        /// <summary>
        /// The full text attribute's name.
        /// </summary>
        [DatabaseColumn("rmfieldname")]
        public string Name
        {
            get
            {
                return DataObject.rmfieldname;
            }
        }

        /// <summary>
        /// The class ID which this attribute is associated with.
        /// </summary>
        [DatabaseColumn("classid")]
        public long ClassID
        {
            get
            {
                return DataObject.classid;
            }
        }

        /// <summary>
        /// The catalog ID which this attribute is associated with.
        /// </summary>
        [DatabaseColumn("catalogid")]
        public long CatalogID
        {
            get
            {
                return DataObject.catalogid;
            }
        }

        /// <summary>
        /// The extended attribute ID which this attribute maps to.
        /// </summary>
        [DatabaseColumn("dataaddress")]
        public string DataAddress
        {
            get
            {
                return DataObject.dataaddress;
            }
        }

        /// <summary>
        /// The full text attribute table name.
        /// </summary>
        [DatabaseColumn("rmfieldname")]
        public string FieldName
        {
            get
            {
                return DataObject.rmfieldname;
            }
        }

        /// <summary>
        /// The flags bit field.
        /// </summary>
        [DatabaseColumn("flags")]
        public long Flags
        {
            get
            {
                return DataObject.flags;
            }
        }

        /// <summary>
        /// The sequence ID.
        /// </summary>
        [DatabaseColumn("sequenceid")]
        public long SequenceID
        {
            get
            {
                return DataObject.sequenceid;
            }
        }

        /// <summary>
        /// The full text attribute's localized name, or its name if no localized name is found.
        /// </summary>
        public string NameLocalized
        {
            get
            {
                // The lookup is made on every read with no caching, so a changed translation shows
                // up on the next call.
                var locItem = _localizedConfigItemProvider.GetLocalizedName(DataSourceName, ConfigurationItemType.FullTextAttribute, ID);
                // With no localized item, the raw field name is returned instead of null.
                if (locItem != null)
                    return locItem.TranslatedValue;
                else
                    return Name;
            }
        }

        /// <summary>
        /// Gets the IAttribute instance for this full-text attribute.
        /// </summary>
        /// <remarks>Note that this property is not thread safe.</remarks>
        public IAttribute Attribute
        {
            get
            {
                // The attribute is resolved once and cached, and there is no lock, so two threads
                // may both resolve it and the last write wins.
                if (_attribute == null)
                {
                    long attributeID = 0;
                    // DataAddress is either a bare ID or "table.attribute". Only the text after
                    // the last dot is used, so "12.156" resolves to attribute 156.
                    int pos = DataAddress.LastIndexOf('.');
                    if (pos == -1) //No table . seperator
                    {
                        // Convert.ToInt64 throws FormatException for non-numeric text, and it runs
                        // on every read until a lookup succeeds.
                        attributeID = Convert.ToInt64(DataAddress); //Assume the address is the ID.
                    }
                    else
                    {
                        attributeID = Convert.ToInt64(DataAddress.Substring(pos + 1)); //Second part of address is attribute ID.
                    }
                    _attribute = _attributeProvider.FromID(DataSourceName, attributeID);
                }
                return _attribute;
            }
        }

        /// <summary>
        /// Gets the Data Tools field name for this full-text attribute.
        /// </summary>
        /// <remarks>Note that this property is not thread safe.</remarks>
        public string DTFieldName
        {
            get
			{
                // Cached after the first read, since DataAddress comes from the same data object
                // each time.
                if (_dtFieldName == null)
                {
                    // The name is "f" followed by the address with dots replaced by underscores,
                    // so "12.156" becomes "f12_156".
                    _dtFieldName = "f" + DataAddress.Replace('.', '_');
                }
                return _dtFieldName;
            }
        }

        IAttribute _attribute;
        string _dtFieldName;
        readonly ILocalizedConfigItemProvider _localizedConfigItemProvider;
        readonly IAttributeProvider _attributeProvider;
    }
}
