namespace Meldanix.Core.DocumentPackets
{
    /// <summary>
    /// The type of doc to include related documents for while creating a packet
    /// (document composition)
    /// </summary>
    public enum ItemSetType : long
    {
        /// <summary>
        /// Default value, not used
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates the content relation is to the primary document/object of the composition package
        /// </summary>
        PrimaryItem,

        /// <summary>
        /// Indicates the content relation is to the Doc Template object in the document composition package.
        /// </summary>
        DocTemplate,

        /// <summary>
        /// Indicates the content relation is to documents within a portfolio based
        /// on portfolio relational value.
        /// </summary>
        PortfolioRelation,

        /// <summary>
        /// Indicates the content relation is to documents in a portfolio based
        /// on the portfolio type
        /// </summary>
        PortfolioType,

        /// <summary>
        /// Indicates the content relation is to a table of contents.
        /// </summary>
        TableOfContents,

        /// <summary>
        /// The name the item set's lookup uses for <see cref="PrimaryItem"/>.
        /// </summary>
        Self = PrimaryItem
    }
}
