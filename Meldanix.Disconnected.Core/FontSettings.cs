#region Using Directives

using Meldanix.Disconnected.Core.Data;

using System.ComponentModel;

#endregion
using System.Data.Linq.Mapping;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Represents a set of font preferences.
    /// </summary>
    [Table, DisplayName("Font Settings"), TypeConverter(typeof(FontSettingsConverter))]
    public sealed class FontSettings : GenericDisconnectedObject<FontSettings>, IWithLocalID, ICacheable
    {
        /// <summary>
        /// Maximum length of the FaceName property
        /// </summary>
        internal const int FACENAMEMAXLEN = 32;

        /// <summary>
        /// Gets or sets the local ID
        /// </summary>
        /// <value>The local ID value.</value>
        [Column(DbType = "bigint NOT NULL DEFAULT '0'", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never), Category("Font Setting Information")]
        public long LocalID
        {
            // LocalID is the only key column, and the table defaults it to 0 when no value is
            // supplied.
            get { return GetValue<long>("LocalID"); }
            set { SetValue<long>("LocalID", value); }
        }

        /// <summary>
        /// Gets or sets the typeface name.
        /// </summary>
        /// <value>The string representation of the typeface name.</value>
        [Column(DbType = "nvarchar(32) NOT NULL"), Category("Font Setting Information")]
        public string FaceName
        {
            // FACENAMEMAXLEN and the nvarchar(32) column size must change together, or a name the
            // setter accepts could still fail to fit the column.
            get { return GetValue<string>("FaceName"); }
            // The guard runs before SetValue, so a rejected name never replaces the stored one.
            set { Meldanix.Common.Guard.IsStringLengthUnderMaximum(value, FontSettings.FACENAMEMAXLEN); SetValue<string>("FaceName", value); }
        }

        /// <summary>
        /// Gets or sets whether or not the font should render as italics.
        /// </summary>
        /// <value>If set to <c>true</c> the font will render in italics.</value>
        [Column, Category("Font Setting Information")]
        public bool Italics
        {
            // These flags are mapped with [Column] alone, so LINQ to SQL infers their column types
            // from the property types.
            get { return GetValue<bool>("Italics"); }
            set { SetValue<bool>("Italics", value); }
        }

        /// <summary>
        /// Gets or sets whether or not the font is underlined.
        /// </summary>
        /// <value>If set to <c>true</c> the font will render underlined.</value>
        [Column, Category("Font Setting Information")]
        public bool Underline
        {
            get { return GetValue<bool>("Underline"); }
            set { SetValue<bool>("Underline", value); }
        }

        /// <summary>
        /// Gets or sets whether or not the font is struckout.
        /// </summary>
        /// <value>If set to <c>true</c> the font will render struckout.</value>
        [Column, Category("Font Setting Information")]
        public bool Strikeout
        {
            get { return GetValue<bool>("Strikeout"); }
            set { SetValue<bool>("Strikeout", value); }
        }

        /// <summary>
        /// Gets or sets the font weight.
        /// </summary>
        /// <value>The font weight.</value>
        [Column, Category("Font Setting Information")]
        public int Weight
        {
            // Weight and Height have no range check here; any value of their type is stored as
            // given.
            get { return GetValue<int>("Weight"); }
            set { SetValue<int>("Weight", value); }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        [Column, Category("Font Setting Information")]
        public long Height
        {
            get { return GetValue<long>("Height"); }
            set { SetValue<long>("Height", value); }
        }

        #region Attributes

        /// <summary>
        /// The timestamp column
        /// </summary>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always), Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp { get { return GetTimestamp(); } set { SetTimestamp(value); } }

        #endregion
    }
}
