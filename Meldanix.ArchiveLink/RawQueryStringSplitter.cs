/*
 * Splits a raw query string, as taken from Request.Url.Query, into a Hashtable of names and
 * undecoded values; ArchiveLinkRequestHelper stores the result as a request's RawParameters.
 */
using System;
using System.Collections;

namespace Meldanix.ArchiveLink
{
    class RawQueryStringSplitter
    {
        private const char VERB_INDICTOR = '?';
        private const string VERB_NAME = "VERB";

        public RawQueryStringSplitter()
        {
        }

        public static Hashtable ParseQueryString(string RawQueryURL)
        {
            Hashtable ParameterList = new Hashtable();

            if (RawQueryURL.Length == 0)
            {
                //No querystring, return empty parameter list 
                return ParameterList;
            }

            string[] Elements = RawQueryURL.Split('&');  // Split the Query into individual elements
            int currentIndex = 0;
            string currentRequestType = "";

            // the first element needs special treatment, let's check for the verb indicator
            if ((RawQueryURL[0] == VERB_INDICTOR))
            {
                // A leading '?' marks the first element as the verb, stored without the '?' under
                // VERB, so ?get&docId=7 gives VERB=get and docId=7.
                currentRequestType = Elements[0].Substring(1);
                ParameterList.Add(VERB_NAME, currentRequestType);
                currentIndex++;
            }

            // Without a leading '?', the first element is parsed as name=value like the rest.
            while (currentIndex < Elements.Length)
            {
                // The basic format is element=value
                AddElement(Elements[currentIndex], ref ParameterList);
                currentIndex++;
            }

            return ParameterList;
        }

        private static void AddElement(string currentElement, ref Hashtable parameterList)
        {
            // Splits at the first '=', so a value may itself contain '='. An element without '=',
            // such as the empty one between &&, throws. A name seen twice, or a later VERB, makes
            // Hashtable.Add throw ArgumentException.
            int breakPoint = currentElement.IndexOf(((char)0x3D));  // '='

            if (breakPoint < 0)
            {
                throw new Exception("Query string ill formed. An element contains no equals sign.");
            }

            string paramName = currentElement.Substring(0, breakPoint);
            string paramValue = currentElement.Substring(breakPoint + 1);
            parameterList.Add(paramName, paramValue);
        }
    }
}
