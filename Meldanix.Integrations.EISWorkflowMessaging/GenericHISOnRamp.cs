/*
 * On-ramp for generic HTTP requests that adds entries on top of the base ID and name entries. It
 * adds an httpMethod entry for a non-empty verb, plus one entry per header, query-string key and
 * URL-parameter key taken from an optional HttpOnRampProperties. With no properties object,
 * nothing is added beyond the base entries. Each key becomes a property of its own type
 * (HttpHeader, QueryParameter, UrlParameter) with Request usage and sequence number 1. Keys of 255
 * or more characters are reported through ErrorViewerWriter and dropped instead of stored.
 */
using Meldanix.Integrations.Server;
using Meldanix.Logging;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    public class GenericHISOnRamp : EisOnRamp
    {
        #region Fields
        private HttpOnRampProperties _properties;
        #endregion

        #region Onramp Property Names
        private const string HttpMethod = "httpMethod";
        #endregion Onramp Property Names

        #region Constructors
        /// <summary>
        /// The properties argument may be left out; generateProperties then adds nothing.
        /// </summary>
        public GenericHISOnRamp(EISGatewayOnRampOptions onRampOptions, HttpOnRampProperties properties = null) : base(onRampOptions)
        {
            _properties = properties;
        }
        #endregion

        /// <summary>
        /// Called by the base GenerateMessageItemProperties after the ID and name entries are in
        /// the list. Appends in a fixed order: method, headers, query parameters, URL parameters.
        /// </summary>
        protected override void generateProperties(EisMessageItemProperties propertyList)
        {
            if (_properties != null)
            {
                //Add Http properties
                if (!string.IsNullOrEmpty(_properties.HttpVerb))
                {
                    var http = new EisMessageItemProperty();
                    http.PropertyName = HttpMethod;
                    http.PropertyValue = _properties.HttpVerb;
                    http.PropertyType = EisMessageItemProperty.MessageItemPropertyType.OnRampProperty;
                    http.PropertyUsage = EisMessageItemProperty.MessageItemPropertyUsage.Request;
                    http.SequenceNum = DefaultSequenceNum;
                    propertyList.Add(http);
                }

                //request headers
                foreach (var headerName in _properties.Headers)
                {
                    var httpHeader = new EisMessageItemProperty();
                    // Enumerating a NameValueCollection yields each distinct key once, so a header
                    // sent twice produces a single property.
                    string httpHeaderName = (string)headerName;
                    // Empty names are skipped silently, with no log message.
                    if (httpHeaderName.Length > 0)
                    {
                        // Accepted names are 1 to 254 characters long; a 255-character name takes
                        // the else branch and is only logged.
                        if (httpHeaderName.Length < 255)
                        {
                            httpHeader.PropertyName = httpHeaderName;
                            // The indexer joins all values of a repeated key with commas; for
                            // example, Accept added as "a" and then "b" gives "a,b".
                            httpHeader.PropertyValue = _properties.Headers[httpHeaderName];
                            httpHeader.PropertyType = EisMessageItemProperty.MessageItemPropertyType.HttpHeader;
                            httpHeader.PropertyUsage = EisMessageItemProperty.MessageItemPropertyUsage.Request;
                            httpHeader.SequenceNum = DefaultSequenceNum;
                            propertyList.Add(httpHeader);
                        }
                        else
                        {
                            // The offending name is included in the message, and the loop moves on
                            // to the next key.
                            ErrorViewerWriter.WriteMessage("HTTP Header exceeds Message Item Property maximum length of 255 and will not be stored. \"" + httpHeaderName + "\" ");
                        }
                    }
                }

                //query string parameters
                foreach (var queryStringKey in _properties.QueryParameters)
                {
                    var queryStringParameter = new EisMessageItemProperty();
                    string queryStringName = (string)queryStringKey;
                    if (queryStringName.Length > 0)
                    {
                        if (queryStringName.Length < 255)
                        {
                            queryStringParameter.PropertyName = queryStringName;
                            // Query-string keys follow the same rules as headers: empty names are
                            // skipped, names of 255 or more characters are logged and dropped, and
                            // repeated values are comma-joined.
                            queryStringParameter.PropertyValue = _properties.QueryParameters[queryStringName];
                            queryStringParameter.PropertyType = EisMessageItemProperty.MessageItemPropertyType.QueryParameter;
                            queryStringParameter.PropertyUsage = EisMessageItemProperty.MessageItemPropertyUsage.Request;
                            queryStringParameter.SequenceNum = DefaultSequenceNum;
                            propertyList.Add(queryStringParameter);
                        }
                        else
                        {
                            ErrorViewerWriter.WriteMessage("URL Query parameter exceeds Message Item Property maximum length of 255 and will not be stored. \"" + queryStringName + "\" ");
                        }
                    }
                }

                //url parameters
                foreach (var urlKey in _properties.UrlParameters)
                {
                    var urlParameter = new EisMessageItemProperty();
                    string urlParameterName = (string)urlKey;
                    if (urlParameterName.Length > 0)
                    {
                        if (urlParameterName.Length < 255)
                        {
                            urlParameter.PropertyName = urlParameterName;
                            // URL parameters use the same length rules; only the PropertyType
                            // differs.
                            urlParameter.PropertyValue = _properties.UrlParameters[urlParameterName];
                            urlParameter.PropertyType = EisMessageItemProperty.MessageItemPropertyType.UrlParameter;
                            urlParameter.PropertyUsage = EisMessageItemProperty.MessageItemPropertyUsage.Request;
                            urlParameter.SequenceNum = DefaultSequenceNum;
                            propertyList.Add(urlParameter);
                        }
                        else
                        {
                            ErrorViewerWriter.WriteMessage("URL Parameter exceeds Message Item Property maximum length of 255 and will not be stored. \"" + urlParameterName + "\" ");
                        }
                    }
                }
            }
        }
    }
}
