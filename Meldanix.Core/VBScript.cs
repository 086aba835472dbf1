/*
 * Represents a stored VBScript row of a data source, with its ID, name, raw text, flags, API
 * security ID and lifecycle ID. It also builds an expanded text in which include lines are
 * replaced by the referenced scripts' text. Expansion is recursive and looks scripts up in the
 * per-data-source list from GetVBScripts, which CoreUtility caches under CacheKey.VBScriptList and
 * fills through load. It tracks the chain of scripts being expanded so that cycles stop.
 * GetVBScriptsForUser skips that cache and queries the data access service directly.
 */
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.Public;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace Meldanix.Core
{
    public class VBScript : CoreDataObjectContainerDataSourceBased<vbscripttable>, IDataIndexed, IDataIndexedById, IDataIndexedByName, IVBScript
    {
        /// <summary>
        /// Allows the VBScript to be included in another VBScript by
        /// ID, using the syntax <<ScriptInclude: {ID}>>
        /// </summary>
        private const string SCRIPT_INCLUDE_ID = "<<ScriptInclude:";
        /// <summary>
        /// Allows the VBScript to be included in another VBScript by
        /// Name, using the syntax <<ScriptIncludeName: {ScriptName}>>
        /// </summary>
        private const string SCRIPT_INCLUDE_NAME = "<<ScriptIncludeName:";

        /// <summary>
        /// Bits stored in the row's flags field; Flags reads and writes the whole field, and
        /// ExecuteInCore tests this one bit.
        /// </summary>
        [Flags]
        public enum ScriptFlags : long
        {
            
            /// <summary>
            /// If set, the script will be run in the server module.
            /// </summary>
            ExecuteInCore = 0b1000000
        }

        public VBScript()
        {
        }

        public virtual long ID
        {
            get { return dataObject.vbscriptnum; }
            set { dataObject.vbscriptnum = value; }
        }

        public virtual string Name
        {
            get { return dataObject.vbscriptname; }
            set { dataObject.vbscriptname = value; }
        }


        /// <summary>
        /// Cache for ExpandedVBScript; an empty value means it has not been built yet.
        /// </summary>
        private string _expandedScript = string.Empty;
        private object _lock = new object();

        /// <summary>
        /// Uses a double-checked lock so that concurrent first readers expand only once. Once
        /// non-empty, the text is kept for the object's life, so setting RawVBScript later does not
        /// change it. An expansion that comes out empty is rebuilt on every read.
        /// </summary>
        public virtual string ExpandedVBScript
        {
            get
            {
                if (String.IsNullOrEmpty(_expandedScript))
                {
                    lock (_lock)
                    {
                        if (String.IsNullOrEmpty(_expandedScript))
                        {
                            _expandedScript = this.parseAndAddIncludes(this.RawVBScript);
                        }
                    }
                }
                return _expandedScript;
            }
        }
        public bool ExecuteInCore
        {
            get { return dataObject.flags.IsFlagSet(ScriptFlags.ExecuteInCore); }
        }



        public virtual string RawVBScript
        {
            get { return dataObject.vbscript; }
            set { dataObject.vbscript = value; }
        }

        public virtual ScriptFlags Flags
        {
            get { return (ScriptFlags)dataObject.flags; }
            set { dataObject.flags = Convert.ToInt64( value ); }
        }

        public virtual long ApiSecurityId
        {
            get { return dataObject.apisecuritynum; }
            set { dataObject.apisecuritynum = value; }
        }

        public virtual long LifecycleId
        {
            get { return dataObject.lcnum; }
            set { dataObject.lcnum = value; }
        }
        /// <summary>
        /// Starts the chain with this script's own ID, so a script that includes itself, directly
        /// or through others, is caught.
        /// </summary>
        private string parseAndAddIncludes(string code)
        {
            return this.parseAndAddIncludes(code, new HashSet<long> { this.ID });
        }

        /// <summary>
        /// Copies the code line by line and ends every line with CRLF, whatever its original
        /// ending. A trimmed line that starts with an include prefix, in any case, is replaced by
        /// the included script's expanded text wrapped in CRLFs. Any text after the closing
        /// &gt;&gt; is dropped.
        /// </summary>
        private string parseAndAddIncludes(string code, HashSet<long> active)
        {
            System.Text.StringBuilder sb = new StringBuilder(code.Length);
            string line = null;
            using (StringReader sr = new StringReader(code))
            {

                while ((line = sr.ReadLine()) != null)
                {
                    string tmpString = line.Trim();
                    // The ID prefix is tested first; it cannot match a name include because the
                    // character after Include differs.
                    if(tmpString.CaseInsensitiveStartsWith(SCRIPT_INCLUDE_ID)) // we've got one!
                    {
                        // Takes the text between the prefix and the first >>; if there is no >>,
                        // IndexOf gives -1 and Substring throws. Example: in <<ScriptInclude: 42>>
                        // the >> sits at 19, so Substring(16, 3) gives " 42", which
                        // Convert.ToInt64 parses as 42.
                        long endIndex = tmpString.IndexOf(">>");
                        tmpString = tmpString.Substring(SCRIPT_INCLUDE_ID.Length, (int)endIndex - SCRIPT_INCLUDE_ID.Length);
                        long incId = Convert.ToInt64(tmpString);
                        VBScript includedScript = VBScript.GetVBScripts(this.DataSourceName).Find(incId);
                        // Add fails when the ID is already in the current chain, which would
                        // otherwise make expansion loop. The ID is removed after its text is
                        // inserted, so the same script may still be included twice side by side.
                        if (!active.Add(includedScript.ID))
                            throw new InvalidOperationException("Script " + includedScript.ID + " includes itself.");
                        sb.Append("\r\n").Append(this.parseAndAddIncludes(includedScript.RawVBScript, active)).Append("\r\n");
                        active.Remove(includedScript.ID);
                    }
                    else if(tmpString.CaseInsensitiveStartsWith(SCRIPT_INCLUDE_NAME)) // we've got one!
                    {
                        long endIndex = tmpString.IndexOf(">>");
                        // The name keeps any spaces after the colon and is passed to Find
                        // unchanged.
                        tmpString = tmpString.Substring(SCRIPT_INCLUDE_NAME.Length, (int)endIndex - SCRIPT_INCLUDE_NAME.Length);
                        string incName = tmpString;
                        VBScript includedScript = VBScript.GetVBScripts(this.DataSourceName).Find(incName);
                        if (!active.Add(includedScript.ID))
                            throw new InvalidOperationException("Script " + includedScript.ID + " includes itself.");
                        sb.Append("\r\n").Append(this.parseAndAddIncludes(includedScript.RawVBScript, active)).Append("\r\n");
                        active.Remove(includedScript.ID);
                    }
                    else
                    {
                        sb.Append(line).Append("\r\n");
                    }
                    
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Shared by all instances. It hands load to CoreUtility, which fills and caches the list
        /// per data source.
        /// </summary>
        static DatasourceLoader<VBScriptList> _loader = new DatasourceLoader<VBScriptList>(VBScript.load);
        /// <summary>
        /// Retrieves a list of all available VBScripts present in the Data Source
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <returns></returns>
        public static VBScriptList GetVBScripts(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection<VBScriptList>(datasourceName, _loader, CacheKey.VBScriptList);
        }
        /// <summary>
        /// Loads the vbscripts from the database
        /// </summary>
        /// <param name="dsn"></param>
        /// <returns></returns>
        private static VBScriptList load(string dsn)
        {
            // Resolves the registered data access service and creates an accessor for the given
            // data source before loading.
            return Data.VbScriptDataAccessRegistry.Instance.GetService().Create(dsn).GetMiroRio();
        }

        /// <summary>
        /// Searches the cached list from GetVBScripts rather than querying the data source.
        /// </summary>
        public static VBScript FromID(string datasourceName, long id)
        {
            return GetVBScripts(datasourceName).Find(id);
        }

        /// <summary>
        /// Queries the data access service on every call instead of using the cached list.
        /// </summary>
        public static VBScriptList GetVBScriptsForUser(string DataSourceName, long userID) {
            return Data.VbScriptDataAccessRegistry.Instance.GetService().Create(DataSourceName).GetAllVBScriptsForUser(userID);
        }
    }

    /// <summary>
    /// A list containing VBScripts
    /// </summary>
    public class VBScriptList : DataObjectList<VBScript>
    {
    }
}
