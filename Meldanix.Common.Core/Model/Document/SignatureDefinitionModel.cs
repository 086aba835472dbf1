/*
 * Exposes a signature definition's stored values as typed properties read and written by string
 * key. Its placements are a list of SignatureLocationModel entries wrapped in a fresh
 * ModelListBase on every read. Type, hash and flag values stay raw longs rather than enums.
 */
namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// A signature definition of a document's type, with its expanded text, its item number and where its signatures go.
    /// </summary>
    public class SignatureDefinitionModel : ModelBase
    {
        public SignatureDefinitionModel()
        {
        }
        public SignatureDefinitionModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public long DocumentTypeID
        {
            get { return GetValue<long>("DocumentTypeID"); }
            set { SetValue("DocumentTypeID", value); }
        }
        /// <summary>
        /// HashType, SignatureDefinitionFlags and SignatureType are kept as plain longs with no
        /// enum cast. Callers must interpret the numbers themselves.
        /// </summary>
        public long HashType
        {
            get { return GetValue<long>("HashType"); }
            set { SetValue("HashType", value); }
        }
        public long SignatureDefinitionFlags
        {
            get { return GetValue<long>("SignatureDefinitionFlags"); }
            set { SetValue("SignatureDefinitionFlags", value); }
        }
        public string SignatureDefinitionName
        {
            get { return GetValue<string>("SignatureDefinitionName"); }
            set { SetValue("SignatureDefinitionName", value); }
        }
        public string SignatureText
        {
            get { return GetValue<string>("SignatureText"); }
            set { SetValue("SignatureText", value); }
        }
        public long SignatureType
        {
            get { return GetValue<long>("SignatureType"); }
            set { SetValue("SignatureType", value); }
        }
        public long SignatureDefinitionID
        {
            get { return GetValue<long>("SignatureDefinitionID"); }
            set { SetValue("SignatureDefinitionID", value); }
        }
        /// <summary>
        /// The setter stores the list's BackingElementList, or null when given null. Reading
        /// afterwards wraps whatever was stored.
        /// </summary>
        public Meldanix.Common.Core.ModelListBase<SignatureLocationModel> Locations
        {
            get { return new Meldanix.Common.Core.ModelListBase<SignatureLocationModel>(GetValue<Meldanix.Types.ElementList>("Locations")); }
            set { SetValue("Locations", value == null ? null : value.BackingElementList); }
        }
        /// <summary>
        /// Stored apart from SignatureDefinitionID; the two are not tied to each other here.
        /// </summary>
        public long SignatureItemNum
        {
            get { return GetValue<long>("SignatureItemNum"); }
            set { SetValue("SignatureItemNum", value); }
        }
    }
}
