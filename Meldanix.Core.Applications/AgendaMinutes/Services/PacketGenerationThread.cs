/*
 * Runs one of five Module packet-generation methods on a thread-pool thread through asynchronous
 * delegate invocation, and stores the outcome in public fields that the caller reads. Each Invoke
 * method creates an impersonation helper on the calling thread and wraps the Module method in a
 * matching private delegate. It starts the delegate with BeginInvoke and passes the delegate
 * itself as the async state. The paired callback takes the delegate back out of the state, calls
 * EndInvoke to collect the return value, the out values and any exception, and sets Complete last.
 * IsExpired reports when ten minutes have passed since creation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Impersonation;
using Meldanix.Logging;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    internal class PacketGenerationThread
    {
        /// <summary>
        /// Lifetime in minutes, measured against _timeCreated in UTC.
        /// </summary>
        private const int _timeout = 10;
        /// <summary>
        /// Each delegate repeats the signature of one Module method so that BeginInvoke and
        /// EndInvoke exist with matching parameters, including the out parameters.
        /// </summary>
        private delegate Document GeneratePacketDocumentFromStream(GeneratePacketOptions options, Stream agendaDocument, WindowsIdentityImpersonationHelper impersonationHelper, bool convertToPdf, List<string> pdfExceptions, out Exception ex);
        private delegate Stream GeneratePacketFileFromStream(GeneratePacketOptions options, Stream agendaDocument, WindowsIdentityImpersonationHelper impersonationHelper, bool convertToPdf, List<string> pdfExceptions, out Exception ex);
        private delegate Document GenerateSingleAgendaItemPacket(long agendaItemId, AgendaItemPacketTemplate template, long sectionId, long meetingId, WindowsIdentityImpersonationHelper impersonationHelper, List<string> pdfExceptions, out Exception ex);
        private delegate Boolean RegenerateAllAgendaItemPackets(long meetingId, AgendaItemPacketTemplate agendaItemPacketTemplate, WindowsIdentityImpersonationHelper impersonationHelper, List<string> pdfExceptions, out int docCount, out Exception ex);
        private delegate Boolean GenerateMissingAgendaItemPackets(long meetingId, AgendaItemPacketTemplate agendaItemPacketTemplate, WindowsIdentityImpersonationHelper impersonationHelper, List<string> pdfExceptions, out int docCount, out Exception ex);

        // Unique ID assigned to this object
        public string ID = Guid.NewGuid().ToString();

        // A packet document to return or get
        public Document PacketDocument;

        // The count of the documents in the packet.
        public int DocumentCount;

        // A packet document file stream to return or get
        public Stream PacketStream;

        // Results of running Packet Generation
        public bool AgendaItemPacketsCompileSuccess;
        /// <summary>
        /// The same list instance is handed to each Module method, so any entries it adds are
        /// visible here once Complete is true.
        /// </summary>
        public List<string> PdfExceptions = new List<string>();

        private DateTime _timeCreated = DateTime.UtcNow;
        public Boolean IsExpired
        {
            get
            {
                // True once the current UTC time reaches creation time plus ten minutes. An object
                // created at 12:00 UTC reports expired from 12:10 onwards.
                return DateTime.Compare(_timeCreated.AddMinutes(_timeout), DateTime.UtcNow) <= 0;
            }
        }

        // Indicates that the thread has finished execution
        public volatile bool Complete;

        // Thread Results
        public Exception ThreadException;

        #region Method Invocation
        /// <summary>
        /// Invokes the Module.GeneratePacketDocument method in a separate thread
        /// </summary>
        public void InvokePacketDocument(Module module, GeneratePacketOptions options, Stream agendaDocument, Boolean convertToPdf)
        {
            // Created before BeginInvoke, on the caller's thread, so the helper can carry that
            // thread's identity to the worker.
            var impersonationHelper = WindowsIdentityImpersonationHelper.Create();

            var operation = new GeneratePacketDocumentFromStream(module.GeneratePacketDocument);

            // The out arguments given to BeginInvoke are not the results. ThreadException gets its
            // real value from EndInvoke in the callback, and the delegate passed as state is what
            // lets the callback call EndInvoke.
            operation.BeginInvoke(options, agendaDocument, impersonationHelper, convertToPdf, PdfExceptions, out ThreadException, InvokePacketDocumentFromStreamCallback, operation);
        }
        /// <summary>
        /// Invokes the Module.GeneratePacketFile method in a separate thread
        /// </summary>
        public void InvokePacketFile(Module module, GeneratePacketOptions options, Stream agendaDocument, Boolean convertToPdf)
        {
            WindowsIdentityImpersonationHelper impersonationHelper = WindowsIdentityImpersonationHelper.Create();

            var operation = new GeneratePacketFileFromStream(module.GeneratePacketFile);

            // Same pattern as InvokePacketDocument, except the result is a Stream, which the
            // callback stores in PacketStream.
            operation.BeginInvoke(options, agendaDocument, impersonationHelper, convertToPdf, PdfExceptions, out ThreadException, InvokePacketFileFromStreamCallback, operation);
        }

        /// <summary>
        /// Invokes Module.GenerateMissingAgendaItemPackets in a separate thread.
        /// </summary>
        /// <param name="module">AM module.</param>
        /// <param name="meetingId">ID of meeting.</param>
        /// <param name="aiPacketTemplate">Agenda item packet template to use.</param>
        public void InvokeAgendaItemPackets(Module module, long meetingId, AgendaItemPacketTemplate aiPacketTemplate)
        {
            var impersonationHelper = WindowsIdentityImpersonationHelper.Create();

            var operation = new GenerateMissingAgendaItemPackets(module.GenerateMissingAgendaItemPackets);

            // DocumentCount and ThreadException are filled by EndInvoke in
            // InvokeAgendaItemPacketsCallback.
            operation.BeginInvoke(meetingId, aiPacketTemplate, impersonationHelper, PdfExceptions, out DocumentCount, out ThreadException, InvokeAgendaItemPacketsCallback, operation);
        }

        /// <summary>
        /// Invokes Module.RegenerateAllAgendaItemPackets in a separate thread.
        /// </summary>
        /// <param name="module">AM module.</param>
        /// <param name="meetingId">ID of meeting.</param>
        /// <param name="aiPacketTemplate">Agenda item packet template to use.</param>
        public void InvokeRegenerateAgendaItemPackets(Module module, long meetingId, AgendaItemPacketTemplate aiPacketTemplate)
        {
            var impersonationHelper = WindowsIdentityImpersonationHelper.Create();

            var operation = new RegenerateAllAgendaItemPackets(module.RegenerateAllAgendaItemPackets);

            // Shares its result fields with InvokeAgendaItemPackets, so only one agenda-item
            // operation per object keeps distinct results.
            operation.BeginInvoke(meetingId, aiPacketTemplate, impersonationHelper, PdfExceptions, out DocumentCount, out ThreadException, InvokeRegenerateAgendaItemPacketsCallback, operation);
        }

        /// <summary>
        /// Invokes Module.GenerateSingleAgendaItemPacket in a separate thread.
        /// </summary>
        /// <param name="module">AM module.</param>
        /// <param name="meetingId">ID of meeting.</param>
        /// <param name="aiPacketTemplate">Agenda item packet template to use.</param>
        /// <param name="sectionId">Id of section</param>
        /// <param name="agendaItemId">Id of agenda item.</param>
        public void InvokeSingleAgendaItemPacket(Module module, long agendaItemId, AgendaItemPacketTemplate aiPacketTemplate, long sectionId, long meetingId)
        {
            var impersonationHelper = WindowsIdentityImpersonationHelper.Create();

            var operation = new GenerateSingleAgendaItemPacket(module.GenerateSingleAgendaItemPacket);

            // The arguments are passed in the order of the Module method, with the agenda item
            // first and the meeting last.
            operation.BeginInvoke(agendaItemId, aiPacketTemplate, sectionId, meetingId, impersonationHelper, PdfExceptions, out ThreadException, InvokeSingleAgendaItemPacketCallback, operation);
        }
        #endregion

        #region Callbacks
        private void InvokePacketDocumentFromStreamCallback(IAsyncResult iar)
        {
            // The cast relies on each Invoke method passing its own delegate as the async state.
            var worker = (GeneratePacketDocumentFromStream)iar.AsyncState;

            // EndInvoke returns the method's result and assigns its out exception. It also
            // rethrows an exception that escaped the worker, and in that case Complete is not set.
            PacketDocument = worker.EndInvoke(out ThreadException, iar);

            // Set after the results are stored. Because the field is volatile, a thread that reads
            // Complete as true also sees those earlier writes.
            Complete = true;
        }

        private void InvokePacketFileFromStreamCallback(IAsyncResult iar)
        {
            var worker = (GeneratePacketFileFromStream)iar.AsyncState;

            PacketStream = worker.EndInvoke(out ThreadException, iar);

            Complete = true;
        }

        private void InvokeSingleAgendaItemPacketCallback(IAsyncResult iar)
        {
            var worker = (GenerateSingleAgendaItemPacket)iar.AsyncState;

            PacketDocument = worker.EndInvoke(out ThreadException, iar);

            Complete = true;
        }

        private void InvokeAgendaItemPacketsCallback(IAsyncResult iar)
        {
            var worker = (GenerateMissingAgendaItemPackets)iar.AsyncState;

            // The Boolean result goes to AgendaItemPacketsCompileSuccess, and EndInvoke supplies
            // DocumentCount and ThreadException from the out parameters.
            AgendaItemPacketsCompileSuccess = worker.EndInvoke(out DocumentCount, out ThreadException, iar);

            Complete = true;
        }

        private void InvokeRegenerateAgendaItemPacketsCallback(IAsyncResult iar)
        {
            var worker = (RegenerateAllAgendaItemPackets)iar.AsyncState;

            AgendaItemPacketsCompileSuccess = worker.EndInvoke(out DocumentCount, out ThreadException, iar);

            Complete = true;
        }
        #endregion
    }
}
