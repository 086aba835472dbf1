/*
 * Reads and changes a document's notes through two service requests. Each runs on the shared
 * ServiceClient and is answered with a Notes list that NoteDeserializer turns into a NoteList.
 * Changes go in one call as three serialized lists: notes added, staple notes added and notes
 * removed.
 */
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices
{
    internal class NoteServiceAccess : ServiceAccessBase, INoteServiceAccess
    {
        public NoteServiceAccess(Application application, UnityServiceClient serviceClient) 
            : base(application, serviceClient)
        {
        }

        #region INoteServiceAccess Members

        NoteList INoteServiceAccess.ChangeNotes(long docID, NoteList addedNotes, NoteList addedStapleNotes, NoteList removedNotes)
        {
            Request request = ServiceClient.CreateRequest("Notes\\ChangeNotes");
            request.AddParameter("DocId", docID);

            // One serializer handles all three lists. noteList is reused, and each result is added
            // as a parameter before the variable is overwritten with the next list.
            NoteSerializer noteTypes = new NoteSerializer();

            Meldanix.Types.ElementList noteList = noteTypes.SerializeList(addedNotes);
            request.AddParameter("AddedNotes", noteList);

            noteList = noteTypes.SerializeList(addedStapleNotes);
            request.AddParameter("AddedStapleNotes", noteList);

            noteList = noteTypes.SerializeList(removedNotes);
            request.AddParameter("RemovedNotes", noteList);

            Response response = ServiceClient.Execute(request);
            // The reply is read the same way as in GetNotes, so both methods return notes through
            // the same Notes list and deserializer.
            Meldanix.Types.ElementList notesResult = response.Parameters.AccessList("Notes") as Meldanix.Types.ElementList;

            return new NoteDeserializer(this.Application).DeserializeList(notesResult);
        }

        NoteList INoteServiceAccess.GetNotes(long docID)
        {
            Request request = ServiceClient.CreateRequest("Notes\\GetNotesForDocument");
            request.AddParameter("DocId", docID);

            Response response = ServiceClient.Execute(request);
            Meldanix.Types.ElementList notesResult = response.Parameters.AccessList("Notes") as Meldanix.Types.ElementList;

            return new NoteDeserializer(this.Application).DeserializeList(notesResult);
        }

        #endregion
    }
}
