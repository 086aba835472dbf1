/*
 * Carries a batch's processing figures into a processor-scoped notifier and exposes them as
 * template tokens. ProcessorNotificationParameters holds every token value as a string, converting
 * numeric inputs when built from its long-taking constructor. ProcessorNotifier takes the session
 * and those parameters, sets its process scope to Processor and takes its Scope from the
 * parameters. PopulateTokenMap then adds one TokenMap entry per percent-letter token, pairing each
 * with the matching parameter string, and reports success or failure as a bool.
 */
using System;

using Meldanix.Core;
using Meldanix.Core.Notifications;
using Meldanix.Types;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Notifications;

using Meldanix.Logging;
using Meldanix;

using Microsoft.Extensions.Logging;

namespace Meldanix.Core.ProcessorNotifications
{
    /// <summary>
    /// The fields are strings so they can go straight into the token map, and each starts empty, so
    /// a field left unset maps its token to an empty string rather than null.
    /// </summary>
    public class ProcessorNotificationParameters
    {
        public string batchDate = "";
        public string batchNum = "";
        public string batchName = "";
        public string parseFileName = "";
        public string batchStatus = "";
        public string filesProcessed = "";
        public string warningCount = "";
        public string errorCount = "";
        public string documentCount = "";
        public string pageCount = "";
        public string recordCount = "";
        public string username = "";

        /// <summary>
        /// notificationScope becomes the notifier's Scope. These defaults hold when the
        /// parameterless constructor is used.
        /// </summary>
        public long notificationScope = 99;
        public long parseFileNum = -1;

        public ProcessorNotificationParameters()
        {
        }

        public ProcessorNotificationParameters(ProcessorNotificationParameters copy)
        {
            this.batchDate = copy.batchDate;
            this.batchNum = copy.batchNum;
            this.batchName = copy.batchName;
            this.parseFileName = copy.parseFileName;
            this.batchStatus = copy.batchStatus;
            this.filesProcessed = copy.filesProcessed;
            this.warningCount = copy.warningCount;
            this.errorCount = copy.errorCount;
            this.documentCount = copy.documentCount;
            this.pageCount = copy.pageCount;
            this.recordCount = copy.recordCount;
            this.username = copy.username;
        }
        /// <summary>
        /// Status and counts are stored through ToString, so _errorCount 3 becomes "3".
        /// _parseFileNum and _notificationScope stay as long because they are never token values.
        /// </summary>
        public ProcessorNotificationParameters(long _parseFileNum, long _notificationScope,
            string _batchDate, long _batchNum, string _batchName, string _parseFileName,
            long _batchStatus, long _warningCount, long _errorCount, long _documentCount, long _pageCount, 
            long _recordCount, string _username, string _filesProcessed)
        {
            this.batchDate = _batchDate;
            this.batchNum = _batchNum.ToString();
            this.batchName = _batchName;
            this.parseFileName = _parseFileName;
            this.batchStatus = _batchStatus.ToString();
            this.filesProcessed = _filesProcessed;
            this.warningCount = _warningCount.ToString();
            this.errorCount = _errorCount.ToString();
            this.documentCount = _documentCount.ToString();
            this.pageCount = _pageCount.ToString();
            this.recordCount = _recordCount.ToString();
            this.username = _username;
            this.notificationScope = _notificationScope;
            this.parseFileNum = _parseFileNum;
        }
    }

    public class ProcessorNotifier : NotifierBase
    {
        internal Session session { get; set; }

        /// <summary>
        /// This stays null when the single-argument constructor is used. PopulateTokenMap reads it
        /// without a check, so its first Add then throws and the method returns false.
        /// </summary>
        private ProcessorNotificationParameters notificationParams;

        /// <summary>
        /// Each token is a percent sign followed by one letter. PopulateTokenMap pairs each of the
        /// twelve with one parameter field, so "%D" gets batchDate and "%T" gets documentCount.
        /// </summary>
        internal class ProcessorNotificationTokens
        {
            public static string ProcessDate = "%D";
            public static string ParsefileName = "%P";
            public static string BatchName = "%N";
            public static string BatchNum = "%B";
            public static string FilesProcessed = "%F";
            public static string BatchStatus = "%S";
            public static string ErrorCount = "%E";
            public static string WarningCount = "%W";
            public static string TotalDocuments = "%T";
            public static string TotalPages = "%G";
            public static string TotalRecords = "%R";
            public static string UserName = "%U";
        }

        public ProcessorNotifier(Session session)
        {
            this.session = session;
            // No parameters are supplied here, so Scope keeps whatever value the base class gives
            // it.
            ProcessScope = NotificationProcessScope.Processor;
        }

        public ProcessorNotifier(Session _session, ProcessorNotificationParameters _notificationParams)
        {
            this.session = _session;
            this.notificationParams = _notificationParams;
            ProcessScope = NotificationProcessScope.Processor;
            // Scope comes from the parameters, so a parameter object built with the parameterless
            // constructor gives a Scope of 99 here.
            Scope = this.notificationParams.notificationScope;
        }

        public override bool PopulateTokenMap()
        {
            bool success = true;

            // The entries are added one after another, so if one Add throws, the entries before it
            // have already been added.
            try
            {
                TokenMap.Add(ProcessorNotificationTokens.ProcessDate, this.notificationParams.batchDate);
                TokenMap.Add(ProcessorNotificationTokens.ParsefileName, this.notificationParams.parseFileName);
                TokenMap.Add(ProcessorNotificationTokens.BatchName, this.notificationParams.batchName);
                TokenMap.Add(ProcessorNotificationTokens.BatchNum, this.notificationParams.batchNum);
                TokenMap.Add(ProcessorNotificationTokens.BatchStatus, this.notificationParams.batchStatus);
                TokenMap.Add(ProcessorNotificationTokens.ErrorCount, this.notificationParams.errorCount);
                TokenMap.Add(ProcessorNotificationTokens.WarningCount, this.notificationParams.warningCount);
                TokenMap.Add(ProcessorNotificationTokens.TotalDocuments, this.notificationParams.documentCount);
                TokenMap.Add(ProcessorNotificationTokens.TotalPages, this.notificationParams.pageCount);
                TokenMap.Add(ProcessorNotificationTokens.TotalRecords, this.notificationParams.recordCount);
                TokenMap.Add(ProcessorNotificationTokens.UserName, this.notificationParams.username);
                TokenMap.Add(ProcessorNotificationTokens.FilesProcessed, this.notificationParams.filesProcessed);
            }
            catch (Exception e)
            {
                // The exception is logged at Error level with a null second argument, and the
                // method returns false instead of rethrowing, so callers must check the return
                // value.
                ErrorViewerWriter.Write(e, null, LogLevel.Error);
                success = false;
            }
            return success;
        }
    }
}
