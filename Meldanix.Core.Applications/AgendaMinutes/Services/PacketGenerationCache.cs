/*
 * Holds background packet-generation jobs in one process-wide instance, so a caller can start a
 * job, get back a string ID, and poll for the result later. Each Invoke method first purges
 * expired entries. It then creates a PacketGenerationThread, starts the requested kind of work on
 * it, registers it under its ID, and returns that ID. The matching Poll method looks up the ID and
 * returns false while the job runs. It rethrows the job's exception if one was recorded, or copies
 * the results out and returns true once Complete. Either way the entry is removed on that poll, so
 * polling the same ID again throws. Every access to the job dictionary is made under a lock on the
 * dictionary itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Impersonation;

namespace Meldanix.Core.Applications.AgendaMinutes.Services {
    public class PacketGenerationCache {
        private static readonly object _sync = new object();
        /// <summary>
        /// Volatile so that the unlocked first read in GetPacketGenerationCache sees a fully
        /// constructed instance once it is non-null.
        /// </summary>
        private static volatile PacketGenerationCache _cache = null;
        /// <summary>
        /// Jobs keyed by PacketGenerationThread.ID and shared by all callers through the singleton.
        /// Always lock on this dictionary before reading or changing it.
        /// </summary>
        private Dictionary<string, PacketGenerationThread> _threads = new Dictionary<string, PacketGenerationThread>();

        private PacketGenerationCache() {}

        public static PacketGenerationCache GetPacketGenerationCache() {
            // Double-checked creation. The outer check skips the lock once the instance exists.
            // The inner check stops two threads that both saw null from creating two instances.
            if (_cache == null) {
                lock(_sync) {
                    if (_cache == null)
                        _cache = new PacketGenerationCache();
                }
            }

            return _cache;
        }

        public string InvokePacketGeneration(Module module, GeneratePacketOptions options, Stream agendaDocument, bool convertToPdf, bool outputToFile) {
            PurgeExpiredThreads();

            PacketGenerationThread packetGenerationThread = new PacketGenerationThread();
            // outputToFile chooses InvokePacketFile instead of InvokePacketDocument. Both receive
            // the same module, options, agenda stream and PDF flag.
            if (outputToFile) packetGenerationThread.InvokePacketFile(module, options, agendaDocument, convertToPdf);
            else packetGenerationThread.InvokePacketDocument(module, options, agendaDocument, convertToPdf);

            lock (_threads) {
                // The ID is returned only after this Add, so a caller cannot poll before the job
                // is registered.
                _threads.Add(packetGenerationThread.ID, packetGenerationThread);
            }
            return packetGenerationThread.ID;
        }

        /// <summary>
        /// Throws when the ID is unknown, whether it was never issued, already consumed by an
        /// earlier poll, or purged after expiry. Otherwise it returns false while the job is still
        /// running.
        /// </summary>
        public bool PollPacketGeneration(string id, out PollPacketGenerationResults results) {
            results = new PollPacketGenerationResults();

            PacketGenerationThread generationThread = null;
            lock (_threads) {
                if (_threads.ContainsKey(id))
                    generationThread = _threads[id];
            }

            if (generationThread != null) {
                // The exception is checked before Complete, so a job with a recorded exception is
                // always reported as a failure.
                if (generationThread.ThreadException != null) {
                    lock (_threads) {
                        _threads.Remove(id);
                    }
                    // Rethrowing with throw on a stored exception object resets its stack trace to
                    // this line.
                    throw generationThread.ThreadException;
                }
                else if (generationThread.Complete) {
                    // Document and Stream are both copied whichever Invoke path started the job.
                    // DocumentCount is not set here and stays 0.
                    results.Document = generationThread.PacketDocument;
                    results.Stream = generationThread.PacketStream;
                    results.PdfExceptions = generationThread.PdfExceptions;

                    lock (_threads) {
                        _threads.Remove(id);
                    }
                    return true;
                }
            }
            else {
                throw new Exception("PollPacketGenerationThread: Invalid ID");
            }

            return false;
        }

        /// <summary>
        /// Starts generation for a meeting's agenda item packets with the given template. Poll the
        /// returned ID with PollAgendaItemPacketGeneration.
        /// </summary>
        public string InvokeAgendaItemPacketGeneration(Module module, long meetingId, AgendaItemPacketTemplate agendaItemPacketTemplate) {
            PurgeExpiredThreads();

            PacketGenerationThread packetGenerationThread = new PacketGenerationThread();
            packetGenerationThread.InvokeAgendaItemPackets(module, meetingId, agendaItemPacketTemplate);

            lock (_threads) {
                _threads.Add(packetGenerationThread.ID, packetGenerationThread);
            }
            return packetGenerationThread.ID;
        }

        public bool PollAgendaItemPacketGeneration(string id, out PollAgendaItemPacketGenerationResults results) {
            results = new PollAgendaItemPacketGenerationResults();

            PacketGenerationThread generationThread = null;
            lock (_threads) {
                if (_threads.ContainsKey(id))
                    generationThread = _threads[id];
            }

            if (generationThread != null) {
                if (generationThread.ThreadException != null) {
                    lock (_threads) {
                        _threads.Remove(id);
                    }
                    throw generationThread.ThreadException;
                }
                else if (generationThread.Complete) {
                    // AgendaItemPacketGenerationSuccess is set only on this path, so it is still
                    // false whenever the method returns false.
                    results.AgendaItemPacketGenerationSuccess = true;
                    results.Document = generationThread.PacketDocument;
                    results.PdfExceptions = generationThread.PdfExceptions;
                    results.DocumentCount = generationThread.DocumentCount;

                    lock (_threads) {
                        _threads.Remove(id);
                    }
                    return true;
                }
            }
            else {
                throw new Exception("PollAgendaItemPacketGeneration: Invalid ID");
            }

            return false;
        }

        public string InvokeSingleAgendaItemPacketGeneration(Module module, long meetingId, long agendaItemId, long sectionId, AgendaItemPacketTemplate agendaItemPacketTemplate) {
            PurgeExpiredThreads();

            PacketGenerationThread packetGenerationThread = new PacketGenerationThread();
            // The thread method takes sectionId before meetingId, unlike the order of this
            // method's own parameters.
            packetGenerationThread.InvokeSingleAgendaItemPacket(module, agendaItemId, agendaItemPacketTemplate, sectionId,
                                                                meetingId);

            lock (_threads) {
                _threads.Add(packetGenerationThread.ID, packetGenerationThread);
            }
            return packetGenerationThread.ID;
        }

        public bool PollSingleAgendaItemPacketGeneration(string id, out PollAgendaItemPacketGenerationResults results) {
            results = new PollAgendaItemPacketGenerationResults();

            PacketGenerationThread generationThread = null;
            lock (_threads) {
                if (_threads.ContainsKey(id))
                    generationThread = _threads[id];
            }

            if (generationThread != null) {
                if (generationThread.ThreadException != null) {
                    lock (_threads) {
                        _threads.Remove(id);
                    }
                    throw generationThread.ThreadException;
                }
                else if (generationThread.Complete) {
                    // Unlike the whole-meeting poll, DocumentCount is not copied here and stays 0.
                    results.AgendaItemPacketGenerationSuccess = true;
                    results.PdfExceptions = generationThread.PdfExceptions;
                    results.Document = generationThread.PacketDocument;
                    lock (_threads) {
                        _threads.Remove(id);
                    }
                    return true;
                }
            }
            else {
                throw new Exception("PollAgendaItemPacketGeneration: Invalid ID");
            }

            return false;
        }

        public string InvokeRegenerateAgendaItemPacketGeneration(Module module, long meetingId, AgendaItemPacketTemplate agendaItemPacketTemplate) {
            PurgeExpiredThreads();

            PacketGenerationThread packetGenerationThread = new PacketGenerationThread();
            packetGenerationThread.InvokeRegenerateAgendaItemPackets(module, meetingId, agendaItemPacketTemplate);
            lock (_threads) {
                _threads.Add(packetGenerationThread.ID, packetGenerationThread);
            }
            return packetGenerationThread.ID;
        }

        public bool PollRegenerateAgendaItemPacketGeneration(string id, out PollAgendaItemPacketGenerationResults results) {
            results = new PollAgendaItemPacketGenerationResults();

            PacketGenerationThread generationThread = null;
            lock (_threads) {
                if (_threads.ContainsKey(id))
                    generationThread = _threads[id];
            }

            if (generationThread != null) {
                if (generationThread.ThreadException != null) {
                    lock (_threads) {
                        _threads.Remove(id);
                    }
                    throw generationThread.ThreadException;
                }
                else if (generationThread.Complete) {
                    // Only the success flag, PDF exceptions and document count are filled.
                    // Document stays null.
                    results.AgendaItemPacketGenerationSuccess = true;
                    results.PdfExceptions = generationThread.PdfExceptions;
                    results.DocumentCount = generationThread.DocumentCount;
                    lock (_threads) {
                        _threads.Remove(id);
                    }
                    return true;
                }
            }
            else {
                throw new Exception("PollRegenerateAgendaItemPacketGeneration: Invalid ID");
            }

            return false;
        }

        /// <summary>
        /// Collects the keys first and removes them after the loop, because changing a Dictionary
        /// while enumerating it throws InvalidOperationException.
        /// </summary>
        private void PurgeExpiredThreads() {
            var itemsToRemove = new List<string>();
            lock(_threads) {
            foreach (var packetGenerationThread in _threads) {
                if (packetGenerationThread.Value.IsExpired) {
                    // The packet stream is disposed before its entry is dropped, since no poll can
                    // hand it out once the entry is gone.
                    if (packetGenerationThread.Value.PacketStream != null) packetGenerationThread.Value.PacketStream.Dispose();
                    itemsToRemove.Add(packetGenerationThread.Key);
                    break;
                }
            }

            foreach (string key in itemsToRemove) {
               _threads.Remove(key);
            }
            }
        }
    }

    /// <summary>
    /// Filled by PollPacketGeneration. DocumentCount is not assigned there and keeps its default of
    /// 0.
    /// </summary>
    public class PollPacketGenerationResults {
        public Document Document;
        public int DocumentCount;
        public Stream Stream;
        public List<string> PdfExceptions;
    }

    /// <summary>
    /// Shared by three poll methods, each of which fills a different subset of these properties.
    /// </summary>
    public class PollAgendaItemPacketGenerationResults {
        public bool AgendaItemPacketGenerationSuccess { get; set; }
        public List<string> PdfExceptions { get; set; }
        public Document Document { get; set; }
        public int DocumentCount { get; set; }

    }
}
