/*
 * Holds a callback target, a response type and a parameter set, and normalizes empty input at
 * construction.
 */
namespace Meldanix.Authentication
{
    using System.Collections.Generic;
    using System.Linq;

    public class CallbackProperties
    {
        public string ResponseType
        {
            get;
            private set;
        }

        public string Callback
        {
            get;
            private set;
        }

        public Dictionary<string, string> Parameters
        {
            get;
            private set;
        }

        public CallbackProperties(string responseType, string callback, Dictionary<string, string> parameters)
        {
            // A null or empty callback leaves Callback null, so readers need to check only for
            // null.
            if (!string.IsNullOrEmpty(callback))
            {
                this.Callback = callback;
            }

            if (!string.IsNullOrEmpty(responseType))
            {
                this.ResponseType = responseType;
            }
            else
            {
                // A missing response type defaults to "GET".
                this.ResponseType = "GET";
            }

            // An empty dictionary is stored as null, like a missing one; a non-empty one is kept
            // by reference.
            if ((parameters != null) && (parameters.Count() > 0))
            {
                this.Parameters = parameters;
            }
        }
    }
}
