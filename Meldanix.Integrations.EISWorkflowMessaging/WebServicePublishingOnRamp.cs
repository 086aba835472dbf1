/*
 * On-ramp for published web-service calls. It appends to the base ID and name entries an
 * httpMethod entry for a non-empty verb, plus one property per header, query-string key and
 * URL-parameter key from its HttpOnRampProperties. It also overrides Name so that a non-empty
 * OnRampName in those properties replaces the configured on-ramp name, which the base then writes
 * as the OnRampName entry. Keys of 255 or more characters are logged and dropped.
 */
using Meldanix.Integrations.Server;
using Meldanix.Logging;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    public class WebServicePublishingOnRamp : EisOnRamp
    {
        private const string HttpMethod = "httpMethod";
        private HttpOnRampProperties _properties;

        /// <summary>
        /// The properties are required by the signature but may still be null; generateProperties
        /// and Name both check for that.
        /// </summary>
        public WebServicePublishingOnRamp(EISGatewayOnRampOptions onRampOptions, HttpOnRampProperties onRampProperties) : base(onRampOptions)
        {
            _properties = onRampProperties;
        }

        /// <summary>
        /// Runs after the base has added the ID and name entries. The order is method, headers,
        /// query parameters, URL parameters, each with Request usage and sequence number 1.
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
                    // NameValueCollection enumerates distinct keys. A repeated header therefore
                    // yields one property whose value is all its values joined by commas, for
                    // example "a,b".
                    string httpHeaderName = (string)headerName;
                    // Empty names are dropped without a log entry.
                    if (httpHeaderName.Length > 0)
                    {
                        // Names of 1 to 254 characters are stored; names of 255 or more go to the
                        // else branch.
                        if (httpHeaderName.Length < 255)
                        {
                            httpHeader.PropertyName = httpHeaderName;
                            httpHeader.PropertyValue = _properties.Headers[httpHeaderName];
                            httpHeader.PropertyType = EisMessageItemProperty.MessageItemPropertyType.HttpHeader;
                            httpHeader.PropertyUsage = EisMessageItemProperty.MessageItemPropertyUsage.Request;
                            httpHeader.SequenceNum = DefaultSequenceNum;
                            propertyList.Add(httpHeader);
                        }
                        else
                        {
                            // Only the name is logged, and the item still gets its remaining
                            // properties.
                            ErrorViewerWriter.WriteMessage("HTTP Header exceeds Message Item Property maximum length of 255 and will not be stored. \"" + httpHeaderName + "\" ");
                        }
                    }
                }

                //query string parameters
                foreach (var queryStringKey in _properties.QueryParameters)
                {
                    var queryStringParameter = new EisMessageItemProperty();
                    string queryStringName = (string)queryStringKey;
                    // Query-string keys get the same empty and length checks as headers, with type
                    // QueryParameter.
                    if (queryStringName.Length > 0)
                    {
                        if (queryStringName.Length < 255)
                        {
                            queryStringParameter.PropertyName = queryStringName;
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
                    // URL parameter keys get the same checks, with type UrlParameter.
                    if (urlParameterName.Length > 0)
                    {
                        if (urlParameterName.Length < 255)
                        {
                            urlParameter.PropertyName = urlParameterName;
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

        /// <summary>
        /// Used by the base when building the OnRampName entry. For example, OnRampName "Orders"
        /// gives that value even if the options name differs; a null or empty OnRampName falls back
        /// to the options name.
        /// </summary>
        public override string Name
        {
            get
            {
                if (_properties != null && !string.IsNullOrEmpty(_properties.OnRampName))
                {
                    return _properties.OnRampName;
                }
                else
                {
                    return base.Name;
                }
            }
        }
    }

}
