using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Contains data for a number type item
    /// </summary>
    public class NumberTypeItem : DataObjectContainer<amnumbertypeitem>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NumberTypeItem"/> class.
        /// </summary>
        public NumberTypeItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NumberTypeItem"/> class.
        /// </summary>
        /// <param name="numberTypeItemObject"> the outline number type item data</param>
        public NumberTypeItem(amnumbertypeitem numberTypeItemObject)
        {
            // Wraps the given row as is, with no copy.
            this.dataObject = numberTypeItemObject;
        }

        /// <summary>
        /// Gets and sets the ID of the number type item
        /// </summary>
        public long ID
        {
            get { return dataObject.amnumtypeitemnum; }
            set { dataObject.amnumtypeitemnum = value; }
        }

        /// <summary>
        /// Gets and sets the ID of the number type ID
        /// </summary>
        public long NumberTypeID
        {
            // Links this item to its parent number type, so items of one type form one numbering
            // scheme.
            get { return dataObject.amnumbertypenum; }
            set { dataObject.amnumbertypenum = value; }
        }

        /// <summary>
        /// Gets and sets the level of the number type
        /// </summary>
        public long Level
        {
            // Which outline depth this item formats, one item per level of a number type.
            get { return dataObject.numberlevel; }
            set { dataObject.numberlevel = value; }
        }

        /// <summary>
        /// Gets and sets the format of the number type
        /// </summary>
        public long Format
        {
            get { return dataObject.numberformat; }
            set { dataObject.numberformat = value; }
        }

        /// <summary>
        /// Gets and sets the prefix of the number type
        /// </summary>
        public string Prefix
        {
            get { return dataObject.amprefix; }
            set { dataObject.amprefix = value; }
        }

        /// <summary>
        /// Gets and sets the suffix of the number type
        /// </summary>
        public string Suffix
        {
            // Stored in the amtrailing column although exposed as Suffix.
            get { return dataObject.amtrailing; }
            set { dataObject.amtrailing = value; }
        }

        /// <summary>
        /// Gets and sets the flags for the number type
        /// </summary>
        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary>
        /// Converts the NumberTypeItem to an Element with environment element data added
        /// </summary>
        /// <returns>Returns an element containing the environment data for the number type item</returns>
        public Element ToElement()
        {
            // Every column of the row is copied, including prefix and suffix, which may be null.
            var element = new Element("NumberTypeItem");
            element.Properties.Add(amnumbertypeitem.Columns.AMNUMTYPEITEMNUM, this.dataObject.amnumtypeitemnum);
            element.Properties.Add(amnumbertypeitem.Columns.AMNUMBERTYPENUM, this.dataObject.amnumbertypenum);
            element.Properties.Add(amnumbertypeitem.Columns.NUMBERLEVEL, this.dataObject.numberlevel);
            element.Properties.Add(amnumbertypeitem.Columns.NUMBERFORMAT, this.dataObject.numberformat);
            element.Properties.Add(amnumbertypeitem.Columns.AMPREFIX, this.dataObject.amprefix);
            element.Properties.Add(amnumbertypeitem.Columns.AMTRAILING, this.dataObject.amtrailing);
            element.Properties.Add(amnumbertypeitem.Columns.FLAGS, this.dataObject.flags);
            return element;
        }
    }
}
