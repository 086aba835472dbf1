using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Xml.Linq;
using Meldanix.Integrations.Fax.Interfaces;

namespace Meldanix.Integrations.Fax
{
    /// <summary>
    /// The fax connector's rules (faxrules.xml) and the state of their run: the fax server's
    /// ExecuteRules runs each rule over the faxes of its permitted users, and hands the faxes a
    /// rule claims to the pending archive with the rule's archive settings. Once started, the
    /// engine polls the fax server once a minute and archives the pending faxes to the DMS,
    /// marking each fax archived.
    /// </summary>
    public class RulesEngine
    {
        /// <summary>How often a started engine polls the fax server.</summary>
        private const int PollIntervalMilliseconds = 60000;

        private readonly IFaxServer _faxServer;
        private readonly OnBaseServer _dmsServer;
        private readonly object _timerLock = new object();
        private readonly object _pollLock = new object();
        private Timer _timer;
        private string _activity;

        public delegate void ActivityChangedEventHandler(object sender, EventArgs e);

        /// <summary>Raised with the new activity text as sender each time it changes.</summary>
        public event ActivityChangedEventHandler ActivityChanged;

        public RulesEngine(IFaxServer faxServer, OnBaseServer dmsServer, FaxConnectorServiceConfiguration configuration)
        {
            _faxServer = faxServer;
            _dmsServer = dmsServer;
            Configuration = configuration;
        }

        public FaxConnectorServiceConfiguration Configuration { get; }

        public List<FaxRule> Rules { get; } = new List<FaxRule>();

        public RulesEngineStatus Status { get; } = new RulesEngineStatus();

        /// <summary>Set to stop the current run after the user being processed.</summary>
        public bool AbortProcessing { get; set; }

        /// <summary>
        /// The faxes waiting to be archived, each batch with the archive settings of the rule that
        /// claimed it.
        /// </summary>
        public ConcurrentQueue<KeyValuePair<object, List<IFax>>> PendingArchive { get; } = new ConcurrentQueue<KeyValuePair<object, List<IFax>>>();

        /// <summary>What the engine last did.</summary>
        public string Activity
        {
            get { return _activity; }
            set
            {
                _activity = value;
                ActivityChanged?.Invoke(value, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Replaces the rules with those of a faxrules.xml file: under its root, one Rule element a
        /// rule (attributes Name and DocumentTypeID, the document type its faxes are archived to),
        /// holding a Permitted element for each user or group it applies to (attributes ID and
        /// ParentID as the fax server's permission objects have them, and Name) and a Condition
        /// element for each fax property value it tests (attributes Property and Value).
        /// </summary>
        public void LoadRules(string path)
        {
            Rules.Clear();
            foreach (XElement element in XDocument.Load(path).Root.Elements("Rule"))
            {
                var rule = new FaxRule
                {
                    Name = (string)element.Attribute("Name"),
                    ArchivalInfo = (long)element.Attribute("DocumentTypeID")
                };
                foreach (XElement permitted in element.Elements("Permitted"))
                {
                    rule.Permissions.Permitted.Add(new PermissionObject((string)permitted.Attribute("Name"),
                        (string)permitted.Attribute("ID") ?? string.Empty, (string)permitted.Attribute("ParentID") ?? string.Empty));
                }
                foreach (XElement condition in element.Elements("Condition"))
                {
                    rule.Conditions[(string)condition.Attribute("Property")] = (string)condition.Attribute("Value");
                }
                Rules.Add(rule);
            }
        }

        public void AddToPendingArchive(object archivalInfo, List<IFax> faxes)
        {
            PendingArchive.Enqueue(new KeyValuePair<object, List<IFax>>(archivalInfo, faxes));
        }

        /// <summary>Starts polling at once and then once per interval; a started engine stays as it is.</summary>
        public void Start()
        {
            lock (_timerLock)
            {
                AbortProcessing = false;
                if (_timer == null)
                {
                    _timer = new Timer(poll, null, 0, PollIntervalMilliseconds);
                }
            }
        }

        /// <summary>Stops polling; a run under way stops after the user or fax being processed.</summary>
        public void Stop()
        {
            lock (_timerLock)
            {
                AbortProcessing = true;
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
            }
        }

        private void poll(object state)
        {
            // A poll still under way when the next tick comes makes that tick pass.
            if (!Monitor.TryEnter(_pollLock))
            {
                return;
            }

            try
            {
                if (AbortProcessing)
                {
                    return;
                }

                Status.Action = RulesEngineAction.Polling;
                Activity = "Polling the fax server.";
                _faxServer.ExecuteRules(this);

                Status.Action = RulesEngineAction.Archiving;
                archivePending();
                Activity = string.Format("{0} faxes archived.", Status.SinceLastPollFaxesArchived);
            }
            catch (Exception e)
            {
                Diagnostics.Log.WriteEntry(string.Format("Fax poll failed:\nMessage:\n{0}", e.Message), EventLogEntryType.Error,
                                           (int)DiagnosticEventLogCodes.FAILED_POLL);
            }
            finally
            {
                Status.Action = RulesEngineAction.Idle;
                Monitor.Exit(_pollLock);
            }
        }

        /// <summary>
        /// Archives the pending faxes and marks each one archived. A fax that fails, or that is
        /// left when processing is aborted, stays unmarked, so a later poll claims it again.
        /// </summary>
        private void archivePending()
        {
            KeyValuePair<object, List<IFax>> batch;
            while (PendingArchive.TryDequeue(out batch))
            {
                foreach (IFax fax in batch.Value)
                {
                    try
                    {
                        if (!AbortProcessing)
                        {
                            _dmsServer.Archive(batch.Key, fax);
                            fax.Mark();
                            Status.SinceLastPollFaxesArchived++;
                        }
                    }
                    catch (Exception e)
                    {
                        Diagnostics.Log.WriteEntry(string.Format("Failed to archive fax {0}:\nMessage:\n{1}", fax.Handle, e.Message), EventLogEntryType.Error,
                                                   (int)DiagnosticEventLogCodes.FAILED_ARCHIVE_FAX);
                    }
                    finally
                    {
                        fax.Dispose();
                    }
                }
            }
        }
    }
}
