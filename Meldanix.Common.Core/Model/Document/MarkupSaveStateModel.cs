/*
 * Holds a list of markups and a colour flag inside a backing element. The Markups getter wraps the
 * stored element list in a new ModelListBase on every read. The setter stores that list's
 * BackingElementList, or null when it is given null.
 */
namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// The markups to burn onto a document, and whether the stored pages keep colour.
    /// </summary>
    public class MarkupSaveStateModel : ModelBase
    {
        public MarkupSaveStateModel()
        {
        }
        public MarkupSaveStateModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public Meldanix.Common.Core.ModelListBase<Meldanix.Common.Core.Markup.Model.VirtualImageMarkupModel> Markups
        {
            get { return new Meldanix.Common.Core.ModelListBase<Meldanix.Common.Core.Markup.Model.VirtualImageMarkupModel>(GetValue<Meldanix.Types.ElementList>("Markups")); }
            set { SetValue("Markups", value == null ? null : value.BackingElementList); }
        }
        public bool ShouldBeColor
        {
            get { return GetValue<bool>("ShouldBeColor"); }
            set { SetValue("ShouldBeColor", value); }
        }
    }
}
