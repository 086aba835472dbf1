/*
 * Holds a list of SignatureDefinitionModel items, stored as an element list under the
 * SignatureDefinitions key.
 */
namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// The signature definitions of a document.
    /// </summary>
    public class DocumentSignaturesModel : ModelBase
    {
        public DocumentSignaturesModel()
        {
        }
        public DocumentSignaturesModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public DocumentSignaturesModel(System.Collections.Generic.IEnumerable<SignatureDefinitionModel> definitions)
        {
            // Wraps the given definitions in a ModelListBase and stores its backing list through
            // the property setter.
            SignatureDefinitions = new Meldanix.Common.Core.ModelListBase<SignatureDefinitionModel>(definitions);
        }
        public Meldanix.Common.Core.ModelListBase<SignatureDefinitionModel> SignatureDefinitions
        {
            // Each read builds a new ModelListBase over the stored element list, and setting null
            // stores null.
            get { return new Meldanix.Common.Core.ModelListBase<SignatureDefinitionModel>(GetValue<Meldanix.Types.ElementList>("SignatureDefinitions")); }
            set { SetValue("SignatureDefinitions", value == null ? null : value.BackingElementList); }
        }
    }
}
