/*
 * Gathers web helpers and singletons used by the pages: extensions that render a control to
 * markup, read request values, pick left/right for the locale's direction and classify postbacks.
 * SoaAccessor wraps the SOA Accessor calls, and when one throws InvalidAppServerSessionException
 * it returns null and raises its own event with the current request's GUID. Handlers for that
 * event are also recorded per session ID, so a session's handlers can be detached together.
 * Heartbeat refreshes the session's last request time and pings the app server through
 * SoaAccessor. JSON writes either plain JSON through the shared ScriptSerializer or a "var Name =
 * ...;" line through a serializer with custom converters, and LocalizeStrings looks up a string
 * and passes it through EncodeStrings for the chosen escape.
 */
#region -- Using --

using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;
using System.Web.UI;
using System.Xml;
using Meldanix.Applications.Web.Extensions;
using Meldanix.Applications.Web.SOA;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Localization;
using Meldanix.Types;

#endregion

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Extension methods must sit in a non-nested static class, so every this-parameter method here
    /// can be called as an instance method on Control, HttpRequest or Page.
    /// </summary>
    public static class MeldanixWebUtility
    {   
        /// <summary>
        /// Runs the control's RenderControl against an HtmlTextWriter over an in-memory
        /// StringBuilder and returns the collected markup instead of writing it to the response.
        /// </summary>
        public static string ToHtmlString(this Control control)
        {
            var sb = new StringBuilder();

            using (TextWriter sw = new StringWriter(sb))
            using (var htw = new HtmlTextWriter(sw))
            {
                control.RenderControl(htw);
            }
            // sb is read only after both writers are disposed, which flushes any output
            // HtmlTextWriter still holds.
            return sb.ToString();
        }

        /// <summary>
        /// The value is copied out only when IsNotNullOrEmpty passes; otherwise the method returns
        /// false and outputValue stays String.Empty, never null. Example: ?id= returns false, while
        /// ?id=7 returns true with "7".
        /// </summary>
        public static bool TryGetValue(this HttpRequest request, string requestKey, out string outputValue)   
        {   
            var value = request.QueryStringOrForm(requestKey);
            var foundValue = false;
            outputValue = String.Empty;

            if (value.IsNotNullOrEmpty())
            {
                outputValue = value;
                foundValue = true;
            }

            return foundValue;
        }

        /// <summary>
        /// A non-numeric value such as "abc", or one out of range, returns false with outputValue 0.
        /// </summary>
        public static bool TryGetValue(this HttpRequest request, string requestKey, out long outputValue)
        {
            var foundValue = false;
            outputValue = 0;

            // Reuses the string overload, so a missing or empty value skips parsing and returns
            // false with 0.
            if (TryGetValue(request, requestKey, out string value))
            {
                // Parses with the current culture; values above 9223372036854775807 are rejected.
                foundValue = long.TryParse(value, NumberStyles.Integer, CultureInfo.CurrentCulture, out outputValue);
            }

            return foundValue;
        }

        /// <summary>
        /// The query string wins. The form is read only when the query string has no entry for
        /// name, so an empty ?name= gives "" and hides a form field of the same name. Returns null
        /// when neither has the key.
        /// </summary>
        public static string QueryStringOrForm(this HttpRequest request, string name)
        {
            string value = request.QueryString[name];

            if (value == null)
                value = request.Form[name];

            return value;
        }

        #region -- Locale Direction --
        /// <summary>
        /// Word for the line-start side in CSS. It is "left" normally and "right" when Locale.IsRTL
        /// is set, so styles built with it mirror for right-to-left text.
        /// </summary>
        public static string InvertableLeft
        {
            get
            {
                return Locale.IsRTL ? "right" : "left";
            }
        }

        /// <summary>
        /// Opposite of InvertableLeft. It is "right" normally and "left" for right-to-left locales.
        /// </summary>
        public static string InvertableRight
        {
            get
            {
                return Locale.IsRTL ? "left" : "right";
            }
        }
        #endregion

        #region -- JavaScript --
        /// <summary>
        /// Shared serializer with default settings, used by JSON.SerializeObject,
        /// DeserializeJsonString and the base page's Page.Merge script. It has none of the custom
        /// converters or the MaxJsonLength setting that JSON's private serializer gets.
        /// </summary>
        public static readonly JavaScriptSerializer ScriptSerializer = new JavaScriptSerializer();
        #endregion 

        #region -- SOA --
        /// <summary>
        /// Carries the GUID of the request whose service call hit an invalid app-server session.
        /// The GUID is read from HttpContext.Items under Keys.RequestGuidKey.
        /// </summary>
        public class InvalidAppServerSessionEventArgs : EventArgs
        {
            public string RequestGuid;
        }

        /// <summary>
        /// Process-wide gateway to the SOA Accessor. Validating calls tell the Accessor whether any
        /// handler is attached. When the Accessor throws InvalidAppServerSessionException, the call
        /// returns null and raises InvalidAppServerSession instead of letting the exception escape.
        /// </summary>
        public sealed class SoaAccessor
        {
            /// <summary>
            /// One multicast event shared by every session in the process. Delegates records which
            /// handlers were added for which session ID so they can be taken off later.
            /// </summary>
            private event EventHandler<InvalidAppServerSessionEventArgs> InvalidAppServerSession;

            public static SoaAccessor Instance
            {
                get
                {
                    return instance;
                }
            }

            public Meldanix.Public.IServiceClient ServiceClient
            {
                get { return global::Meldanix.Applications.Web.SOA.Accessor.ServiceClient; }
            }

            public Meldanix.Public.IQueryToken CreateQueryToken(string QueryType)
            {
                return global::Meldanix.Applications.Web.SOA.Accessor.CreateQueryToken(QueryType);
            }

            public Meldanix.Public.IRequest CreateRequest(string serviceProvider, string method, string sessionID)
            {
                Meldanix.Public.IRequest request = null;

                try
                {
                    // The last argument is true only while at least one handler is attached to the
                    // event.
                    request = global::Meldanix.Applications.Web.SOA.Accessor.CreateRequest(serviceProvider, method, sessionID, InvalidAppServerSession != null);
                }
                catch (InvalidAppServerSessionException)
                {
                    // The exception stops here: request stays null and the attached handlers are
                    // notified with the current request's GUID.
                    HandleInvalidAppServerSession(CurrentRequestGuid);
                }

                return request;
            }

            public Meldanix.Public.IRequest CreateRequest(string serviceProvider, string method)
            {
                // Uses the "sessionid" entry of the current ASP.NET session. Convert.ToString
                // turns a missing entry into an empty string rather than null.
                return CreateRequest(serviceProvider, method, Convert.ToString(Session["sessionid"]));
            }

            /// <summary>
            /// Same pattern as CreateRequest: the result is null after InvalidAppServerSession has
            /// been raised for an invalid app-server session.
            /// </summary>
            public Meldanix.Public.IResponse ExecuteRequest(Meldanix.Public.IRequest Request)
            {
                Meldanix.Public.IResponse response = null;

                try
                {
                    response = global::Meldanix.Applications.Web.SOA.Accessor.ExecuteRequest(Request, InvalidAppServerSession != null);
                }
                catch (InvalidAppServerSessionException)
                {
                    HandleInvalidAppServerSession(CurrentRequestGuid);
                }

                return response;
            }

            /// <summary>
            /// No handler flag is passed, and InvalidAppServerSessionException is not caught here.
            /// </summary>
            public Meldanix.Public.IResponse ExecuteRequestWithoutValidation(Meldanix.Public.IRequest request)
            {
                return global::Meldanix.Applications.Web.SOA.Accessor.ExecuteRequestWithoutValidation(request);
            }

            public Meldanix.Public.IRequestList CreateRequestList()
            {
                return global::Meldanix.Applications.Web.SOA.Accessor.CreateRequestList();
            }

            /// <summary>
            /// Batch form of ExecuteRequest: one Accessor call for a whole list, returning null
            /// when the invalid-session path is taken.
            /// </summary>
            public Meldanix.Public.IResponseList ExecuteRequestList(Meldanix.Public.IRequestList RequestList)
            {
                Meldanix.Public.IResponseList responseList = null;

                try
                {
                    responseList = global::Meldanix.Applications.Web.SOA.Accessor.ExecuteRequestList(RequestList, InvalidAppServerSession != null);
                }
                catch (InvalidAppServerSessionException)
                {
                    HandleInvalidAppServerSession(CurrentRequestGuid);
                }

                return responseList;
            }

            /// <summary>
            /// Needs a live HttpContext, so the two-argument CreateRequest works only inside a
            /// request.
            /// </summary>
            private HttpSessionState Session
            {
                get
                {
                    return HttpContext.Current.Session;
                }
            }

            #region -- INVALID_APP_SERVER_SESSION --
            /// <summary>
            /// Takes the session's whole bag out of Delegates and unsubscribes every handler in it.
            /// Each -= removes one subscription, so a handler attached twice for the session is
            /// removed twice. An unknown session ID does nothing.
            /// </summary>
            public void DetachEventHandlersForSession(string sessionID)
            {
                if (Delegates.TryRemove(sessionID, out ConcurrentBag<EventHandler<InvalidAppServerSessionEventArgs>> delegates))
                {
                    foreach (var eh in delegates)
                    {
                        InvalidAppServerSession -= eh;
                    }
                }
            }

            /// <summary>
            /// Removes one occurrence of the given handler from the session's bag and from the event.
            /// </summary>
            public void DetachEventHandler(EventHandler<InvalidAppServerSessionEventArgs> handler, string sessionID)
            {
                // ConcurrentBag cannot remove a chosen item, so the bag is drained with TryTake
                // and every item except the first match is added back. Example: bag {A, B, A} with
                // handler A leaves {B, A}. The event unsubscribe after the block runs even when
                // the session has no bag.
                if (Delegates.TryGetValue(sessionID, out ConcurrentBag<EventHandler<InvalidAppServerSessionEventArgs>> delegates))
                {
                    var kept = new List<EventHandler<InvalidAppServerSessionEventArgs>>();
                    var removed = false;
                    while (delegates.TryTake(out EventHandler<InvalidAppServerSessionEventArgs> item))
                    {
                        if (!removed && item == handler)
                            removed = true;
                        else
                            kept.Add(item);
                    }
                    foreach (var item in kept)
                    {
                        delegates.Add(item);
                    }
                }
                InvalidAppServerSession -= handler;
            }

            /// <summary>
            /// Subscribes the handler to the shared event and appends it to the session's bag,
            /// creating an empty bag the first time the session ID is seen. AddOrUpdate returns the
            /// stored bag, and Add is called on it. Attaching the same handler twice records it
            /// twice.
            /// </summary>
            public void AttachInvalidAppServerEventHandler(EventHandler<InvalidAppServerSessionEventArgs> handler, string sessionID)
            {
                InvalidAppServerSession += handler;

                Delegates.AddOrUpdate(
                    key: sessionID,
                    addValueFactory: (key, currentHandler) => new ConcurrentBag<EventHandler<InvalidAppServerSessionEventArgs>>(),
                    updateValueFactory: (key, currentBag, currentHandler) => currentBag,
                    factoryArgument: handler)
                .Add(handler);
            }

            /// <summary>
            /// Reads the GUID stored for this request in HttpContext.Items, giving an empty string
            /// when none was stored.
            /// </summary>
            private string CurrentRequestGuid
            {
                get
                {
                    return Convert.ToString(HttpContext.Current.Items[Keys.RequestGuidKey]);
                }
            }

            /// <summary>
            /// Raises the shared event on the calling thread with this accessor as sender. Every
            /// attached handler, whichever session it was attached for, receives the same args.
            /// </summary>
            private void HandleInvalidAppServerSession(string requestGuid)
            {
                var args = new InvalidAppServerSessionEventArgs { RequestGuid = requestGuid };
                InvalidAppServerSession(this, args);
            }
            #endregion

            #region -- Singleton Functions --
            /// <summary>
            /// A private constructor plus the static readonly instance make SoaAccessor a single
            /// process-wide object.
            /// </summary>
            SoaAccessor() { }
            private static readonly SoaAccessor instance = new SoaAccessor();
            ConcurrentDictionary<string, ConcurrentBag<EventHandler<InvalidAppServerSessionEventArgs>>> Delegates
            {
                get => _delegates.Value;
            }

            /// <summary>
            /// Lazy&lt;T&gt; with its default constructor creates the dictionary on the first read
            /// of Delegates, with thread-safe initialization by default.
            /// </summary>
            readonly Lazy<ConcurrentDictionary<string, ConcurrentBag<EventHandler<InvalidAppServerSessionEventArgs>>>> _delegates = new Lazy<ConcurrentDictionary<string, ConcurrentBag<EventHandler<InvalidAppServerSessionEventArgs>>>>();
            #endregion
        }
        #endregion

        #region -- Heartbeat --

        /// <summary>
        /// Ping is static and reads HttpContext.Current, so callers use it without Instance.
        /// </summary>
        public sealed class Heartbeat
        {
            public static Heartbeat Instance
            {
                get {
                    return instance.Value;
                }
            }

            #region -- Singleton Functions --
            private Heartbeat() { }
            private static readonly Lazy<Heartbeat> instance = new Lazy<Heartbeat>(() => new Heartbeat());
            #endregion

            /// <summary>
            /// A request without the "no-log" header value refreshes the session's last request
            /// time, and it reaches the app server only when a non-empty time query parameter is
            /// present. A request marked "no-log" skips the time update but always pings the app
            /// server.
            /// </summary>
            public static void Ping()
            {
                if (HttpContext.Current.Request.Headers["OnBase-Session"] != "no-log")
                {
                    SessionManager.Current.LastRequestTime = DateTime.Now;

                    if (!string.IsNullOrEmpty(HttpContext.Current.Request.QueryString["time"]))
                    {
                        //only ping app server if its a heartbeat request, else ignore
                        PingAppServer();
                    }
                }
                else
                {
                    PingAppServer();
                }
            }

            private static void PingAppServer()
            {
                // With no "sessionid" in the web session nothing is sent. The execution step uses
                // ExecuteRequestWithoutValidation, which catches no
                // InvalidAppServerSessionException.
                if (HttpContext.Current.Session["sessionid"] != null)
                {
                    SoaAccessor.Instance.ExecuteRequestWithoutValidation(SoaAccessor.Instance.CreateRequest("Utility", "Ping"));
                }
            }
        }

        #endregion

        #region -- JSON --

        /// <summary>
        /// Holds two serializers. The shared ScriptSerializer serves SerializeObject and
        /// DeserializeJsonString. CustomSerializer, with the converters below and the configured
        /// MaxJsonLength, serves FromDictionary and FromElementList, whose output is wrapped as a
        /// script variable declaration.
        /// </summary>
        public sealed class JSON
        {
            private JavaScriptSerializer CustomSerializer;

            public static JSON Instance
            {
                get
                {
                    return instance;
                }
            }
            
            public string FromDictionary(string Name, StringDictionary KeyValues)
            {
                return CustomSerialize(Name, KeyValues);
            }
            
            public string FromDictionary(string Name, Dictionary<string, string> KeyValues)
            {
                return CustomSerialize(Name, KeyValues);
            }

            public string FromElementList(ElementList List)
            {
                return FromElementList(List.CollectionType, List, null, null);
            }

            public string FromElementList(string Name, ElementList List)
            {
                return FromElementList(Name, List, null, null);
            }

            /// <summary>
            /// With both Key and Value given, each element becomes one pair: its Key property as
            /// the dictionary key and its Value property as the value, and a duplicate key makes
            /// Add throw. With either left null, the list goes whole to ElementListConverter. A
            /// null List yields an empty object, "var Name = {};".
            /// </summary>
            public string FromElementList(string Name, ElementList List, string Key, string Value)
            {
                Dictionary<string, string> _Dictionary = new Dictionary<string, string>();

                if (List != null)
                {
                    if (Key != null && Value != null)
                    {
                        foreach (Element Element in List)
                        {
                            _Dictionary.Add(((IDictionary)Element.Properties)[Key].ToString(), ((IDictionary)Element.Properties)[Value].ToString());
                        }
                    }
                    else
                    {
                        return CustomSerialize(Name, List);
                    }
                }

                return CustomSerialize(Name, _Dictionary);
            }

            /// <summary>
            /// Uses the shared serializer rather than CustomSerializer, so the converters below do
            /// not apply, but the result is wrapped the same way.
            /// </summary>
            public string SerializeObject(string Name, object ObjectToSerialize)
            {
                string JSONObject = MeldanixWebUtility.ScriptSerializer.Serialize(ObjectToSerialize);
                return NameJsonObject(Name, JSONObject);
            }

            public string SerializeObject(object ObjectToSerialize)
            {
                return MeldanixWebUtility.ScriptSerializer.Serialize(ObjectToSerialize);
            }

            public T DeserializeJsonString<T>(string StringToConvert)
            {
                return MeldanixWebUtility.ScriptSerializer.Deserialize<T>(StringToConvert);
            }

            /// <summary>
            /// Wraps JSON as a standalone declaration with a newline on each side. Example: Name
            /// "cfg" and {"a":1} give var cfg = {"a":1}; between two newlines. Name is inserted as
            /// is, so it must already be a valid script identifier.
            /// </summary>
            private string NameJsonObject(string Name, string JSONObject)
            {
                return Environment.NewLine + "var " + Name + " = " + JSONObject + ";" + Environment.NewLine;
            }
            private string CustomSerialize(string Name, object ObjectToSerialize)
            {
                string JSONObject = CustomSerializer.Serialize(ObjectToSerialize);
                return NameJsonObject(Name, JSONObject);
            }

            #region -- Custom JSON Converters --
            /// <summary>
            /// Handles Dictionary&lt;string, string&gt; and writes each null value as an empty
            /// string, so the script sees "" instead of null. Deserialize throws
            /// NotImplementedException, so these converters serve writing only.
            /// </summary>
            private sealed class NullValueConverter : JavaScriptConverter
            {
                public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
                {
                    throw new NotImplementedException();
                }

                public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
                {
                    Dictionary<string, string> KeyValues = (Dictionary<string, string>)obj;
                    Dictionary<string, object> Serialized = new Dictionary<string, object>();

                    foreach (var KV in KeyValues)
                    {
                        Serialized.Add(KV.Key.ToString(), KV.Value ?? string.Empty);
                    }

                    return Serialized;
                }

                public override IEnumerable<Type> SupportedTypes
                {
                    get
                    {
                        return new List<Type> { typeof(Dictionary<string, string>) };
                    }
                }
            }

            /// <summary>
            /// Same null-to-empty rule for StringDictionary. StringDictionary stores its keys in
            /// lower case, so the output keys come out lower-cased.
            /// </summary>
            private sealed class StringDictionaryConverter : JavaScriptConverter
            {
                public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
                {
                    throw new NotImplementedException();
                }

                public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
                {
                    StringDictionary KeyValues = (StringDictionary)obj;
                    Dictionary<string, object> Serialized = new Dictionary<string, object>();

                    foreach (DictionaryEntry KV in KeyValues)
                    {
                        Serialized.Add(KV.Key.ToString(), KV.Value ?? string.Empty);
                    }

                    return Serialized;
                }

                public override IEnumerable<Type> SupportedTypes
                {
                    get
                    {
                        return new List<Type> { typeof(StringDictionary) };
                    }
                }
            }

            /// <summary>
            /// Maps an ElementList to an object keyed by element name. Items whose exact type is
            /// not Element, subclasses included, are skipped, and two elements with the same Name
            /// make Add throw. Each Element value is then written by ElementConverter.
            /// </summary>
            private sealed class ElementListConverter : JavaScriptConverter
            {
                public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
                {
                    throw new NotImplementedException();
                }

                public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
                {
                    ElementList ListToSerialize = (ElementList)obj;
                    Dictionary<string, object> Serialized = new Dictionary<string, object>();

                    foreach (Object item in ListToSerialize)
                    {
                        if (item.GetType() == typeof(Element))
                        {
                            var element = (Element)item;
                            Serialized.Add(element.Name, element);
                        }
                    }

                    return Serialized;
                }

                public override IEnumerable<Type> SupportedTypes
                {
                    get
                    {
                        return new List<Type> { typeof(ElementList) };
                    }
                }
            }

            /// <summary>
            /// Writes an element's properties as a flat object of strings, calling ToString on
            /// every key and value.
            /// </summary>
            private sealed class ElementConverter : JavaScriptConverter
            {
                public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
                {
                    throw new NotImplementedException();
                }

                public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
                {
                    Element ElementToSerialize = (Element)obj;
                    Dictionary<string, object> Serialized = new Dictionary<string, object>();

                    IDictionaryEnumerator property = ((IDictionary)ElementToSerialize.Properties).GetEnumerator();

                    while (property.MoveNext())
                    {
                        Serialized.Add(property.Key.ToString(), property.Value.ToString());
                    }

                    return Serialized;
                }

                public override IEnumerable<Type> SupportedTypes
                {
                    get
                    {
                        return new List<Type> { typeof(Element) };
                    }
                }
            }

            #endregion

            #region -- Singleton Functions --
            /// <summary>
            /// The converters are registered once here. MaxJsonLength is taken from Configuration
            /// rather than left at the serializer default.
            /// </summary>
            private JSON()
            {
                CustomSerializer = new JavaScriptSerializer();

                CustomSerializer.MaxJsonLength = Configuration.MaxJsonLength;
                CustomSerializer.RegisterConverters(new List<JavaScriptConverter>
                {
                    new NullValueConverter(),
                    new StringDictionaryConverter(),
                    new ElementListConverter(),
                    new ElementConverter()
                });
            }
            private static readonly JSON instance = new JSON();
            #endregion
        }

        #endregion

        #region -- Server Side Encoding/Localization --
        /// <summary>
        /// Picks the encoding by EscapeType, and any EscapeType value not listed throws.
        /// </summary>
        public sealed class EncodeStrings
        {
            public string Encode(string val, EscapeType escapeType)
            {
                switch (escapeType)
                {
                    case EscapeType.HTML:
                        return HttpUtility.HtmlEncode(val);
                    case EscapeType.HTMLAttribute:
                        return HttpUtility.HtmlAttributeEncode(val);
                    case EscapeType.JavaScript:
                        return HttpUtility.JavaScriptStringEncode(val);
                    case EscapeType.Xml:
                        return XmlEncode(val);
                    case EscapeType.None:
                        return val;
                    case EscapeType.All:
                        // HTML encoding, then the escaping a JavaScript string needs.
                        return HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(val));
                    // Same escaping as JavaScript, with double quotes added around the result.
                    // Example: a"b becomes "a\"b".
                    case EscapeType.JavaScriptEncodeAndQuote:
                        return HttpUtility.JavaScriptStringEncode(val, true);
                    case EscapeType.CSharpStringOctal:
                        // Every character but letters, digits and spaces as an octal escape
                        // (\ooo), or \uXXXX above \377, for a quoted script string.
                        return string.Concat(System.Linq.Enumerable.Select(val ?? string.Empty, c => char.IsLetterOrDigit(c) || c == ' ' ? c.ToString()
                            : c <= '\xFF' ? "\\" + Convert.ToString(c, 8).PadLeft(3, '0') : "\\u" + ((int)c).ToString("X4")));
                    default:
                        throw new Exception("Unknown escape type used.");
                }
            }
            
            public static EncodeStrings Instance
            {
                get
                {
                    return instance;
                }
            }

            /// <summary>
            /// Escapes through XmlDocument: text set as InnerText comes back from InnerXml with
            /// &amp;, &lt; and &gt; escaped. Example: a&amp;b&lt;c becomes a&amp;amp;b&amp;lt;c.
            /// XmlResolver is null, so the document resolves no external resources.
            /// </summary>
            private string XmlEncode(string val)
            {
                var safeResolverDoc = new XmlDocument
                {
                    XmlResolver = null
                };
                XmlElement element = safeResolverDoc.CreateElement("root");
                element.InnerText = val;
                return element.InnerXml;
            }

            #region -- Singleton Functions --
            private EncodeStrings() { }
            private static readonly EncodeStrings instance = new EncodeStrings();
            #endregion
        }

        /// <summary>
        /// Looks up a string by code through Strings, fills in its format values, then encodes the
        /// result. HTML is the default escape.
        /// </summary>
        public sealed class LocalizeStrings
        {
            public string Localize(string code, EscapeType escapeType = EscapeType.HTML, params object[] formatValues)
            {
                return EncodeStrings.Instance.Encode(Strings.GetString(code, formatValues), escapeType);
            }

            public string Localize(string code, params object[] formatValues)
            {
                return Localize(code, EscapeType.HTML, formatValues);
            }

            /// <summary>
            /// Same as the first overload, but looks the string up for the given culture.
            /// </summary>
            public string Localize(string code, CultureInfo cultureInfo, EscapeType escapeType, params object[] formatValues)
            {
                return EncodeStrings.Instance.Encode(Strings.GetString(code, cultureInfo, formatValues), escapeType);
            }

            public string Format(string format, params object[] args)
            {
                return Strings.Format(format, args);
            }

            public static LocalizeStrings Instance
            {
                get
                {
                    return instance;
                }
            }

            #region -- Singleton Functions --
            private LocalizeStrings() { }
            private static readonly LocalizeStrings instance = new LocalizeStrings();
            #endregion
        }
        #endregion

        #region -- Defaults -- 

        /// <summary>
        /// RequestGuidKey is the HttpContext.Items key SoaAccessor reads the request GUID from.
        /// </summary>
        public static class Keys
        {
            public const string RequestGuidKey = "requestGuid";
            public const string DefaultClientSessionID = "sessionid";
            public const string UnityFormSessionID = "sessionid_ufkey";
        }

        #endregion

        #region -- Postback Type --
        /// <summary>
        /// NotPostBack is the default (zero) value.
        /// </summary>
        enum PostBack
        {
            NotPostBack = default,
            PartialPostBack,
            FullPostBack
        }

        /// <summary>
        /// A request that is not a postback is NotPostBack. A postback on a page with no
        /// ScriptManager can only be full. Otherwise IsInAsyncPostBack tells a partial (async)
        /// postback from a full one.
        /// </summary>
        private static PostBack getPostBackType(this Page page)
        {
            if (!page.IsPostBack)
            {
                return PostBack.NotPostBack;
            }

            var scriptManager = ScriptManager.GetCurrent(page);
            if (scriptManager == null)
            {
                return PostBack.FullPostBack;
            }

            return scriptManager.IsInAsyncPostBack ? PostBack.PartialPostBack : PostBack.FullPostBack;
        }
        #endregion

        #region -- Postback Events
        public static bool IsFullPostBack(this Page page)
        {
            return page.getPostBackType() == PostBack.FullPostBack;
        }

        public static bool IsPartialPostBack(this Page page)
        {
            return page.getPostBackType() == PostBack.PartialPostBack;
        }       

        /// <summary>
        /// For a partial postback, returns the __EVENTTARGET form field, the unique ID of the
        /// control that raised it; otherwise an empty string. The result can still be null when the
        /// form lacks that field.
        /// </summary>
        public static string GetPartialPostbackTargetUniqueId(this Page page)
        {
            return IsPartialPostBack(page) ? page.Request.Form["__EVENTTARGET"] : "";   
        }   
        #endregion
    }
}
