/*
 * Wraps one row of the diagnostics privilege table, which grants a user logging rights until an
 * expiry time. AddLoggingToken fills one shared data object and inserts it once per chunk of the
 * comma-separated log list, each chunk at most 255 characters, all with the same create date.
 * GetMostRecentActiveLoggingTokens reads the user's unexpired rows newest first and keeps only
 * those sharing the latest create date, so every chunk of the newest grant comes back together.
 * GetUserConsoleTokenPrivileges then parses their "name:level" entries into one dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;
using Meldanix.Types.Emit;
using ISession = Meldanix.ISession;

namespace Meldanix.Core.OnDemandDiagnostics
{
    [ElementClass(ElementSerialization.OnlyByAttribute)]
    public class SessionDiagnosticsPrivilegeToken
    {
        private static readonly IQuery _getActiveTokens = Select.From<oddlogpriventry>().
            Where.Column(oddlogpriventry.Columns.USERNUM).Equals.Value.
            And.Column(oddlogpriventry.Columns.EXPIREDATE).GreaterThan.Value.
            OrderDescendingBy.Column(oddlogpriventry.Columns.CREATEDATE).EndQuery;

        /// <summary>
        /// Wraps the given row as is, so property writes change that row object.
        /// </summary>
        public SessionDiagnosticsPrivilegeToken(oddlogpriventry dataObject)
        {
            this.dataObject = dataObject;
        }

        /// <summary>
        /// Starts from a new row, as AddLoggingToken does before filling it in.
        /// </summary>
        public SessionDiagnosticsPrivilegeToken()
        {
            this.dataObject = new oddlogpriventry();
        }

        /// <summary>
        /// Every property reads and writes through this object, so it is what gets inserted.
        /// </summary>
        internal oddlogpriventry dataObject { get; private set; }

        [ElementField]
        public Int64 UserNum
        {
            get => dataObject.usernum;
            set => dataObject.usernum = value;
        }

        [ElementField]
        public Int64 AuthorizingUserNum
        {
            get => dataObject.createdusernum;
            set => dataObject.createdusernum = value;
        }

        [ElementField]
        public DateTime CreateDate
        {
            get => dataObject.createdate;
            set => dataObject.createdate = value;
        }

        [ElementField]
        public DateTime ExpireDate
        {
            get => dataObject.expiredate;
            set => dataObject.expiredate = value;
        }

        [ElementField]
        public Int64 MinutesDuration
        {
            get => dataObject.maxtime;
            set => dataObject.maxtime = value;
        }

        [ElementField]
        public String ModuleName
        {
            get => dataObject.modulename;
            set => dataObject.modulename = value;
        }

        /// <summary>
        /// Comma-separated "name:level" entries, parsed by GetUserConsoleTokenPrivileges.
        /// </summary>
        [ElementField]
        public String Privileges
        {
            get => dataObject.settingvalue;
            set => dataObject.settingvalue = value;
        }

        /// <summary>
        /// Cast both ways with no range check, so any stored number round-trips even if no member
        /// has that value.
        /// </summary>
        [ElementField]
        public SessionDiagnosticsFlags Flags
        {
            get => (SessionDiagnosticsFlags)dataObject.flags;
            set => dataObject.flags = (long)value;
        }

        public void Initialize(String dataSourceName)
        {
        }

        public static IEnumerable<SessionDiagnosticsPrivilegeToken> GetMostRecentActiveLoggingTokens(ISession session)
        {
            var rdos = new DatabaseContext(session.DataSourceName).Execute(_getActiveTokens, new object[] {session.User.ID, DateTime.Now});
            // Placeholder only; the first row always overwrites it before it is compared.
            var createDate = DateTime.Now;
            var first = true;
            var retval = new List<SessionDiagnosticsPrivilegeToken>();
            foreach (var rdo in rdos)
            {
                var token = rdo.GetDataObject<oddlogpriventry>();
                if (first)
                {
                    createDate = token.createdate;
                    first = false;
                }
                // Rows arrive newest first, so the first different create date ends the newest
                // grant; rows dated 10:05, 10:05, 09:00 give the two 10:05 tokens.
                if (createDate != token.createdate)
                    break;
                retval.Add(new SessionDiagnosticsPrivilegeToken(token));
            }

            return retval;
        }

        /// <summary>
        /// Merges the newest grant's entries; the first entry for a name wins, so
        /// "WorkView:3,Workflow:2,WorkView:5" gives WorkView 3 and Workflow 2.
        /// </summary>
        public static Dictionary<String, Int64> GetUserConsoleTokenPrivileges(ISession session)
        {
            var retval = new Dictionary<String, Int64>();
            const String pattern = @"^(\S+):(\d+)$";

            foreach (var loggingToken in SessionDiagnosticsPrivilegeToken.GetMostRecentActiveLoggingTokens(session))
            {
                if (!String.IsNullOrWhiteSpace(loggingToken.Privileges))
                {
                    foreach (var privilege in loggingToken.Privileges.Split(','))
                    {
                        // Entries with spaces, such as " Workflow:2" after ", ", fail the match
                        // and are dropped; "a:b:3" matches but Split gives level "b", which fails
                        // to parse.
                        Match m = Regex.Match(privilege, pattern);
                        if (m.Success)
                        {
                            String loggingType = privilege.Split(':')[0];
                            String stringLoggingLevel = privilege.Split(':')[1];
                            Int64 int64LoggingLevel = 0;
                            // Digit strings too large for Int64 fail TryParse and are skipped.
                            if (Int64.TryParse(stringLoggingLevel, out int64LoggingLevel) && !retval.ContainsKey(loggingType))
                                retval.Add(loggingType, int64LoggingLevel);
                        }
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Expiry is create date plus the minutes, e.g. 30 minutes after now; a zero duration
        /// expires at once, so the active-token query never returns it.
        /// </summary>
        public static SessionDiagnosticsPrivilegeToken AddLoggingToken(ISession session, Int64 usernum, Int64 minutesDuration, String moduleName, String logNames, Int64 logVerbosity)
        {
            var retval = new SessionDiagnosticsPrivilegeToken();

            retval.UserNum = usernum;
            retval.AuthorizingUserNum = session.User.ID;
            retval.CreateDate = DateTime.Now;
            retval.MinutesDuration = minutesDuration;
            var expirationDate = retval.CreateDate.AddMinutes(minutesDuration);
            retval.ExpireDate = expirationDate;
            retval.Flags = (SessionDiagnosticsFlags)logVerbosity;
            retval.ModuleName = moduleName;

            var dbCtx = new DatabaseContext(session.DataSourceName);
            // Zero duration inserts one row with Privileges left unset and never reads logNames;
            // otherwise an empty logNames inserts nothing but still returns the token.
            if (minutesDuration == 0)
                dbCtx.Insert(retval.dataObject);
            else
            {
                var nextPackage = logNames;
                // Each pass changes only Privileges on the same object, so the returned token
                // holds the last chunk.
                while (nextPackage.Length > 0)
                {
                    retval.Privileges = makePrivilegesPackage(ref nextPackage);
                    dbCtx.Insert(retval.dataObject);
                }
            }

            return retval;
        }

        /// <summary>
        /// Cuts at the last comma at or before index 255 and drops it; a 300-character list with
        /// commas at 250 and 260 yields 250 characters, leaving the last 49 for the next pass.
        /// Throws when the first 256 characters hold no comma.
        /// </summary>
        private static String makePrivilegesPackage(ref String logNames)
        {
            var retval = logNames;
            if (retval.Length > 255)
            {
                var indexToSplit = retval.LastIndexOf(',', 255);
                if (indexToSplit == -1)
                    throw new Exception("Invalid Session Diagnostics log name sequence");

                logNames = retval.Substring(indexToSplit + 1);
                retval = retval.Substring(0, indexToSplit);
            }
            else
                logNames = String.Empty;

            return retval;
        }
    }
}
