using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Workflow.Common.Flags;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a script item.
    /// </summary>
    [RepositoryItem(RepositoryItemType.VBScript)]
    public class VBScript : RepositoryItem<vbscripttable>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VBScript"/> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="itemType">The type of repository item.</param>
        /// <param name="itemData">The data for the repository item.</param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public VBScript(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, vbscripttable.Columns.VBSCRIPTNUM, vbscripttable.Columns.VBSCRIPTNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        { }

        /// <summary>
        /// Gets the life cycle associated to this script.
        /// </summary>
        public WFLifeCycle LifeCycle => WFLifeCycle.FromID(Repository, new ItemID(RepositoryItemType.LifeCycle, dataObject.lcnum));

        /// <summary>
        /// Gets a value indicating if this instance is a workflow script.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is a workflow script; otherwise, <c>false</c>.
        /// </value>
        public bool IsWorkflowScript => !FlagUtility.IsFlagSet(dataObject.flags, VBScriptFlags.IsBusinessRuleEngineScript);

        /// <summary>
        /// Gets a value indicating whether this instance is a legacy C# script created
        /// inside the core application.
        /// </summary>
        public bool IsLegacyCoreScript => GetIsLegacyCoreScript();

        /// <summary>
        /// Gets a value indicating if this instance is to be executed in the core.
        /// </summary>
        public bool ExecuteInCore => FlagUtility.IsFlagSet(dataObject.flags, VBScriptFlags.ExecuteInCore);

        /// <summary>
        /// Returns the vb script with the corresponding id, if it exists in the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="id">The vbscript id.</param>
        /// <returns>If the vbscript exists, the vbscript object; otherwise, null.</returns>
        public static VBScript FromID(Repository repository, ItemID id)
        {
            VBScript vbscript;
            return repository.TryGetRepositoryItem<VBScript>(id, out vbscript) ? vbscript : null;
        }

        /// <summary>
        /// Returns the VB Script with the corresponding id, if it exists in the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="id">The VB script id.</param>
        /// <param name="cancellation">A cancellation token for the asynchronous call.</param>
        /// <returns>If the user exists, the VB Script object; otherwise, null.</returns>
        public static Task<VBScript> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
        {
            return repository.TryGetRepositoryItemAsync<VBScript>(id, cancellation);
        }

        /// <inheritdoc/>
        protected internal override void RefreshDataObjectImpl(RepositoryItemData itemData)
        {
            base.RefreshDataObjectImpl(itemData);
            // Clearing the cached result after new data loads makes the next IsLegacyCoreScript
            // call analyse the new script text.
            _isLegacyCoreScript = null;
        }

        private bool GetIsLegacyCoreScript()
        {
            // Unlocked fast path; the result is computed at most once per loaded script text.
            bool? isLegacyCoreScript = _isLegacyCoreScript;
            if (!isLegacyCoreScript.HasValue)
            {
                lock (dgx)
                {
                    // Rechecked under the lock because another thread may have finished the
                    // analysis while this one waited.
                    isLegacyCoreScript = _isLegacyCoreScript;
                    if (!isLegacyCoreScript.HasValue)
                    {
                        bool result = false;
                        try
                        {
                            // Perform analysis to determine if script is a C# legacy core script
                            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(dataObject.vbscript)))
                            using (StreamReader sr = new StreamReader(ms, Encoding.UTF8))
                            {
                                bool inFunctionMain = false;

                                // Set before scanning so that a script with no matching line, or a
                                // regex timeout after this point, yields false.
                                result = false;
                                while (!sr.EndOfStream)
                                {
                                    string nextLine = sr.ReadLine();

                                    // Blank lines are skipped before any regex runs, so they never
                                    // end or mark function Main.
                                    if (string.IsNullOrWhiteSpace(nextLine))
                                    {
                                        continue;
                                    }

                                    // (ScriptAPI.CoreSession) OR (DMCoreX) found in the script body then we have a
                                    // legacy script because we want to reject scripts that are not actually using the API functionality
                                    if (_rxScriptApiDmcorexPattern.IsMatch(nextLine))
                                    {
                                        // A reference to either core API name anywhere, even
                                        // before function Main, ends the scan as legacy.
                                        result = true;
                                        break;
                                    }

                                    // precheck if we're not currently in a function and we have found a function main
                                    if (!inFunctionMain && _rxFunctionMainPattern.IsMatch(nextLine))
                                    {
                                        // The line that opens Main is not itself checked for body
                                        // content.
                                        inFunctionMain = true;
                                    }
                                    else if (inFunctionMain)
                                    {
                                        // Check if we found the end of function main then stop checking the rest of the script cause
                                        // we don't need to check its corpostate is legacy script
                                        string strippedLine = nextLine.Trim();
                                        // Lines starting with a single quote are comments and do
                                        // not count as code inside Main.
                                        if (strippedLine.Length == 0 || strippedLine[0] == '\'')
                                        {
                                            continue;
                                        }

                                        if (_rxEndFunctionPattern.IsMatch(nextLine))
                                        {
                                            // Leaving Main resumes scanning, so a later Main or
                                            // API reference can still mark the script.
                                            inFunctionMain = false;
                                            continue;
                                        }

                                        // any words inside the function definition main is deemed as an legacy script
                                        result = true;
                                        break;
                                    }
                                }
                            }
                        }
                        catch (RegexMatchTimeoutException) { } // just bail if we're taking too long
                        _isLegacyCoreScript = isLegacyCoreScript = result;
                    }
                }
            }

            // The local copy always has a value here, since either the analysis set it or another
            // thread did under the lock; a refresh that clears the field meanwhile does not affect it.
            return isLegacyCoreScript.Value;
        }

        private static readonly Func<vbscripttable, long> fnGetID = (o) => o.vbscriptnum;
        private static readonly Action<vbscripttable, long> fnSetID = (o, v) => o.vbscriptnum = v;

        private static readonly Func<vbscripttable, string> fnGetName = (o) => o.vbscriptname;
        private static readonly Action<vbscripttable, string> fnSetName = (o, v) => o.vbscriptname = v;

        /// <summary>
        /// Each pattern has a one-second match timeout, which the analysis catches instead of
        /// letting it escape.
        /// </summary>
        private static readonly Regex _rxScriptApiDmcorexPattern = new("(ScriptAPI\\.CoreSession)|(DMCoreX)", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant, TimeSpan.FromSeconds(1));
        /// <summary>
        /// The prefix excludes single quotes, so a commented-out Function Main line does not open
        /// Main.
        /// </summary>
        private static readonly Regex _rxFunctionMainPattern = new("^[\\t ]*[^']*[\\t ]*Function[\\t ]+Main", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant, TimeSpan.FromSeconds(1));
        /// <summary>
        /// Not anchored, so any line containing End Function closes Main, including text later on
        /// the line.
        /// </summary>
        private static readonly Regex _rxEndFunctionPattern = new("End[\\t ]+Function", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant, TimeSpan.FromSeconds(1));

        /// <summary>
        /// Null means not yet analysed for the current script text.
        /// </summary>
        private bool? _isLegacyCoreScript;
    }
}
