using System;
using System.Diagnostics;

namespace Meldanix.Types
{
    /// <summary>
	/// Class handling the modification of StackTrace and related SourceType and Method when <see cref="FilterExceptions"/> is true..
	/// </summary>
    public static class InformationDisclosureUtility
    {
        /// <summary>
        /// This replacement text appears in both Source and Method of a filtered error.
        /// </summary>
        private const string REMOVED = "Has been filtered";

        /// <summary>
        /// Defines that whether stack trace and source/related information should be filtered out from the Service Errors.
        /// </summary>
        public static bool FilterExceptions { get; set; }
        
        #region Public methods

        /// <summary>
		/// Generates a <see cref="ServiceError"/> with a <see cref="ServiceError.Message">Message</see>
		/// and an optional <see cref="ServiceError.ErrorCode">ErrorCode</see> in a "safe" manner.
		/// Should not be called for internal use (e.g. logging)
		/// </summary>
		/// <param name="message">The message to include in the error.</param>
		/// <param name="errorCode">The optional error code for the error.</param>
		/// <returns>A safe ServiceError</returns>
        public static ServiceError GenerateSafeServiceError(string message, string errorCode = null)
        {
            // Stack trace, source and method are left empty and the error is marked filtered, so
            // later filtering passes leave it unchanged.
            return createServiceError(message, string.Empty, string.Empty, string.Empty, errorCode);
        }

        /// <summary>
        /// Generates a <see cref="ServiceError"/> with a unique GUID if <see cref="FilterExceptions"/> is true.
        /// In addition, it writes the original stack trace to the Meldanix trace file according to the currentMeldanixTraceLevel parameter.
        /// </summary>
        /// <param name="ex">Exception data from which to generate a <see cref="ServiceError"/>.</param>
        /// <param name="requestGuid">The guid to use in the <see cref="ServiceError.StackTrace"/> and in trace.</param>
        /// <param name="currentMeldanixTraceLevel">Used to determine which level of trace information to write the the Meldanix trace file</param>
        /// <returns>Generates a ServiceError</returns>
        public static ServiceError GenerateSafeServiceError(Exception ex, Guid requestGuid, TraceLevel currentMeldanixTraceLevel = System.Diagnostics.TraceLevel.Verbose)
        {
            Guard.VerifyArgumentNotNull(ex, "ex");
            // When filtering is off, the full exception detail goes back to the caller unchanged.
            if (FilterExceptions)
            {
                string errorID = requestGuid.ToString();
                // The id line is written for any level above Off. The full exception text is
                // written only at Verbose, so the id can be matched to the details.
                if (currentMeldanixTraceLevel > System.Diagnostics.TraceLevel.Off)
                {
                    System.Diagnostics.Trace.Write("Filtered stack trace and used error id: " + errorID);
                }

                if (currentMeldanixTraceLevel >= System.Diagnostics.TraceLevel.Verbose)
                {
					System.Diagnostics.Trace.Write(string.Format("The exception filtered (error id: {0}): {1}", errorID, ex.ToString()));
                }

				// Unlike the ServiceError overload, no error code is carried over here.
				return createServiceError(ex.Message, createModifiedStackTrace(errorID), REMOVED, REMOVED);
            }
            else
            {
                return new ServiceError(ex);
            }
        }

        /// <summary>
        /// Generates a safe <see cref="ServiceError"/>, if <see cref="FilterExceptions"/> is true, with the provided GUID. Otherwise returns an unmodified ServiceError.
        /// In addition, it writes both the original ServiceError and the generated one to the trace file when <see cref="TraceLevel.Verbose"/> tracing is enabled.
        /// Once a ServiceError is filtered, this method returns original ServiceError when called for a second time or more.
        /// </summary>
        /// <param name="originalServiceError">The original ServiceError.</param>
        /// <param name="requestGuid">The guid to use in the <see cref="ServiceError.StackTrace"/> and in trace.</param>
        /// <param name="currentTraceLevel">The current trace level to determine which level of trace information to write in the trace file.</param>
        /// <returns>Generates a safe ServiceError</returns>
        public static ServiceError GenerateSafeServiceError(ServiceError originalServiceError, Guid requestGuid, TraceLevel currentTraceLevel)
        {
            string errorID = requestGuid.ToString();
            ServiceError serviceError;
            // This returns false when filtering is off, the error is already filtered, or it has
            // no trace, source or method. The original is then returned unchanged.
            if (generateFilteredServiceError(originalServiceError, errorID, out serviceError))
            {
                if (currentTraceLevel >= TraceLevel.Verbose)
                {
                    string logMessage =
                          string.Format(
                                        "The filtered values for Error Guid {0}:{1} StackTrace: {2}{1} Source: {3}{1} Method: {4}{1}",
                                        errorID,
                                        Environment.NewLine,
                                        originalServiceError.StackTrace,
                                        originalServiceError.Source,
                                        originalServiceError.Method);
                    Trace.Write(logMessage);
                }

                return serviceError;
            }

            return originalServiceError;
        }

        /// <summary>
        /// Updates the provided <see cref="Response.Error"/> to the filtered <see cref="ServiceError"/>
        /// </summary>
        /// <param name="response">A <see cref="Response"/>Response</param>
        internal static void UpdateServiceError(Response response)
        {
            if (response.Error != null)
            {
                ServiceError filteredServiceError;
                // This casts Error to ServiceError, so any other error type throws an
                // InvalidCastException. The response Guid serves as the error id.
                if (generateFilteredServiceError((ServiceError)response.Error, response.Guid.ToString(), out filteredServiceError))
                {
                    response.Error = filteredServiceError;
                }
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Creates a stacktrace which is same to all occurences and is used to replace the ServiceError StackTrace when the FilterExceptions flag is true.
        /// </summary>
		/// <param name="errorID">the guid to append to the modified stack trace which is then searchable in trace</param>
        /// <returns>a constant string which serves as the replacement stacktrace</returns>
        private static string createModifiedStackTrace(string errorID)
        {
			return "The stacktrace has been removed. Please contact your administrator and provide error id: " + errorID + " to get more information.";
        }

        /// <summary>
		/// Creates a ServiceError object with <see cref="ServiceError.StackTraceFiltered">StackTraceFiltered</see> set to true
		/// and the provided values
        /// </summary>
        /// <returns>a new ServiceError derived from the provided Message, Source, StackTrace, and Source</returns>
        private static ServiceError createServiceError(string message, string stackTrace, string source, string targetSite, string errorCode = null)
        {
	        // The five-argument constructor is used only when an error code is given, so a null
	        // code is never passed through.
	        ServiceError se = errorCode != null ?
		                          new ServiceError(message, errorCode, source, stackTrace, targetSite) :
		                          new ServiceError(message, source, stackTrace, targetSite);
	        // Marking the error as filtered makes generateFilteredServiceError skip it, so an
	        // error is never filtered twice.
	        se.StackTraceFiltered = true;
	        return se;
        }

        /// <summary>
        /// Creates a new ServiceError object with the provided original ServiceError parameter values and the StackTrace, Source and Method filtered, if they are not already filtered
        /// and <see cref="FilterExceptions"/> is true.
        /// </summary>
        /// <param name="originalServiceError">Original ServiceError</param>
        /// <param name="errorID">The error id to include in the replacement stack trace and in trace.</param>
        /// <param name="newServiceError">The new ServiceError, if it is created and returned true; otherwise null.</param>
        /// <returns>true, if the new ServiceError is created successfully.</returns>
        private static bool generateFilteredServiceError(ServiceError originalServiceError, string errorID, out ServiceError newServiceError)
        {
            // Errors that carry no diagnostic detail are left unmodified even when filtering is
            // on.
            if (FilterExceptions && !originalServiceError.StackTraceFiltered &&
                (!string.IsNullOrEmpty(originalServiceError.StackTrace) ||
                 !string.IsNullOrEmpty(originalServiceError.Source) ||
                 !string.IsNullOrEmpty(originalServiceError.Method)))
            {
                newServiceError = createServiceError(originalServiceError.Message, createModifiedStackTrace(errorID),
                                                  REMOVED, REMOVED, originalServiceError.ErrorCode);
                System.Diagnostics.Trace.Write("Filtered stack trace and used error id: " + errorID);
                return true;
            }

            newServiceError = null;
            return false;
        } 
        #endregion
    }
}
