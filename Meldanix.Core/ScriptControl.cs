using System;
using System.Runtime.InteropServices;
using Meldanix.Logging;
using Meldanix.Public;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core
{
    public class ScriptControl : IDisposable
    {
        #region Constants

        /// <summary>
        /// This is the default amount of time a script should execute for
        /// before timing out.
        /// </summary>
        private const int DefaultTimeout = 120000;

        /// <summary>
        /// This is the default language that is used for by a scripting host.
        /// </summary>
        private const string DefaultLanguage = "VBScript";
        #endregion

        #region Member Variables

        /// <summary>
        /// The COM object is owned here and released only by Dispose or the finalizer.
        /// </summary>
        private MSScriptControl.ScriptControl _scriptControl;
        private bool _disposed;
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public ScriptControl()
        {
            // The control is created from its COM class ID, so it must be registered on the
            // machine or the constructor throws.
            _scriptControl = (MSScriptControl.ScriptControl)Activator.CreateInstance(Marshal.GetTypeFromCLSID
                (new Guid("0E59F1D5-1FBE-11D0-8FF2-00A0D10038BC")));
            // UI is off by default so scripts cannot block an unattended run with dialogs; AllowUI
            // can turn it back on.
            _scriptControl.AllowUI = false;
            _scriptControl.UseSafeSubset = false;
            // In milliseconds, so scripts time out after 120 seconds by default.
            _scriptControl.Timeout = DefaultTimeout;
            _scriptControl.Language = DefaultLanguage;
        }

        /// <summary>
        /// Used to tell MSScriptControl to reload SiteUtilities.dll for next
        /// script runs.
        /// </summary>
        public void Reset()
        {
            _scriptControl.Reset();
        }

        /// <summary>
        /// Method to add objects into a scripts instance.  This method adds
        /// a copy of any COM object. These copies are garbage collected in the
        /// Dispose method.
        /// </summary>
        /// <param name="name">The name of the object being added (as used by the
        /// script).</param>
        /// <param name="obj">The actual COM object being added.</param>
        /// <param name="addMembers">FALSE if methods and properties are only
        /// made available via late binding otherwise TRUE.</param>
        public void AddObject(string name, object obj, bool addMembers)
        {
            _scriptControl.AddObject(name, obj, addMembers);
        }

        /// <summary>
        /// Gets and sets a property indicating whether the script can
        /// display UI based output.
        /// </summary>
        public bool AllowUI
        {
            set { _scriptControl.AllowUI = value; }
            get { return _scriptControl.AllowUI; }
        }

        /// <summary>
        ///  Method to run a code script.
        /// </summary>
        /// <param name="entryPoint">The function in the script to run.</param>
        /// <param name="code">The script code to run.</param>
        /// <param name="parameters">Array of parameters to pass to the script.</param>
        /// <returns>An object containing the return value of the script if
        /// applicable.</returns>
        public object Run(string entryPoint, string code, params object[] parameters)
        {
            object ret = null;
            try
            {
                // Code is added on every call and is never removed between runs; Reset clears it.
                _scriptControl.AddCode(code);
            }
            catch (Exception ex)
            {
                processScriptException("An error occurred while adding code to script control.", ex);
            }

            try
            {
                // The parameters array is passed by reference, so the script may change the
                // caller's array elements.
                ret = _scriptControl.Run(entryPoint, ref parameters);
            }
            catch (Exception ex)
            {
                processScriptException("An error occurred while executing script.", ex);
            }
            // Both failures throw through processScriptException, so null is returned only when
            // the script itself returns nothing.
            return ret;
        }

        private void processScriptException(string customMessage, Exception ex)
        {
            // The exception is built before the control is reset, so it can still read the
            // control's current Error details.
            var scriptControlEx = new ScriptControlException(_scriptControl, customMessage, ex);
            logError(scriptControlEx);
            throw scriptControlEx;
        }

        private void logError(ScriptControlException ex)
        {
            var errorString = string.Format("Line:{0}\nColumn:{1}\nSource:{2}\nMessage:{3}\nText:{4}\nNumber:{5}",
                ex.Line, ex.Column, ex.Source, ex.Message, ex.Text, ex.Number);
            ErrorViewerWriter.Write(0, errorString, LogLevel.Error);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(Boolean disposing)
        {
            // The flag makes repeated Dispose calls and the later finalizer release the COM object
            // only once.
            if(!_disposed)
            {
                Utility.ReleaseComObject(_scriptControl);
                _disposed = true;
            }
        }

        ~ScriptControl()
        {
            // Runs only if Dispose was not called, because Dispose suppresses finalization.
            Dispose(false);
        }

        #endregion
    }
}
