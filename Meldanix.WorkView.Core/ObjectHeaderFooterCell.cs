/*
 * Exposes a row of rmobjheadfootcell, one grid cell of a header or footer, as typed properties.
 * Position, span, content and flags read and write the row directly. The localized content is
 * looked up on each read by the cell's ID, falling back to the raw content.
 */
using FenteLor;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Providers;

namespace Meldanix.WorkView.Core
{
    public class ObjectHeaderFooterCell : BasicDataObjectContainer<rmobjheadfootcell>, IObjectHeaderFooterCell
    {
        private readonly ILocalizedConfigItemProvider _localizedConfigItemProvider;

        public ObjectHeaderFooterCell(
            string dataSourceName,
            rmobjheadfootcell dObj,
            ILocalizedConfigItemProvider localizedConfigItemProvider)
            : base(dObj)
        {
            this.DataSourceName = dataSourceName;
            _localizedConfigItemProvider = localizedConfigItemProvider;
        }

        public string DataSourceName { get; private set; }

        public long ID
        {
            get { return this.DataObject.objheadfootcellid; }
            set { this.DataObject.objheadfootcellid = value; }
        }

        /// <summary>
        /// Holds the objheadfootid of the header or footer this cell belongs to, which links it to
        /// an ObjectHeaderFooter's ID.
        /// </summary>
        public long ObjectHeaderId
        {
            get { return this.DataObject.objheadfootid; }
            set { this.DataObject.objheadfootid = value; }
        }

        public long ColumnIndex
        {
            get { return this.DataObject.columnindex; }
            set { this.DataObject.columnindex = value; }
        }

        public long RowIndex
        {
            get { return this.DataObject.rowindex; }
            set { this.DataObject.rowindex = value; }
        }

        public long ColumnSpan
        {
            get { return this.DataObject.columnspan; }
            set { this.DataObject.columnspan = value; }
        }

        public long RowSpan
        {
            get { return this.DataObject.rowspan; }
            set { this.DataObject.rowspan = value; }
        }

        public string Content
        {
            get { return this.DataObject.content; }
            set { this.DataObject.content = value; }
        }

        public long Flags
        {
            get { return this.DataObject.flags; }
            set { this.DataObject.flags = value; }
        }

        /// <summary>
        /// A lookup runs on every read, keyed by data source, the header/footer content item type
        /// and this cell's ID. When it returns null, the unlocalized Content is returned instead.
        /// </summary>
        public string ContentLocalized
        {
            get
            {
                ILocalizedConfigItem translated = _localizedConfigItemProvider.GetLocalizedName(DataSourceName, ConfigurationItemType.HeaderFooterContent, this.ID);
                if (translated != null)
                {
                    return translated.TranslatedValue;
                }
                return this.Content;
            }
        }
    }
}
