/*
 * Gives the marketplace's entity type names and their field names as string constants, one nested
 * class per entity, so every read and query uses the same spelling. Type names keep their capitals
 * while every field value is lower case.
 */
namespace Meldanix.Common.Core.Reinsurance
{
    /// <summary>
    /// Names of the reinsurance marketplace's entity types and of the fields the marketplace
    /// reads and queries on them.
    /// </summary>
    public static class DataConstants
    {
        public static class Entity
        {
            /// <summary>A marketplace case (reinsurance application).</summary>
            public static class RiApp
            {
                public const string TypeName = "RiApp";
                /// <summary>
                /// The constant names mix casing, as appNum and Owner do; only their lower-case
                /// values are used as field names.
                /// </summary>
                public const string appNum = "appnum";
                public const string appStatus = "appstatus";
                public const string Owner = "owner";
                public const string account = "account";
                public const string Insured = "insured";
                public const string externalID = "externalid";
                public const string instype = "instype";
                public const string policy = "policy";
            }

            /// <summary>An insurer's bid on a case.</summary>
            public static class Bid
            {
                public const string TypeName = "Bid";
                public const string bidNum = "bidnum";
                /// <summary>
                /// Same value as RiApp.appNum, so the same field name appears on both entities.
                /// </summary>
                public const string appNum = "appnum";
                public const string contactNum = "contactnum";
                public const string insurerNum = "insurernum";
            }

            /// <summary>A document attached to a bid.</summary>
            public static class BidxDoc
            {
                public const string TypeName = "BidxDoc";
                /// <summary>
                /// Same value as Bid.bidNum, though the constant is named in Pascal case here.
                /// </summary>
                public const string BidNum = "bidnum";
                public const string ItemNum = "itemnum";
                public const string Type = "type";
            }

            public static class Contact
            {
                public const string TypeName = "Contact";
                /// <summary>
                /// Same value as Bid.contactNum.
                /// </summary>
                public const string ContactNum = "contactnum";
                public const string Name = "name";
                public const string Email = "email";
            }

            public static class Insurer
            {
                public const string TypeName = "Insurer";
                /// <summary>
                /// InsurerNum has the same value as Bid.insurerNum and InsurerxType.InsurerNum.
                /// </summary>
                public const string InsurerNum = "insurernum";
                public const string InsurerName = "insurername";
            }

            /// <summary>An insurer's templates for one insurance type.</summary>
            public static class InsurerxType
            {
                public const string TypeName = "InsurerxType";
                /// <summary>
                /// Together with InsuranceType this names the pair each InsurerxType record is for.
                /// </summary>
                public const string InsurerNum = "insurernum";
                public const string InsuranceType = "insurancetype";
                /// <summary>
                /// One template number per kind of answer: bid, accept, reject and bind.
                /// </summary>
                public const string BidTemplateNum = "bidtemplatenum";
                public const string AcceptTemplateNum = "accepttemplatenum";
                public const string RejectTemplateNum = "rejecttemplatenum";
                public const string BindTemplateNum = "bindtemplatenum";
            }
        }
    }
}
