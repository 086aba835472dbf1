/*
 * Describes one keyword type: its identity and names, data type, length and case rules, masks and
 * currency format, security masking, encryption settings and the data source it belongs to.
 * Whether it is hidden, read-only, required for retrieval or required for archival depends on the
 * document type, so these are methods that take one. The default value needs both a session and a
 * document type, and CreateKeyword makes a new keyword of this type for a session. No other member
 * takes an argument.
 */
namespace Meldanix.Keywords
{
    public interface IKeywordType : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName, INameLocalized
    {
        long ID { get; }

        string Name { get; }

        string NameLocalized { get; }

        bool Masked { get; }

        KeywordDataType DataType { get; }

        bool CaseSensitive { get; }

        long DataLength { get; }

        ICurrencyFormat CurrencyFormat { get; }

        string Mask { get; }

        string MaskStatics { get; }

        IMaskedString MaskedString { get; }

        bool DropDownList { get; }

        long KeysetID { get; }

        string Static { get; }

        bool IsSecurityMasked { get; }

        char SecurityMaskCharacter { get; }

        /// <summary>
        /// IsAutoIncrement and DataSourceName are the only settable members of this type. Every
        /// other property is read-only.
        /// </summary>
        bool IsAutoIncrement { get; set; }

        bool StoreMask { get; }

        bool IsSynonym { get; }

        bool IsEncrypted { get; }

        KeywordEncryptionType KeywordEncryptionType { get; }

        string DataSourceName { get; set; }

        bool Invisible { get; }

        bool IsHidden(IDocumentType documentType);

        bool RequiredForRetrieval(IDocumentType documentType);

        bool RequiredForArchival(IDocumentType documentType);

        bool IsReadOnly(IDocumentType documentType);

        bool InformationOnly { get; }

        bool SupportsCaseSensitiveSearching { get; }

        bool IsAlphanumericKind { get; }

        long MaximumLength { get; }

        IKeyword CreateKeyword(ISession session);

        bool FullFieldRequired { get; }

        bool NotForRetrieval { get; }

        string DefaultValue(ISession session, IDocumentType documentType);

        bool UsesDataSet { get; }

        bool ExternalDataSet { get; }
    }
}
