using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes NoteType objects.
    /// </summary>
    internal class NoteTypeDeserializer : FullDeserializer<NoteType, NoteTypeList>
    {
        #region Constructor

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="application">Application associated with the deserialized object.</param>
        public NoteTypeDeserializer(Application application) : base(application)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new, empty list of NoteType objects.
        /// </summary>
        /// <returns>New, empty NoteTypeList object.</returns>
        public override NoteTypeList CreateItemList()
        {
            return new NoteTypeList(Application);
        }

        /// <summary>
        /// Deserializes the serialized form of an NoteType object into
        /// an NoteType object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized NoteType object.</param>
        /// <returns>New NoteType object.</returns>
        public override NoteType Deserialize(Element element)
        {
            // DisplayFlags is kept as a raw long, whereas Privileges is parsed as flags,
            // defaulting to None.
            return new NoteType(Application) 
            { 
                ID = element.GetID("ID"), 
                Name = element.GetString("Name"), 
                IconID = element.GetID("IconID"),
                IconBitmapID = element.GetID("BitmapID"),
                DefaultText = element.GetString("DefaultText"),
                DisplayFlags = element.GetLong("DisplayFlags"),
                Flavor = element.GetEnum("Flavor", NoteFlavor.Note),
                Privileges = element.GetFlags("Privileges", NotePrivilege.None)
            };
        }

        #endregion
    }
}
