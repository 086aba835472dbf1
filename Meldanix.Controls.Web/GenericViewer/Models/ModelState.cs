/*
 * Collects Error messages. IsValid is computed from the list, so it turns false as soon as one
 * Error is added.
 */
using System.Collections.Generic;

namespace Meldanix.Controls.Web.GenericViewer.Models
{
    public class ModelState
    {
        public bool IsValid { get { return Errors.Count == 0; } }
        /// <summary>
        /// A public mutable field: callers add to it directly, and an empty list means valid.
        /// </summary>
        public List<Error> Errors = new List<Error>();
    }

    public class Error
    {
        public string Message { get; set; }
        public Error(string message)
        {
            Message = message;
        }
    }
}
