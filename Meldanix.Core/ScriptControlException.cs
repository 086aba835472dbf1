/*
 * Builds an exception from a failed script control call, passing the message and inner exception
 * to the base class. It also copies the control's current Error details (description, source,
 * line, column, number and text) into fields, so the getters read plain values rather than the
 * live control.
 */
using System;
using Meldanix.Public;

namespace Meldanix.Core
{
    public class ScriptControlException : Exception
    {
        public ScriptControlException(MSScriptControl.ScriptControl ctl, string msg, Exception innerException)
            : base(msg, innerException)
        {
            MSScriptControl.Error scriptControlError = null;
            try
            {
                // The finally block releases this Error object even if reading a member throws. If
                // Error is null, every field keeps its empty or zero default.
                scriptControlError = ctl.Error;

                if (scriptControlError != null)
                {
                    _description = scriptControlError.Description;
                    _source = scriptControlError.Source;
                    _column = scriptControlError.Column;
                    _number = scriptControlError.Number;
                    _line = scriptControlError.Line;
                    _text = scriptControlError.Text;
                }
            }
            finally
            {
                Utility.ReleaseComObject(scriptControlError);
            }
        }

        //We need custom implementations of these properties but messages should remain unchanged.
        #region Message overrides

        private string _description = "";
        private string _source = "";
        private string _text = "";
        private long _column, _number, _line;

        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// This overrides Exception.Source, so callers get the script error's source, or an empty
        /// string when there was none.
        /// </summary>
        public override string Source
        {
            get { return _source; }
        }

        public string Text
        {
            get { return _text; }
        }

        public long Column
        {
            get { return _column; }
        }

        public long Number
        {
            get { return _number; }
        }

        public long Line
        {
            get { return _line; }
        }
        #endregion
    }
}
