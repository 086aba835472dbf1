namespace Meldanix.Disconnected.Core
{
    using System;
	using System.ComponentModel;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq;
	using Meldanix.Common;
	using Meldanix.Disconnected.Core.Data;
	
	/// <summary>
	///   Currency Format.
	/// </summary>
	[Table]
	[DisplayName("Currency Format")]
	[TypeConverter(typeof(CurrencyFormatConverter))]
	public sealed class CurrencyFormat : GenericDisconnectedObject<CurrencyFormat>, IWithLocalID, ICacheable, IDataObject
	{
	    #region Fields

        /// <summary>
        /// The maximum length of the currency name.
        /// </summary>
        internal const int CURRENCYNAMEMAXLEN = 30;

        /// <summary>
        /// The maximum length of the decimal symbol.
        /// </summary>
        internal const int DECIMALSYMBOLMAXLEN = 4;

        /// <summary>
        /// The maximum length of the grouping symbol.
        /// </summary>
        internal const int GROUPINGSYMBOLMAXLEN = 4;

        /// <summary>
        /// The maximum length of the currency symbol.
        /// </summary>
        internal const int CURRENCYSYMBOLMAXLEN = 6;

        /// <summary>
        /// The maximum length of the iso currency name.
        /// </summary>
        internal const int ISOCURRENCYNAMEMAXLEN = 7;
        #endregion

	    #region Persistent Properties
	    /// <inheritdoc/>
	    [Column(DbType = "bigint NOT NULL DEFAULT '0'",
		    IsPrimaryKey = true,
		    UpdateCheck = UpdateCheck.Never)]
	    [Category("CurrencyFormat Information")]
	    public long LocalID
	    {
		    // Primary key. The database default is 0, and UpdateCheck.Never keeps it out of update
		    // checks.
		    get { return GetValue<long>("LocalID"); }
		    set { SetValue("LocalID", value); }
	    }

	    /// <inheritdoc/>
	    [Browsable(false)]
	    public long ID
		{
			// ID and CurrencyFormatId both alias LocalID, the primary key.
			get { return this.LocalID; }
		}
        
        /// <summary>
        /// Gets or sets the currency name.
        /// </summary>
        [Column(DbType = "nvarchar(30) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("CurrencyFormat Information")]
        public string CurrencyName
        {
            get { return GetValue<string>("CurrencyName"); }
            set
            {
                // Longer names are cut rather than rejected, so a 35-character name keeps its
                // first 30. A null value throws here, before the guard runs.
                value = value.Substring(0,
                    Math.Min(CURRENCYNAMEMAXLEN, value.Length));
                Guard.IsStringLengthUnderMaximum(value, CURRENCYNAMEMAXLEN);
                SetValue("CurrencyName", value);
            }
        }

        /// <summary>
        /// Gets or sets the decimal symbol.
        /// </summary>
        [Column(DbType = "nvarchar(4) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("CurrencyFormat Information")]
        public string DecimalSymbol
        {
            // Reads as String.Empty when unset; CurrencyName's getter has no such fallback.
            get { return GetValue("DecimalSymbol", String.Empty); }
            set
            {
                // Unlike CurrencyName, this setter and the other string setters reject over-length
                // input instead of truncating. For example, a 5-character decimal symbol fails the
                // 4-character limit.
                Guard.IsStringLengthUnderMaximum(value, DECIMALSYMBOLMAXLEN);
                SetValue("DecimalSymbol", value);
            }
        }

        /// <summary>
        /// Gets or sets the grouping symbol.
        /// </summary>
        [Column(DbType = "nvarchar(4) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("CurrencyFormat Information")]
        public string GroupingSymbol
        {
            get { return GetValue("GroupingSymbol", String.Empty); }
            set
            {
                Guard.IsStringLengthUnderMaximum(value, GROUPINGSYMBOLMAXLEN);
                SetValue("GroupingSymbol", value);
            }
        }

        /// <summary>
        /// Gets or sets the currency symbol.
        /// </summary>
        [Column(DbType = "nvarchar(6) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("CurrencyFormat Information")]
        public string CurrencySymbol
        {
            get { return GetValue("CurrencySymbol", String.Empty); }
            set
            {
                Guard.IsStringLengthUnderMaximum(value, CURRENCYSYMBOLMAXLEN);
                SetValue("CurrencySymbol", value);
            }
        }

        /// <summary>
        /// Gets or sets the currency mask.
        /// </summary>
        [Column(DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("CurrencyFormat Information")]
        public CurrencyFlags CurrencyMask
        {
            // Stored as the flags' numeric value in a bigint column and cast back on read.
            get { return (CurrencyFlags)GetValue<long>("CurrencyMask"); }
            set
            {
                SetValue("CurrencyMask", (long)value);
            }
        }

        /// <summary>
        /// Gets or sets the grouping digits.
        /// </summary>
        [Column(DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("CurrencyFormat Information")]
        public long GroupingDigits
        {
            get { return GetValue<long>("GroupingDigits"); }
            set { SetValue("GroupingDigits", value); }
        }

        /// <summary>
        /// Gets or sets the decimal places.
        /// </summary>
        [Column(DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("CurrencyFormat Information")]
        public long DecimalPlaces
        {
            get { return GetValue<long>("DecimalPlaces"); }
            set { SetValue("DecimalPlaces", value); }
        }

        /// <summary>
        /// Gets or sets the ISO currency name.
        /// </summary>
        [Column(DbType = "nvarchar(7) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("CurrencyFormat Information")]
        public string IsoCurrencyName
        {
            get { return GetValue("IsoCurrencyName", String.Empty); }
            set
            {
                Guard.IsStringLengthUnderMaximum(value, ISOCURRENCYNAMEMAXLEN);
                SetValue("IsoCurrencyName", value);
            }
        }
		
		/// <inheritdoc/>
		[Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false,
			IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
		[Browsable(false)]
		protected override Binary Timestamp
		{
			get { return this.GetTimestamp(); }
			set { this.SetTimestamp(value); }
		}

		#endregion

        /// <summary>
        /// The currency format Id.
        /// </summary>
        public long CurrencyFormatId => this.ID;

        #region Public Methods

        /// <inheritdoc/>
        public void LoadDataObject(Meldanix.Data.DataObject dataObject)
		{
			// dataBean is null for any other type, and the check below throws before any field is
			// written.
			var dataBean = dataObject as FenteLor.currencyformat;

			if (!(dataObject is FenteLor.currencyformat))
			{
				throw new System.Exception();
			}

			// Fields are copied one-to-one into the bean's own names. CurrencyName arrives already
			// cut to 30 characters.
			dataBean.currencyformatnum = this.LocalID;
			dataBean.decsymbol = this.DecimalSymbol;
			dataBean.grpsymbol = this.GroupingSymbol;
			dataBean.currsymbol = this.CurrencySymbol;
			// CurrencyMask goes back to its numeric form, the same long that is stored in the
			// column.
			dataBean.currmask = (long)this.CurrencyMask;
			dataBean.grpdigits = this.GroupingDigits;	
			dataBean.decplaces = this.DecimalPlaces;
			dataBean.currencyname = this.CurrencyName;			
			dataBean.isocurrencyname = this.IsoCurrencyName;
			// inuse is written as 0 for every format, whatever this record holds.
			dataBean.inuse =  0;
		}
        #endregion
	}//class
}//namespace
