/*
 * Collects per-command outcomes in a single Element with a Response part and an Errors part, each
 * keyed by the handler's CommandTag; Serialize hands out that same element.
 */
using System;
using System.Collections.Generic;

using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration
{
    public class ExecuteCommandResult
    {
        private readonly Element _element = new Element("ExecuteCommandResult");

        /// <summary>
        /// The Response part is created on first use. A second call with the same tag overwrites
        /// the entry, and a null element removes that tag's entry.
        /// </summary>
        internal void SetResponse(CommandHandler handler, Element elem)
        {
            if (!_element.ContainsProperty("Response"))
            {
                Element elemResult = new Element();
                _element["Response"] = elemResult;
            }

            Element elemResponse = (Element)_element["Response"];
            if (elem == null)
            {
                elemResponse.Properties.Remove(handler.CommandTag);
            }
            else
            {
                elemResponse[handler.CommandTag] = elem;
            }
        }

        /// <summary>
        /// Uses the same keying as SetResponse; the exception is flattened into its message,
        /// source, stack trace and, when present, the method that threw.
        /// </summary>
        internal void SetError(CommandHandler handler, Exception ex)
        {
            if (!_element.ContainsProperty("Errors"))
            {
                Element errors = new Element();
                _element["Errors"] = errors;
            }

            Element errs = (Element)_element["Errors"];
            if (ex == null)
            {
                errs.Properties.Remove(handler.CommandTag);
            }
            else
            {
                Element eleError = new Element("Error");
                eleError["Message"] = ex.Message;
                eleError["Source"] = ex.Source;
                eleError["StackTrace"] = ex.StackTrace;
                if (ex.TargetSite != null)
                {
                    eleError["TargetSite"] = ex.TargetSite.ToString();
                }

                if (ex is MeldanixException)
                {
                    // Only MeldanixException carries an ErrorCode; other exceptions are reported
                    // without one.
                    eleError["ErrorCode"] = ((MeldanixException)ex).ErrorCode;
                }

                errs[handler.CommandTag] = eleError;
            }
        }

        /// <summary>
        /// Returns the live element, not a copy, so later Set calls still change what the caller
        /// holds.
        /// </summary>
        public Element Serialize() { return _element; }
    }
}
