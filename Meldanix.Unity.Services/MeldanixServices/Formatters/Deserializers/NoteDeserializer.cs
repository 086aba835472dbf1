using System;
using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserializes Note objects.
    /// </summary>
    internal class NoteDeserializer : FullDeserializer<Note, NoteList>
    {
        #region Constructor

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="application">Application associated with the deserialized object.</param>
        public NoteDeserializer(Application application) : base(application)
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new, empty list of Note objects.
        /// </summary>
        /// <returns>New, empty NoteList object.</returns>
        public override NoteList CreateItemList()
        {
            return new NoteList();
        }

        /// <summary>
        /// Deserializes the serialized form of an Note object into
        /// an Note object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized Note object.</param>
        /// <returns>New Note object.</returns>
        public override Note Deserialize(Element element)
        {
            // The position and size values are stored as longs exactly as received, with no unit
            // conversion. When Flags is absent, it defaults to NormalCoordinates.
            var result = new Note(Application)
            {
                ID = element.GetID("ID"),
                XPosition = element.GetLong("XPosition"),
                YPosition = element.GetLong("YPosition"),
                Height = element.GetLong("Height"),
                Width = element.GetLong("Width"),
                CreatedByUserID = element.GetID("CreatedBy"),
                CreationDate = element.GetDateTime("CreationDate"),
                Text = element.GetString("Text"),
                PageNumber = element.GetLong("PageNumber"),
                NoteTypeID = element.GetID("TypeID"),
                Title = element.GetString("Title"),
                Flags = element.GetEnum("Flags", Note.DisplayFlags.NormalCoordinates),
                DocumentID = element.GetID("DocumentID"),
                DocRevisionID = element.GetID("DocumentRevisionID"),
                StapledDocID = element.GetID("StapledDocumentID"),
                StapledDocumentStapleID = element.GetID("OtherStapleID")
            };

            return result;
        }
        #endregion
    }
}
