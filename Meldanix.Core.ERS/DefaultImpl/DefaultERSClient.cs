/*
 * Sends queued event messages to one HTTP target. A single background thread drains the queue and
 * drops any message whose Url differs from the server ID, unless it is a ping. Pings are sent
 * synchronously; other messages go through the async chain asyncRequest, reqCallback,
 * respCallback, with a thread-pool wait on each stage that aborts the request on timeout. A shared
 * _isReachable flag gates delivery: WebExceptions clear it and only a successful ping sets it
 * again, and while it is clear messages are marked WaitForPing without sending. A lock-guarded
 * counter limits concurrent requests to maxConnections, and Close sets _stop and then joins the
 * thread for up to 30 seconds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

using Meldanix.Common.Diagnostics;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Core.ERS.Data;
using Meldanix.Core.ERS.Messaging;

using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Core.ERS.DefaultImpl {
    /// <summary>
    /// Simple thread-based http client. All operations except Close() are asynchronous.
    /// </summary>
    public class DefaultERSClient : IERSClient {
        /// <summary>
        /// Status values passed to DefaultERSData.Update: Delivered (2) on success, Ready (4) when
        /// the target asks for redelivery or a ping succeeds, WaitForPing (8) after a failure.
        /// </summary>
        private const int DeliveryStatusDelivered = 2;
        private const int DeliveryStatusReady = 4;
        private const int DeliveryStatusWaitForPing = 8;

        /// <summary>
        /// Filled by Post and Ping on caller threads and read only by the client thread.
        /// </summary>
        private MessageQueue<IERSMessage> _messages;
        private Thread _clientThread;
        /// <summary>
        /// Volatile because Close sets it on a caller thread while the client thread and
        /// thread-pool callbacks read it.
        /// </summary>
        private volatile bool _stop;
        /// <summary>
        /// Read by the client thread but written by ping and by the callbacks on thread-pool
        /// threads.
        /// </summary>
        private volatile bool _isReachable;

        private readonly int _maxConnections;
        /// <summary>
        /// Requests started by asyncRequest and not yet released by endConnection; changed only
        /// under _sync, and waited on by tryCreateConnection and waitForTermination.
        /// </summary>
        private int _currentConnections;
        private object _sync;

        private string _datasource;

        private ERSServerInfo _serverInfo;
        /// <summary>
        /// Milliseconds: used as the ping's Timeout and ReadWriteTimeout and as the wait length of
        /// every registered timeout wait.
        /// </summary>
        private static int TimeOut = 30000;
        /// <summary>
        /// Carries one send through its callbacks. Handle lets a callback cancel the pending
        /// timeout wait. Timeout remembers that the wait expired, so the WebException raised by the
        /// abort is reported as a timeout.
        /// </summary>
        internal class AsyncState {
            private HttpWebRequest _request;
            private ERSDefaultMessage _message;
            private RegisteredWaitHandle _handle;
            private volatile bool _timedOut;

            /// <summary>
            /// asyncRequest passes a null request here; the Request property is set once the
            /// HttpWebRequest exists.
            /// </summary>
            internal AsyncState(HttpWebRequest req, ERSDefaultMessage m) {
                this._request = req;
                this._message = m;
                _timedOut = false;
            }

            internal ERSDefaultMessage Message {get{return _message;} set{_message = value;}}
            public HttpWebRequest Request { get { return _request; } set { _request = value; } }
            public RegisteredWaitHandle Handle { get { return _handle; } set { _handle = value; } }
            public bool Timeout { get { return _timedOut; } set { _timedOut = value; } }
        }

        /// <summary>
        /// Delivery starts as soon as the object is built, because the thread starts here;
        /// IsBackground keeps it from holding the process open.
        /// </summary>
        public DefaultERSClient(string dsname, int maxConnections, ERSServerInfo serverInfo) {
            this._sync = new Object();
            this._stop = false;
            this._isReachable = true;
            this._maxConnections = maxConnections;
            this._messages = new MessageQueue<IERSMessage>(10);
            this._serverInfo = serverInfo;
            this._datasource = dsname;


            this._clientThread = new Thread(new ThreadStart(this.beginReadAndSend));
            this._clientThread.IsBackground = true;
            this._clientThread.Start();
        }

        /// <summary>
        /// Only enqueues; sending happens later on the client thread, so the call does not wait for
        /// delivery.
        /// </summary>
        public void Post(IList<IERSMessage> ms) {
            this._messages.Write(ms);
        }

        public void Ping(IERSMessage m) {
            this._messages.Write(m);
        }

        /// <summary>
        /// _stop is set first so the read loop and tryCreateConnection stop waiting; the Join is
        /// capped at 30 s, which covers the loop's 15 s wait for outstanding requests.
        /// </summary>
        public void Close() {
            this._stop = true;
            _messages.StopEnqueueing();
            this._clientThread.Join(30000);
        }

        #region Internal Methods
        /// <summary>
        /// The url argument is the numeric Url id, not an address.
        /// </summary>
        private static void logStartTrace(string method, string guid, long docId, long url) {
            TraceLogWriter.Write(String.Format("Message {0} [ERS] VERBOSE - Entering {1} for Document # {2} to Url # {3}.",
                guid, method, docId, url));
        }

        private static void logEndTrace(string method, string guid, long docId, long url) {
            TraceLogWriter.Write(String.Format("Message {0} [ERS] VERBOSE - Exiting {1} for Document # {2} to Url # {3}.",
                guid, method, docId, url));
        }

        /// <summary>
        /// Runs on the client thread. Every queued item must be an ERSDefaultMessage, because the
        /// foreach cast throws otherwise, and the outer catch then ends delivery for this client
        /// for good.
        /// </summary>
        private void beginReadAndSend() {
            try {
                while (!this._stop) {
                    foreach (ERSDefaultMessage m in _messages.Read(0, 10000)) {
                        // Pings pass regardless of Url because they test the host itself.
                        if (m.Url != _serverInfo.ID && !m.IsPing) {
                            continue; // Skip messages addressed to other hosts
                        }

                        // Pings are sent even while unreachable, since a successful ping is the
                        // only thing that sets _isReachable again.
                        if (m.IsPing) {
                            ping(m);
                        } else if (this._isReachable) {
                            asyncRequest(m);
                        } else {
                            // During shutdown the rest of the batch is left as is rather than
                            // marked WaitForPing; the while condition then ends the loop.
                            if (this._stop) {
                                break;
                            }

                            // Skip delivery
                            ErrorViewerWriter.Write(-1, String.Format("Destination {0} unreachable. Marking message(s) to WaitForPing (8) status.",
                                this._serverInfo.Target.Trim()), LogLevel.Error);
                            // Status -1 is outside 200–299 and not above 0, so
                            // logDefaultERSMessage sets WaitForPing without writing a log row.
                            logToDB(m, false, -1);
                        }
                    }
                }

                // After a stop, gives in-flight async requests up to about 15 s to finish before
                // the thread exits.
                this.waitForTermination(0);
            } catch (ThreadAbortException) {
                // safe to eat
            } catch (Exception e) {
                // A catch here ends the loop and nothing restarts it, so this host gets no further
                // messages.
                ErrorViewerWriter.Write(-1, String.Format("HTTP Client for host {0} encountered an error. No more messages will be delivered to the host.", this._serverInfo.Target.Trim()), LogLevel.Error);
                ErrorViewerWriter.Write(e, true, null, LogLevel.Error);
            }
        }

        /// <summary>
        /// Synchronous on the client thread. Waiting for in-flight requests first lets their
        /// _isReachable updates usually land before this ping decides the flag.
        /// </summary>
        private void ping(ERSDefaultMessage m) {
            HttpWebRequest req = null;
            logStartTrace("ping", m.Guid, 0, m.Url);

            try {
                this.waitForTermination(0);
                req = WebRequest.Create(this._serverInfo.Target.Trim()) as HttpWebRequest;
                req.Method = "POST";
                req.ContentType = "application/xml";
                // Uses the same UTF-8 encoding as the bytes written below, so the declared length
                // matches the body.
                req.ContentLength = Encoding.UTF8.GetByteCount(m.Text);
                req.KeepAlive = false;
                req.Timeout = TimeOut;
                req.ReadWriteTimeout = TimeOut;
                using (Stream reqStrm = req.GetRequestStream()) {
                    byte[] data = Encoding.UTF8.GetBytes(m.Text);
                    reqStrm.Write(data, 0, data.Length);
                }

                // HttpWebRequest throws a WebException for 4xx and 5xx responses, so those go to
                // the WebException catch; the else branch only sees other non-success codes that
                // do not throw.
                HttpWebResponse resp = req.GetResponse() as HttpWebResponse;
                if ((resp.StatusCode == HttpStatusCode.OK) || (resp.StatusCode == HttpStatusCode.Accepted) ||
                    (resp.StatusCode == HttpStatusCode.Created) || (resp.StatusCode == HttpStatusCode.NoContent)) {
                    // The renewal trace is written only when the flag actually changes from false
                    // to true.
                    if (!this._isReachable) {
                        TraceLogWriter.Write(String.Format("Successfully pinged host at {0}. Message delivery will be renewed.", this._serverInfo.Target.Trim()));
                        this._isReachable = true;
                    }

                    // With a 2xx status the default log path, and the ERSMeditechMessage path when
                    // StatusCode is 0, move this server's WaitForPing messages back to Ready.
                    logToDB(m, false, (int)resp.StatusCode);
                } else {
                    this._isReachable = false;
                    TraceLogWriter.Write(String.Format("Host at {0} responded with HTTP Status {1} to a ping message. No messages will be delivered till the next successful ping.",
                            this._serverInfo.Target.Trim(), (int)resp.StatusCode));
                }

                resp.Close();
            } catch (WebException we) {
                // Only WebExceptions mark the host unreachable; the general catch below logs and
                // leaves the flag as it was.
                this._isReachable = false;
                if (req != null) {
                    req.Abort();
                }

                TraceLogWriter.Write(String.Format("Host at {0} could not be successfully pinged (Error Code {1}) . No messages will be delivered till the next successful ping.",
                            this._serverInfo.Target.Trim(), (int)we.Status));
            } catch (Exception e) {
                ErrorViewerWriter.Write(e, null, LogLevel.Error);
                if (req != null) {
                    req.Abort();
                }
            }

            logEndTrace("ping", m.Guid, 0, m.Url);
        }

        /// <summary>
        /// Takes a connection slot first. tryCreateConnection returns false only when stopping, and
        /// then the message is neither sent nor logged. HttpWebRequest.Timeout does not apply to
        /// Begin/End calls, which is why a registered wait guards each async stage instead.
        /// </summary>
        private void asyncRequest(ERSDefaultMessage m) {
            HttpWebRequest req = null;
            // Built before the try so the catch blocks can unregister any wait already registered.
            AsyncState state = new AsyncState(req, m);

            ERSMeditechMessage meditech = m as ERSMeditechMessage;
            if (meditech != null) {
                logStartTrace("asynRequest", meditech.Guid, meditech.DocumentId, meditech.Url);
            }

            try {
                if (tryCreateConnection()) {
                    req = WebRequest.Create(this._serverInfo.Target.Trim()) as HttpWebRequest;
                    req.Method = "POST";
                    req.ContentType = "application/xml";
                    req.ContentLength = Encoding.UTF8.GetByteCount(m.Text);
                    req.KeepAlive = false;
                    state.Request = req;

                    // When BeginGetRequestStream completes synchronously, no timeout wait is
                    // registered.
                    IAsyncResult res = req.BeginGetRequestStream(new AsyncCallback(reqCallback), state);
                    if (!res.IsCompleted) {
                        // executeOnlyOnce is true, so timeoutCallback runs once: either when the
                        // operation signals (timedOut false) or after TimeOut ms (timedOut true).
                        state.Handle = ThreadPool.RegisterWaitForSingleObject(
                            res.AsyncWaitHandle, new WaitOrTimerCallback(timeoutCallback),
                            state, TimeOut, true);
                    }
                }
            } catch (WebException we) {
                this._isReachable = false;
                if (req != null) {
                    req.Abort();
                }

                if (state.Handle != null) {
                    state.Handle.Unregister(null);
                }

                ErrorViewerWriter.Write(we, null, LogLevel.Error);
                logToDB(m, false, (int)(we.Status));
                endConnection();
            } catch (Exception e) {
                ErrorViewerWriter.Write(e, null, LogLevel.Error);
                if (req != null) {
                    req.Abort();
                }
                if (state.Handle != null) {
                    state.Handle.Unregister(null);
                }

                // Status 0 marks the message WaitForPing without a log row, because a row is
                // written only when status is above 0.
                logToDB(m, false, 0);
                endConnection();
            }
            if (meditech != null) {
                logEndTrace("asynRequest", meditech.Guid, meditech.DocumentId, meditech.Url);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It unregisters the request-stream wait first so that wait
        /// cannot abort the request later.
        /// </summary>
        private void reqCallback(IAsyncResult result) {
            AsyncState state = result.AsyncState as AsyncState;
            if (state.Handle != null) {
                state.Handle.Unregister(null);
            }

            ERSMeditechMessage meditech = state.Message as ERSMeditechMessage;
            if (meditech != null) {
                logStartTrace("reqCallback", meditech.Guid, meditech.DocumentId, meditech.Url);
            }
            try {
                using (Stream strm = state.Request.EndGetRequestStream(result)) {
                    ERSMeditechMessage verbose = state.Message as ERSMeditechMessage;
                    if (verbose != null) {
                        TraceLogWriter.Write(String.Format("VERBOSE - Sending Meditech message {0} for Document # {1} to Url # {2}.",
                        verbose.Guid, verbose.DocumentId, verbose.Url));
                    }

                    // A stop during a send is turned into a RequestCanceled WebException, so the
                    // catch below marks the message WaitForPing and releases the slot.
                    if (this._stop) {
                        throw new WebException("Event Relay Service is being stopped. Failed to deliver message to URL", WebExceptionStatus.RequestCanceled);
                    }
                    byte[] data = Encoding.UTF8.GetBytes(state.Message.Text);
                    strm.Write(data, 0, data.Length);
                }
                // A fresh wait is registered for the response stage and replaces the finished
                // handle.
                IAsyncResult res = state.Request.BeginGetResponse(new AsyncCallback(respCallback), state);
                     state.Handle = ThreadPool.RegisterWaitForSingleObject(
                          res.AsyncWaitHandle, new WaitOrTimerCallback(timeoutCallback),
                          state, TimeOut, true);

            } catch (WebException we) {
                this._isReachable = false;
                if (state.Request != null) {
                    state.Request.Abort();
                }

                // When timeoutCallback aborted the request, the resulting WebException carries the
                // abort's status; the saved flag reports it as Timeout instead.
                int status = (int)(state.Timeout ? WebExceptionStatus.Timeout : we.Status);
                ErrorViewerWriter.Write(we, null, LogLevel.Error);
                logToDB(state.Message, false, status);
                // The failure ends the chain here, so respCallback never runs for this message and
                // the slot is released now.
                endConnection();
            } catch (Exception e) {
                ErrorViewerWriter.Write(e, null, LogLevel.Error);
                if (state.Request != null) {
                    state.Request.Abort();
                }
                logToDB(state.Message, false, 0);
                endConnection();
            }
            if (meditech != null) {
                logEndTrace("reqCallback", meditech.Guid, meditech.DocumentId, meditech.Url);
            }
        }

        /// <summary>
        /// Last stage of the chain. The finally block logs the outcome and releases the slot
        /// exactly once for the message.
        /// </summary>
        private void respCallback(IAsyncResult result) {
            AsyncState state = result.AsyncState as AsyncState;
            if (state.Handle != null) {
                state.Handle.Unregister(null);
            }

            // Stays 0 when the response cannot be read or its XML fails to parse, because status
            // is assigned only after parsing. Such messages are then marked WaitForPing with no
            // log row.
            int status = 0;
            bool retransmit = false;

            ERSMeditechMessage meditech = state.Message as ERSMeditechMessage;
            if (meditech != null) {
                logStartTrace("respCallback", meditech.Guid, meditech.DocumentId, meditech.Url);
            }
            try {
                using (HttpWebResponse resp = (HttpWebResponse)state.Request.EndGetResponse(result)) {
                    HttpStatusCode code = resp.StatusCode;
                    if ((code == HttpStatusCode.OK) || (code == HttpStatusCode.Accepted) || (code == HttpStatusCode.Created) ||
                        (code == HttpStatusCode.NoContent)) {

                        // A body whose ContentLength is unknown (-1) or 0 is not parsed.
                        if (!state.Message.IsPing && resp.ContentLength > 0) {
                            Stream strm = resp.GetResponseStream();
                            XmlReaderSettings settings = new XmlReaderSettings();
                            // Fragment conformance accepts a body with several top-level elements
                            // or none.
                            settings.ConformanceLevel = ConformanceLevel.Fragment;
                            using (XmlReader r = XmlReader.Create(strm, settings)) {
                                ERSMeditechMessage message = state.Message as ERSMeditechMessage;
                                //For Meditech, parse out the error information to store in the DB.
                                if (message != null) {
                                    // Scans every element and matches names case-insensitively, so
                                    // a later code, msg or err overwrites an earlier one; a code
                                    // that does not parse leaves StatusCode unchanged.
                                    while (r.Read()) {
                                        if (r.NodeType == XmlNodeType.Element) {
                                            //check for status code
                                            if (String.Compare(r.Name, "code", true, CultureInfo.InvariantCulture) == 0) {
                                                long lnum = 0;
                                                if (Int64.TryParse(r.ReadString(), out lnum)) {
                                                    message.StatusCode = lnum;
                                                }
                                            } else if (String.Compare(r.Name, "msg", true, CultureInfo.InvariantCulture) == 0) {
                                                message.ArchivalStatusMessage = r.ReadString();
                                            } else if (String.Compare(r.Name, "err", true, CultureInfo.InvariantCulture) == 0) {
                                                message.ErrorMessage = r.ReadString();
                                            }
                                        }
                                    }

                                } else {
                                    // check for retransmit
                                    if (r.ReadToFollowing("retransmit")) {
                                        int value = 0;
                                        Int32.TryParse(r.ReadString(), out value);
                                        retransmit = value == 1 ? true : false;
                                    }
                                }
                            }
                        }
                    } else {
                        retransmit = false;
                    }
                    // Records the HTTP status for 2xx and non-2xx alike; for example, 202 with
                    // retransmit 1 later becomes Ready.
                    status = (int)resp.StatusCode;
                }
            } catch (XmlException xe) {
                // A parse error is logged but leaves _isReachable unchanged.
                ErrorViewerWriter.Write(xe, null, LogLevel.Error);
                TraceHelper.WriteLine(String.Format("Unable to parse response from host at {0}.", this._serverInfo.Target.Trim()));
            } catch (WebException we) {
                if (state.Request != null) {
                    state.Request.Abort();
                }

                // 4xx and 5xx responses arrive here because EndGetResponse throws, so they are
                // recorded by WebExceptionStatus (ProtocolError) rather than by HTTP code.
                this._isReachable = false;
                status = (int)(state.Timeout ? WebExceptionStatus.Timeout : we.Status);
                ErrorViewerWriter.Write(we, null, LogLevel.Error);
                ERSMeditechMessage tene = state.Message as ERSMeditechMessage;
                if (tene != null) { //Indicates WebException error
                    ErrorViewerWriter.Write(-1, String.Format("Failed on delivery for Meditech message {0} for Document # {1} to Url # {2}. Code: {3}",
                            tene.Guid, tene.DocumentId, tene.Url, we.Status), LogLevel.Error);
                }
            } catch (Exception e) {
                ErrorViewerWriter.Write(e, null, LogLevel.Error);
            } finally {
                // Runs on every outcome of this callback, including parse errors and unexpected
                // exceptions.
                logToDB(state.Message, retransmit, status);
                endConnection();
            }

            if (meditech != null) {
                logEndTrace("respCallback", meditech.Guid, meditech.DocumentId, meditech.Url);
            }
        }

        /// <summary>
        /// A signaled wait (timedOut false) only traces. An expired wait aborts the request, which
        /// makes the pending End call throw inside reqCallback or respCallback.
        /// </summary>
        private void timeoutCallback(Object state, bool timedOut) {
            AsyncState astate = state as AsyncState;
            astate.Timeout = timedOut;

            ERSMeditechMessage meditech = astate.Message as ERSMeditechMessage;
            if (meditech != null) {
                logStartTrace("timeoutCallback", meditech.Guid, meditech.DocumentId, meditech.Url);
            }
            if (timedOut) {
                if (astate.Request != null) {
                    astate.Request.Abort();
                }
            }

            if (meditech != null) {
                logEndTrace("timeoutCallback", meditech.Guid, meditech.DocumentId, meditech.Url);
            }
        }

        /// <summary>
        /// Messages of the Meditech type answered with a 2xx status use the parsed StatusCode and
        /// ignore the retransmit flag. Other outcomes are recorded like any other failed message.
        /// </summary>
        protected virtual void logToDB(ERSDefaultMessage m, bool redeliverOnSuccess, int status) {
            // Example: an ERSMeditechMessage with status 200 goes to logMeditechMessage, while the
            // same message with status -1 or ProtocolError goes to the default path.
            ERSMeditechMessage meditech = m as ERSMeditechMessage;
            if (meditech != null && (status >= 200) && (status < 300)) {
                logMeditechMessage(meditech);
            } else {
                logDefaultERSMessage(m, redeliverOnSuccess, status);
            }
        }

        /// <summary>
        /// Success is decided here by the StatusCode parsed from the response body, not by the HTTP
        /// status. StatusCode 0 means delivered; any other value writes a failure row and sets
        /// WaitForPing. A ping with a nonzero StatusCode changes nothing.
        /// </summary>
        private void logMeditechMessage(ERSMeditechMessage message) {
            logStartTrace("logMeditechMessage", message.Guid, message.DocumentId, message.Url);
            try {
                externaleventlog log = null;
                DefaultERSData data = new DefaultERSData(_datasource);

                // The log row exists only for non-pings, and each later use of it is inside a
                // non-ping branch.
                if (!message.IsPing) {
                    log = new externaleventlog();
                    log.actionnum = message.ActionNum;
                    log.subactionnum = message.SubactionNum;
                    log.logdate = DateTime.Now;
                    log.httpcode = message.StatusCode;
                    log.guid = message.Guid;
                    log.registernum = 0;
                    log.usernum = 0;
                    log.extrainfo1 = message.Url;
                    log.extrainfo2 = message.DocumentId;

                }
                if (message.StatusCode == 0) {
                    if (message.IsPing) {
                        // This overload takes the WaitForPing status and the server ID in place of
                        // an event list, so it affects every waiting message for this server.
                        data.Update(DeliveryStatusReady, DeliveryStatusWaitForPing, _serverInfo.ID);
                    } else {
                        log.logmessage = String.Format("Successfully delivered message to {0}.", this._serverInfo.Target.Trim());
                        data.Update(DeliveryStatusDelivered, message.Events, message.Url);
                        data.Insert(log);
                    }
                } else {
                    if (!message.IsPing) {
                        ErrorViewerWriter.Write(-1, String.Format("An error was returned from Meditech Archival Service. Attempting to log information to database.\nStatus Code: {0} Status Message: {1}\nException Message: {2}", message.StatusCode, message.ArchivalStatusMessage, message.ErrorMessage), LogLevel.Error);
                        string logMessage = String.Empty;
                        // Includes the exception text when err was present; otherwise the row
                        // carries the err value, which may be empty.
                        if (!string.IsNullOrWhiteSpace(message.ErrorMessage)) { //Indicates something caused an exception in the transmission.
                            logMessage = String.Format("Failed to deliver message to {0}.\n Status Message: {1}\n Exception Message: {2}",
                                this._serverInfo.Target.Trim(), message.ArchivalStatusMessage, message.ErrorMessage);
                        } else { //Meditech Archival Service (MAS) returned and error
                            logMessage = String.Format("Failed to deliver message to {0}.\n Status Message: {1}",
                                this._serverInfo.Target.Trim(), message.ErrorMessage);
                        }
                        log.logmessage = logMessage;
                        log.httpcode = message.StatusCode;
                        data.Insert(log);
                        data.Update(DeliveryStatusWaitForPing, message.Events, message.Url);
                    }
                }
            } catch (Exception ex) {
                ErrorViewerWriter.Write(-1, "Failed to write message log information to the database.", LogLevel.Error);
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }
            logEndTrace("logMeditechMessage", message.Guid, message.DocumentId, message.Url);
        }

        /// <summary>
        /// A row is written only for non-pings with a status above 0. Statuses -1 and 0 therefore
        /// change the delivery status silently.
        /// </summary>
        private void logDefaultERSMessage(ERSDefaultMessage m, bool redeliverOnSuccess, int status) {
            logStartTrace("logDefaultERSMessage", m.Guid, 0, m.Url);
            try {
                externaleventlog log = null;
                DefaultERSData data = new DefaultERSData(_datasource);

                if ((status > 0) && !m.IsPing) {
                    log = new externaleventlog();
                    log.actionnum = m.ActionNum;
                    log.subactionnum = m.SubactionNum;
                    log.logdate = DateTime.Now;
                    log.httpcode = status;
                    log.guid = m.Guid;
                    log.registernum = 0;
                    log.usernum = 0;
                    log.extrainfo1 = m.Url;
                    ERSMeditechMessage meditechMessage = m as ERSMeditechMessage;
                    if (meditechMessage != null) {
                        log.extrainfo2 = meditechMessage.DocumentId;
                    }

                }
                if ((status >= 200) && (status < 300)) {
                    if (m.IsPing) {
                        data.Update(DeliveryStatusReady, DeliveryStatusWaitForPing, _serverInfo.ID);
                    } else {
                        // A success whose response asked for retransmit sets the events back to
                        // Ready instead of Delivered.
                        int deliveryStatus = redeliverOnSuccess ? DeliveryStatusReady : DeliveryStatusDelivered;
                        log.logmessage = String.Format("Successfully delivered message to {0}.", this._serverInfo.Target.Trim());

                        data.Update(deliveryStatus, m.Events, m.Url);
                        data.Insert(log);
                    }
                } else {
                    if (!m.IsPing) {
                        // Failed pings update nothing here; ping only clears _isReachable.
                        data.Update(DeliveryStatusWaitForPing, m.Events, m.Url);
                        if (log != null) {
                            log.logmessage = String.Format("Failed to deliver message to {0}.", this._serverInfo.Target.Trim());
                            data.Insert(log);
                        }
                    }
                }
            } catch (Exception ex) {
                ErrorViewerWriter.Write(-1, "Failed to write message log information to the database.", LogLevel.Error);
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }
            logEndTrace("logDefaultERSMessage", m.Guid, 0, m.Url);
        }

        /// <summary>
        /// Blocks while the slot count is at the maximum, checking again on each PulseAll from
        /// endConnection or every 5 s. For example, with maxConnections 4 and four requests in
        /// flight, it waits until one ends.
        /// </summary>
        private bool tryCreateConnection() {
            bool success = false;
            lock (this._sync) {
                // stop is part of the condition here to ensure that we don't keep polling while attempting to exit.
                while (!this._stop && Thread.VolatileRead(ref this._currentConnections) >= this._maxConnections) {
                    Monitor.Wait(this._sync, 5000);
                }

                if (!this._stop) {
                    success = true;
                    Interlocked.Increment(ref this._currentConnections);
                    // Diagnostic only; the increment has already happened.
                    if (this._currentConnections > this._maxConnections) {
                        ErrorViewerWriter.Write(-1, "Current Connections should never exceed Max Connections", LogLevel.Error);
                    }
                }
            }

            return success;
        }

        private void endConnection() {
            lock (this._sync) {
                // The counter is changed inside the lock so that waiters reading it under _sync
                // see a consistent value.
                Interlocked.Decrement(ref this._currentConnections);
                if (this._currentConnections < 0) {
                    ErrorViewerWriter.Write(-1, String.Format("Current Connections should never fall below 0."), LogLevel.Error);
                }

                // Wakes both tryCreateConnection and waitForTermination waiters so they check the
                // count again.
                Monitor.PulseAll(this._sync);
            }
        }

        /// <summary>
        /// Waits under the lock for at most 15 one-second intervals, ending sooner when pulses
        /// bring the count to the target or below. It returns either way, so requests may still be
        /// outstanding afterwards.
        /// </summary>
        private void waitForTermination(int outstandingConnections) {
            lock (this._sync) {
                for (int i = 15; (i > 0) && (Thread.VolatileRead(ref this._currentConnections) > outstandingConnections); i--) {
                    Monitor.Wait(this._sync, 1000);
                }
            }
        }
        #endregion

    }
}
