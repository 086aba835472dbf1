/*
 * Rewrites call arguments so JavaScript callbacks can cross between AppDomains. On the default
 * domain, each CefSharp IJavascriptCallback becomes a WeakReferenceToRemoteJavaScriptCallback
 * created in the original domain. On the WPF domain, each such weak reference is replaced by the
 * RemoteJavaScriptCallback it produces. Both directions inspect the top-level argument and one
 * level into IDictionary<string, object> values, and pass every other value through unchanged.
 */
using System.Collections.Generic;
using CefSharp;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
    internal static class ParameterFilterUtil
    {
        /// <summary>
        /// Returns a new array of the same length and leaves the input array unchanged. A null
        /// array throws NullReferenceException at parameters.Length, while null elements pass
        /// through as null.
        /// </summary>
        internal static object[] FilterParametersOnDefaultDomain(object[] parameters, int originalDomainId)
        {
            object[] remappedParameters = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                remappedParameters[i] = FilterSingleObjectOnDefaultDomain(parameters[i], originalDomainId);
            }
            return remappedParameters;
        }

        internal static object FilterSingleObjectOnDefaultDomain(object objectToFilter, int originalDomainId)
        {
            object filteredObject;
            if (objectToFilter is IJavascriptCallback callback)
            {
                filteredObject = RemoteJavaScriptCallbackProxy.CreateWeakReferenceToRemoteJavaScriptObjectInOriginalDomain(originalDomainId, callback);
            }
            else if (objectToFilter is IDictionary<string, object> dictionaryWithPossibleCallbacks)
            {
                // Always a fresh Dictionary, whatever IDictionary type came in, and only one level
                // deep. For {"cb": callback, "n": 5} the result is {"cb": weak reference, "n": 5},
                // but a callback inside a nested dictionary or list is copied unchanged.
                IDictionary<string, object> filteredDictionary = new Dictionary<string, object>();
                foreach (string keyString in dictionaryWithPossibleCallbacks.Keys)
                {
                    object value = dictionaryWithPossibleCallbacks[keyString];
                    if (value is IJavascriptCallback callbackFromDictionary)
                    {
                        filteredDictionary.Add(keyString, RemoteJavaScriptCallbackProxy.CreateWeakReferenceToRemoteJavaScriptObjectInOriginalDomain(originalDomainId, callbackFromDictionary));
                    }
                    else
                    {
                        filteredDictionary.Add(keyString, value);
                    }
                }
                filteredObject = filteredDictionary;
            }
            else
            {
                // Strings, numbers, null and any other value come back as the same reference.
                filteredObject = objectToFilter;
            }
            return filteredObject;
        }

        /// <summary>
        /// Runs element by element like FilterParametersOnDefaultDomain and returns a new array of
        /// the same length.
        /// </summary>
        internal static object[] FilterParametersOnWPFDomain(object[] parameters)
        {
            object[] remappedParameters = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                remappedParameters[i] = FilterSingleObjectOnWPFDomain(parameters[i]);
            }
            return remappedParameters;
        }

        /// <summary>
        /// Mirror of FilterSingleObjectOnDefaultDomain for the other direction, with the same
        /// one-level dictionary copy. Each weak reference is replaced by whatever its
        /// CreateRemoteJavaScriptCallback returns.
        /// </summary>
        internal static object FilterSingleObjectOnWPFDomain(object objectToFilter)
        {
            object filteredObject;
            if (objectToFilter is WeakReferenceToRemoteJavaScriptCallback weakReferenceToRemoteJavaScriptCallback)
            {
                filteredObject = weakReferenceToRemoteJavaScriptCallback.CreateRemoteJavaScriptCallback();
            }
            else if (objectToFilter is IDictionary<string, object> dictionaryWithPossibleCallbacks)
            {
                IDictionary<string, object> filteredDictionary = new Dictionary<string, object>();
                foreach (string keyString in dictionaryWithPossibleCallbacks.Keys)
                {
                    object value = dictionaryWithPossibleCallbacks[keyString];
                    if (value is WeakReferenceToRemoteJavaScriptCallback weakReferenceToRemoteJavaScriptCallbackFromDictionary)
                    {
                        filteredDictionary.Add(keyString, weakReferenceToRemoteJavaScriptCallbackFromDictionary.CreateRemoteJavaScriptCallback());
                    }
                    else
                    {
                        filteredDictionary.Add(keyString, value);
                    }
                }
                filteredObject = filteredDictionary;
            }
            else
            {
                filteredObject = objectToFilter;
            }
            return filteredObject;
        }
    }
}
