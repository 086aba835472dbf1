namespace Meldanix.Common.Core.Email.Mapping
{
    /// <summary>
    /// Where a keyword mapping takes its value from: the attachment's metadata (MetadataType), a
    /// keyword of the source document (InheritedKeywordID) or a property bag entry
    /// (PropertyNameKey). The task configuration, the execution and the configuration report spell
    /// the three kinds differently; each spelling of one kind shares its number.
    /// </summary>
    public enum Source
    {
        Metadata = 0,
        SourceDocument = 1,
        PropertyBag = 2,
        DocTypeDefault = Metadata,
        DocTypeInherited = SourceDocument,
        Static = PropertyBag,
        Recipient = Metadata,
        Subject = SourceDocument,
        Custom = PropertyBag,
    }
}
