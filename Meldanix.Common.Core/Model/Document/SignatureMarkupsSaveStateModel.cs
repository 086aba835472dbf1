/*
 * Has the same shape as MarkupSaveStateModel, but stores its list under the key
 * "SignatureMarkups". The getter wraps the stored element list in a new ModelListBase on every
 * read. The setter stores the list's BackingElementList, or null when given null. ShouldBeColor is
 * a plain stored bool.
 */
namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// The signature markups to burn onto a document, and whether the stored pages keep colour.
    /// </summary>
    public class SignatureMarkupsSaveStateModel : ModelBase
    {
        public SignatureMarkupsSaveStateModel()
        {
        }
        public SignatureMarkupsSaveStateModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public Meldanix.Common.Core.ModelListBase<Meldanix.Common.Core.Markup.Model.VirtualImageMarkupModel> SignatureMarkups
        {
            get { return new Meldanix.Common.Core.ModelListBase<Meldanix.Common.Core.Markup.Model.VirtualImageMarkupModel>(GetValue<Meldanix.Types.ElementList>("SignatureMarkups")); }
            set { SetValue("SignatureMarkups", value == null ? null : value.BackingElementList); }
        }
        public bool ShouldBeColor
        {
            get { return GetValue<bool>("ShouldBeColor"); }
            set { SetValue("ShouldBeColor", value); }
        }
    }
}
