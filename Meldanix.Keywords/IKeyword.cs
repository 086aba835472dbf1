namespace Meldanix.Keywords
{
    using System;
    
    /// <summary>
    /// A specific keyword of a document. A keyword contains a keyword type and a value.
    /// </summary>
    public interface IKeyword : ICoreObject, ICloneable
    {
        /// <summary>
        /// Gets the object's <see cref="T:Meldanix.Keywords.IKeywordType"/>.
        /// </summary>
        IKeywordType KeywordType { get; }
        /// <summary>
        /// Gets the keyword's value as normalized string. Similar to TG_Get_Norm_KW_String<br></br><br></br>
        ///<para>Timestamp normalized values will be in the form of YYYYMMddHHmmss for default locale. For other locale,
        ///<br></br><br></br>
        ///Datetime keyword will be of (YYYYMMddHHmmss) without milliseconds.
        ///<br></br>
        ///Date keyword will be of (YYYYMMddHHmmss). Time part in it is of midnight time.(MidNight is time at the start of day)<br></br>
        ///Time keyword will be of (00010101HHmmss). Date part in it is of dummy date.<br></br>
        ///Milliseconds are included only if RoundToMinute is true in timestamp format.
        ///</para>
        /// </summary>
        string NormalizedValue { get; }
        /// <summary>
        /// Gets the CurrencyFormatID the keyword is mapping.
        /// </summary>
        long CurrencyFormatID { get; }
        /// <summary>
        /// Gets the keyword's data type.
        /// </summary>
        KeywordDataType DataType { get; }
        /// <summary>
        /// Gets or sets the <see cref="T:Meldanix.Keywords.ICurrencyFormat"/> for the keyword.
        /// </summary>
        ICurrencyFormat CurrencyFormat { get; set; }
        /// <summary>
        /// Gets the keyword's value as a string, including security masking and localized date and time.
        /// </summary>
        string LocalizedString { get; }
        /// <summary>
        /// Gets a value indicating if the keyword has no data.
        /// </summary>
        bool IsBlank { get; }
        /// <summary>
        /// Gets the keyword's actual value. This is recommended over the GetString methods.
        /// </summary>
        object RawValue { get; }
        /// <summary>
        /// Gets the keyword's value as a string, including security masking and without localized date and time.
        /// </summary>
        string LocalizedStringWithSecurityMasking { get; }
        /// <summary>
        /// Gets the keyword's value as a string, excluding security masking and without localized date and time.
        /// </summary>
        string LocalizedStringWithoutSecurityMasking { get; }
        /// <summary>
        /// Sets the keyword's value without any range or mask checking, etc.
        /// </summary>
        ///
        /// <param name="value">
        /// New keyword value in internal format.
        /// <br/>
        /// The value must be one of the following types, which depends on the
        /// <see cref="P:Meldanix.Keywords.Client.IKeyword.DataType"/>:
        /// Integer = System.Int64<br/>
        /// Float = System.Double<br/>
        /// Currency = System.Double<br/>
        /// String = System.String<br/>
        /// Date = System.DateTime<br/>
        /// Date Time = System.DateTime<br/>
        /// Time = System.DateTime<br/>
        /// Special = System.String
        /// </param>
        void SetValue<T>(T value);
        /// <summary>
        /// Gets the keyword's actual value.
        /// </summary>
        ///
        /// <exception cref="T:Meldanix.Core.Client.OnBaseException">
        /// ErrorName.IncorrectKeywordDataType<br/>
        /// The <typeparamref name="T"/> is not the correct data type for the keyword's
        /// <see cref="P:Meldanix.Keywords.Client.IKeyword.DataType"/>.
        /// </exception>
        ///
        /// <returns>
        /// Returns the keyword's actual value, which will be one of the following data types, which is dependent on the
        /// <see cref="P:Meldanix.Keywords.Client.IKeyword.DataType"/>:
        /// <br/>
        /// Integer = System.Int64<br/>
        /// Float = System.Double<br/>
        /// Currency = System.Double<br/>
        /// String = System.String<br/>
        /// Date = System.DateTime<br/>
        /// Date Time = System.DateTime<br/>
        /// Time = System.DateTime<br/>
        /// Special = System.String
        /// </returns>
        T GetValue<T>();
        /// <summary>
        /// Sets the keyword's value.
        /// See <see cref="M:Meldanix.Keywords.Client.IKeyword.TrySetLocalizedString(System.String)"/> for a version that does not throw.
        /// </summary>
        ///
        /// <param name="value">
        /// New keyword value in locale format.
        /// </param>
        ///
        /// <exception cref="T:Meldanix.Core.Client.OnBaseException">
        /// ErrorName.KeywordValueOutOfRange
        /// <br></br>
        ///Thrown when the keyword cannot be set.<br></br>
        ///When an invalid value was passed for the keyword newValue.LocalizedString.<br></br>
        ///When a keyword being set to a value that is outside of the keyword type range.<br></br>
        ///This will include the permitted range as <br></br>
        ///an ArgumentsCollection through the SystemMessageInfoExtended.ErrorArguments extended property.<br></br>
        /// </exception>
        ///
        /// <seealso cref="M:Meldanix.Keywords.Client.IKeyword.TrySetLocalizedString(System.String)"/>
        void SetLocalizedString(string value);
        /// <summary>
        /// Sets a keyword's value. Similar to TG_Set_Loc_KW_String.
        ///<br></br>
        ///Use <see cref="B:Meldanix.Keywords.IKeyword.LocalizedString"/> to set the keyword's value.
        /// </summary>
        ///
        /// <param name="value">
        /// New keyword value in locale format.
        /// </param>
        ///
        /// <returns>
        /// True if it succeeds, false if it fails.
        /// </returns>
        ///
        /// <seealso cref="M:Meldanix.Keywords.Client.IKeyword.SetLocalizedString(System.String)"/>
        bool TrySetLocalizedString(string value);
        /// <summary>
        /// Gets the keyword's value as normalized string. Similar to TG_Get_Norm_KW_String
        ///<br></br><br></br>
        ///Use <see cref="P:Meldanix.Keywords.IKeyword.NormalizedValue"/> for the same functionality.
        ///<para>Timestamp normalized values will be in the form of YYYYMMddHHmmss for default locale. For other locale,
        ///<br></br><br></br>
        ///Datetime keyword will be of (YYYYMMddHHmmss) without milliseconds.
        ///<br></br>
        ///Date keyword will be of (YYYYMMddHHmmss). Time part in it is of midnight time.(MidNight is time at the start of day)
        ///<br></br>
        ///Time keyword will be of (00010101HHmmss). Date part in it is of dummy date.
        ///<br></br>
        ///Milliseconds are included only if RoundToMinute is true in timestamp format.
        ///</para>
        /// </summary>
        ///
        /// <returns>
        /// Normalized value of the Keyword.
        /// </returns>
        ///
        /// <seealso cref="P:Meldanix.Keywords.IKeyword.NormalizedValue"/>
        string GetNormalizedString();
        /// <summary>
        /// Gets the keyword's value as a normalized string (not localized).
        /// <para>Timestamp normalized values will be in the form of YYYYMMddHHmmss for default locale. For other locale,
        ///<br></br><br></br>
        ///Datetime keyword will be of (YYYYMMddHHmmss) without milliseconds.
        ///<br></br>
        ///Date keyword will be of (YYYYMMddHHmmss). Time part in it is of midnight time.(MidNight is time at the start of day)
        ///<br></br>
        ///Time keyword will be of (00010101HHmmss). Date part in it is of dummy date.
        ///<br></br>
        ///Milliseconds are included only if RoundToMinute is true in timestamp format.
        ///</para>
        /// </summary>
        ///
        /// <param name="forceSecurityMask">
        /// Should the masking of security be applied to the string.
        /// </param>
        ///
        /// <returns>
        /// Normalized value of the Keyword.
        /// </returns>
        string GetNormalizedString(ForceSecurityMask forceSecurityMask);
        /// <summary>
        /// Sets the keyword's normalized value. Similar to TG_Set_Norm_KW_String
        ///<br></br>
        ///<br/>Use <see cref="P:Meldanix.Keywords.Client.IKeyword.NormalizedValue"/> to set the keyword's
        ///normalized value.
        /// </summary>
        ///
        /// <param name="value">
        /// New keyword value in normalized format.
        /// </param>
        ///
        /// <seealso cref="P:Meldanix.Keywords.Client.IKeyword.NormalizedValue"/>
        void SetNormalizedString(string value);
        /// <summary>
        /// Gets the keyword's value as a string with locale. Similar to TG_Get_Loc_KW_String.
        ///<br></br>
        ///<br/>Use <see cref="B:Meldanix.Keywords.Client.IKeyword.LocalizedString"/> to return the
        ///keyword's value as a string with locale.
        /// </summary>
        ///
        /// <returns>
        /// The keyword's locale value, as a string.
        /// </returns>
        ///
        /// <seealso cref="P:Meldanix.Keywords.Client.IKeyword.LocalizedString"/>
        string GetLocalizedString();
        /// <summary>
        /// Gets the keyword's value as a string with locale.
        /// </summary>
        ///
        /// <param name="forceSecurityMask">
        /// Sets masking to <see cref="F:Meldanix.Keywords.Client.ForceSecurityMask.ForceNoMask"/>,
        /// unless set to another valid value.
        /// </param>
        ///
        /// <returns>
        /// The keyword's locale value, as a string.
        /// </returns>
        string GetLocalizedString(ForceSecurityMask forceSecurityMask);
        /// <summary>
        /// Sets a keyword's value from a normalized string. Similar to TG_Set_Norm_KW_String
        ///<br></br>
        ///Use <see cref="P:Meldanix.Keywords.IKeyword.NormalizedValue"/> to set a keyword's normalized value.
        /// </summary>
        ///
        /// <returns>
        /// True if it succeeds, false if it fails.
        /// </returns>
        bool TrySetNormalizedString(string value);
        /// <summary>
        /// Sets the keyword to blank.
        /// Setting a keyword to blank is the same as removing the keyword completely from the document.
        /// </summary>
        ///
        /// <seealso cref="P:Meldanix.Keywords.IKeyword.IsBlank"/>
        void SetBlank();
        /// <summary>
        /// Copies one keyword's data to this keyword, disregarding masking security if applicable.
        /// </summary>
        ///
        /// <param name="keyword">
        /// The keyword to get the value and currency data from.
        /// </param>
        void CopyValueFrom(IKeyword keyword);
    }
}
