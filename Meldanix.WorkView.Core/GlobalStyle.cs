using System;

using FenteLor;
using Meldanix.WorkView.Attributes;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Container for Light, Medium, and Heavy styles.
    /// </summary>
    public class GlobalStyle : BasicDataObjectContainer<rmglobalstyles>, IGlobalStyle
    {
        /// <summary>
        /// This is a plain wrapper over the row, with no data source name or providers.
        /// </summary>
        internal GlobalStyle(rmglobalstyles dataObject) : base(dataObject) {}

        /// <summary>
        /// The global style ID, which directly corresponds to the database (row) identifier.
        /// </summary>
        [DatabaseColumn("globalstyleid")]
        public long ID
        {
            get
            {
                return DataObject.globalstyleid;
            }
        }

        /// <summary>
        /// The style value, such as "Bold=true".
        /// </summary>
        [DatabaseColumn("rmstylevalue")]
        public string Style
        {
            get
            {
                return DataObject.rmstylevalue;
            }
        }

        /// <summary>
        /// The user interface element from where the global style values were created and
        /// from which the global style values can be retrieved (e.g. Light, Medium or Heavy)
        /// </summary>
        public GlobalStyleType StyleType
        {
            get
            {
                // The raw column is cast without a range check, so a value with no matching
                // GlobalStyleType member still passes through as an undefined enum value.
                return (GlobalStyleType)DataObject.rmstyletype;
            }
        }

        /// <summary>
        /// Flags bit field
        /// </summary>
        [DatabaseColumn("flags")]
        public long Flags
        {
            get
            {
                return DataObject.flags;
            }
        }
    }
}
