using System;
using Meldanix.Common.Core;

namespace Meldanix.Core {

    /// <summary>
    /// An error that the user provides enough information to fix in a batch operation.
    /// </summary>
    /// <list type="table">
    /// <listheader>
    /// <term>Error Type</term><description>Usage</description>
    /// </listheader>
	/// <item><term>DocTypeRequired</term><description><see cref="DocType"/> is not set</description></item>
	/// <item><term>DateFieldRequired</term><description><see cref="DateField"/> is not set</description></item>
	/// <item><term>DateValueRequired</term><description><see cref="DateValue"/> is not set</description></item>
	/// <item><term>DocDateValueBadFormat</term><description><see cref="DateValue"/> has a bad format</description></item>
	/// </list>
    public class ModifyContentsKeywordsError {
        /// <summary>
        /// The type of error
        /// </summary>
        public ModifyContentsKeywordsErrorType ErrorType {
            // Read-only outside this class, so an error's type cannot be changed after it is
            // built.
            get;
            private set;
        }
        /// <summary>
        /// The error information returned with the given error
        /// </summary>
        public object ErrorObject {
            get;
            private set;
        }
        /// <summary>
        /// Build a new error with the given error type
        /// </summary>
        /// <param name="et">The error type</param>
        /// <param name="eo">The object associated with the error</param>
        internal ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType et, Object eo) {
            // The object is stored as given, with no null check, so ErrorObject may be null and
            // callers must check its runtime type before use.
            this.ErrorType = et;
            this.ErrorObject = eo;
        }
    }
}
