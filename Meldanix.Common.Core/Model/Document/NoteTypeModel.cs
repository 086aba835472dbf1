/*
 * Exposes a note type's stored values as typed properties read and written by string key. Flavor
 * and DisplayFlag are enums kept as longs and cast in both directions. The icon and font are
 * referenced only by numeric id.
 */
namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// A note type as the viewer draws it: name, icon, font, flavor, display flags and colour (#AARRGGBB).
    /// </summary>
    public class NoteTypeModel : ModelBase
    {
        public NoteTypeModel()
        {
        }
        public NoteTypeModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public long Id
        {
            get { return GetValue<long>("Id"); }
            set { SetValue("Id", value); }
        }
        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }
        public long IconId
        {
            get { return GetValue<long>("IconId"); }
            set { SetValue("IconId", value); }
        }
        public long FontId
        {
            get { return GetValue<long>("FontId"); }
            set { SetValue("FontId", value); }
        }
        public Meldanix.NoteTypeFlavor Flavor
        {
            // The cast from long does not check the number, so values that match no NoteTypeFlavor
            // member pass through. DisplayFlag below behaves the same way.
            get { return (Meldanix.NoteTypeFlavor)GetValue<long>("Flavor"); }
            set { SetValue("Flavor", (long)value); }
        }
        public Meldanix.NoteTypeDisplayFlag DisplayFlag
        {
            get { return (Meldanix.NoteTypeDisplayFlag)GetValue<long>("DisplayFlag"); }
            set { SetValue("DisplayFlag", (long)value); }
        }
        /// <summary>
        /// No parsing or format check happens here; whatever string is stored is returned as is.
        /// </summary>
        public string Color
        {
            get { return GetValue<string>("Color"); }
            set { SetValue("Color", value); }
        }
    }
}
