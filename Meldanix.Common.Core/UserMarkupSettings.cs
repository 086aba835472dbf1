using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// One user's settings for one kind of image markup, held in a usermarkupsettings row.
    /// </summary>
    public class UserMarkupSettings : DataObjectContainer<usermarkupsettings>
    {
        public long UserID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        /// <summary>
        /// The kind of markup these settings are for; stored by its number.
        /// </summary>
        public ImageMarkupType MarkupType
        {
            get { return (ImageMarkupType)dataObject.markuptype; }
            set { dataObject.markuptype = (long)value; }
        }
    }
}
