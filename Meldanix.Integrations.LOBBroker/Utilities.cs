using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

namespace Meldanix.Integrations.LOBBroker
{
    /// <summary>
    /// This class contains a grab bag of utility methods used within the LOBB.
    /// </summary>
    public class Utilities
    {

        /// <summary>
        /// The comparison is culture-invariant and case-insensitive by default. The result is
        /// negative, zero or positive, as with string.Compare.
        /// </summary>
        public static int StringCompare(string left, string right, bool bIgnoreCase = true)
        {
            return string.Compare(left, right, bIgnoreCase, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts an xml string to an object.
        /// </summary>
        /// <param name="xmlString">An XML string.</param>
        /// <param name="objectType">The type of object to return.</param>
        /// <returns>An object.</returns>
        public static object ConvertXmlToObject(string xmlString, Type objectType)
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(objectType);

                using (var stringReader = new StringReader(xmlString))
                {
                    // A null resolver stops the reader from fetching external DTDs or entities
                    // while deserializing.
                    var xmlSettings = new XmlReaderSettings
                    {
                        XmlResolver = null
                    };

                    using (var reader = XmlReader.Create(stringReader, xmlSettings))
                    {
                        return ser.Deserialize(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                LOBBrokerLogger.Instance.LogError(ex.Message, ex);
                // The error is logged, then rethrown with its original stack.
                throw;
            }
        }

        /// <summary>
        /// Converts an object to an xml string.
        /// </summary>
        /// <param name="obj">The object to convert.</param>
        /// <param name="objectType">The type of object to convert (required hwen obj is null).</param>
        /// <returns>An XML string.</returns>
        public static string ConvertObjectToXml(object obj, Type objectType = null)
        {
            try
            {
                // obj may be null only when objectType is given. Otherwise GetType throws, and
                // that exception is logged and rethrown.
                Type t = objectType ?? obj.GetType();
                // A string that already parses as XML is returned as is rather than being wrapped.
                // Any other string is serialized as a string element.
                if (t == typeof(string) && IsXml(obj as string))
                {
                    //object is actually an XML string.
                    return (string)obj;
                }

                XmlSerializer ser = new XmlSerializer(t);

                using (StringWriter sw = new StringWriter())
                {
                    ser.Serialize(sw, obj);
                    return sw.ToString();
                }
            }
            catch (Exception ex)
            {
                LOBBrokerLogger.Instance.LogError(ex.Message, ex);
                throw;
            }
        }

        public static object ReadXmlStreamToObject(Stream xmlStream, Type objectType)
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(objectType);

                // Disposing this reader also closes the caller's stream.
                using (var streamReader = new StreamReader(xmlStream))
                {
                    var xmlSettings = new XmlReaderSettings
                    {
                        XmlResolver = null
                    };

                    using (var reader = XmlReader.Create(streamReader, xmlSettings))
                    {
                        return ser.Deserialize(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                LOBBrokerLogger.Instance.LogError(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// The writer is flushed but left open. The returned stream is positioned after the written
        /// XML, so callers must rewind it before reading.
        /// </summary>
        public static Stream WriteObjectToXmlStream(StreamWriter writer, object obj, Type objectType = null)
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(objectType ?? obj.GetType());
                ser.Serialize(writer, obj);
                writer.Flush();
                return writer.BaseStream;
            }
            catch (Exception ex)
            {
                LOBBrokerLogger.Instance.LogError(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns true if the string passed in is of XML format; returns false otherwise.
        /// </summary>
        public static bool IsXml(string testStr)
        {
            // Parses the whole input. Any exception gives false, including the one thrown for
            // null. DTDs are skipped rather than rejected.
            try
            {
                var settings = new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Ignore
                };

                using (StringReader sr = new StringReader(testStr))
                {
                    using (XmlReader reader = XmlReader.Create(sr, settings))
                    {
                        while (reader.Read()) { }
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Create a stream from a string.
        /// </summary>
        /// <param name="inputString">the input string</param>
        /// <param name="resetStreamPosition">will reset the stream cursor to the beginning of the stream</param>
        /// <param name="forceDocumentEncoding">By default the stream will be Unicode encoded.
        /// If this param is true it will use UTF-8 encoding.</param>
        public static Stream GenerateStreamFromString(string inputString, bool resetStreamPosition = false, bool forceDocumentEncoding = false)
        {
            // The capacity is only an initial size hint. The writer is not disposed, so the stream
            // stays open. The default StreamWriter writes UTF-8 without a byte-order mark, while
            // Encoding.UTF8 writes one.
            MemoryStream stream = new MemoryStream(inputString.Length);
            StreamWriter writer = forceDocumentEncoding ? new StreamWriter(stream, Encoding.UTF8) : new StreamWriter(stream);
            writer.Write(inputString);
            writer.Flush();

            // Without the reset, the position stays at the end and a read returns nothing.
            if (resetStreamPosition)
            {
                stream.Position = 0;
            }

            return stream;
        }

        /// <summary>
        /// Create a sting from a stream.
        /// </summary>
        /// <param name="inputStream">the input stream</param>
        public static string GenerateStringFromStream(Stream inputStream)
        {
            var response = string.Empty;
            // Reads from the stream's current position. The reader is not disposed, so the stream
            // stays open.
            StreamReader responseReader = new StreamReader(inputStream);
            response = responseReader.ReadToEnd();
            return response;
        }

        /// <summary>
        /// Gets the path of the currently executing assembly
        /// </summary>
        /// <returns></returns>
        public static string GetExecutingAssemblyBasePath()
        {
            string assemblyPath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            return Path.GetDirectoryName(assemblyPath) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Removes empty and null strings from an array of strings
        /// </summary>
        /// <param name="strs">strings to be considered for empty and null values</param>
        /// <returns>string array without empty and null values</returns>
        public static string[] RemoveEmptyStrings(string[] strs)
        {
            //--count number of non-empty strings-----
            int count = 0;
            foreach (string s in strs)
            {
                // Whitespace-only strings count as empty, as well as null and "".
                if (!string.IsNullOrWhiteSpace(s))
                    count++;
            }
            // When nothing needs removing, the same array instance is returned, not a copy.
            if (count == strs.Length)
                return strs;

            string[] betterStrs = new string[count];
            count = 0;
            foreach (string s in strs)
            {
                if (!string.IsNullOrWhiteSpace(s))
                    betterStrs[count++] = s;
            }
            return betterStrs;
        }

        /// <summary>
        /// Check if search string is a wild card search.
        /// Currently wild card search string has '*'.
        /// </summary>
        /// <param name="searchStr">Search string</param>
        /// <returns>true or false</returns>
        public static bool IsWildcardSearch(string searchStr)
        {
            // Only '*' counts. A pattern containing only '?' is not a wildcard search. Null input
            // throws.
            if (searchStr.Contains("*"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Trims the input and drops every trailing '*'. For example, " abc** " becomes "abc". Null
        /// or blank input gives an empty string.
        /// </summary>
        public static string CleanupAutoCompleteSearchString(string str)
        {
            var searchStr = SafeStringTrim(str);
            if (!string.IsNullOrWhiteSpace(searchStr))
            {
                if (searchStr.EndsWith("*"))
                {
                    searchStr = searchStr.TrimEnd('*');
                }
            }

            return searchStr;
        }

        /// <summary>
        /// Convert a string into a regular expression
        /// </summary>
        public static string ConvertWildcardToRegEx(string testValue)
        {
            // The result is anchored with ^ and $ unless the pattern begins or ends with '*'. For
            // example, "a*b?" becomes "^a(.)*b(.)$".
            testValue = testValue.Trim();

            StringBuilder buff = new StringBuilder( testValue.Length + 1 );

            if( ! testValue.StartsWith( "*" ) )
                buff.Append( "^" );

            //---split on special regex characters
            Regex r = new Regex( @"(\.|\$|\^|\{|\[|\(|\||\)|\*|\+|\?|\\)", RegexOptions.Singleline );
            // The capture group makes Split keep each special character as its own element. ']'
            // and '}' are not split out, so they pass through literally.
            string[] split = r.Split( testValue );
            foreach( string s in split )
            {
                if( s.CompareTo( "?" ) == 0 )        // single char wildcard
                    buff.Append( "(.)" );
                else if( s.CompareTo( "*" ) == 0 )        // multiple char wildcard
                    buff.Append( "(.)*" );
                //---these are special regex characters and thus need to be escaped---
                else if( s.CompareTo( "." )  == 0 ||
                         s.CompareTo( "$" ) == 0 ||
                         s.CompareTo( "^" ) == 0 ||
                         s.CompareTo( "{" ) == 0 ||
                         s.CompareTo( "[" ) == 0 ||
                         s.CompareTo( "(" ) == 0 ||
                         s.CompareTo( "|" ) == 0 ||
                         s.CompareTo( ")" ) == 0 ||
                         s.CompareTo( "+" ) == 0 ||
                         s.CompareTo( @"\" ) == 0
                    )
                    buff.AppendFormat( @"\{0}", s );
                else
                    buff.Append( s ); // normal string
            }

            if( ! testValue.EndsWith( "*" ) )
                buff.Append( "$" );

            return buff.ToString();

        }

        /// <summary>
        /// Helper method for finding a child node by name.
        /// </summary>
        /// <param name="startNode">The node whose children we want to search.</param>
        /// <param name="name">The name of the desired child node.</param>
        /// <returns></returns>
        public static XmlNode FindChild(XmlNode startNode, string name)
        {
            XmlNode node = startNode.FirstChild;
            while (node != null)
            {
                // Culture-sensitive and case-sensitive match. Returns the first matching direct
                // child, or null.
                if (string.Compare(node.Name, name) == 0)
                    break;
                node = node.NextSibling;
            }
            return node;
        }

        /// <summary>
        /// String to boolean convertor for Status node.
        /// </summary>
        /// <param name="s"></param>
        /// <returns>boolean</returns>
        public static bool ActiveStringToBool(string s)
        {
            // An empty string throws IndexOutOfRangeException. Only a leading 'A' or 'a' counts as
            // active.
            char c = s[0];

            if (c == 'A' || c == 'a')
                return true;    // is active

            return false; // inactive
        }

        public static bool StringToBool(string s)
        {
            if (string.IsNullOrWhiteSpace(s))
                return false; // Non-existent value otherwise true

            // Only the first character matters, so "Tx" gives true and "yes" gives false.
            char c = s[0];
            if (c == 'T' || c == 't') // True
                return true;    // is active

            return false; // inactive
        }

        /// <summary>
        /// Check for null or empty item string and throw an exception if item info is missing
        /// </summary>
        /// <param name="val"></param>
        /// <param name="exceptionString"></param>
        public static void VerifyStringIsNotNullOrEmpty(string val, string exceptionString)
        {
            if (string.IsNullOrWhiteSpace(val))
            {
                throw new LOBBrokerException(exceptionString, ErrorCode.ERROR_KEY_REQUIRED);
            }
        }

        /// <summary>
        /// Convenience method for trimming a string that might be null.
        /// </summary>
        public static string SafeStringTrim(string str)
        {
            if (string.IsNullOrWhiteSpace(str))
                return string.Empty;
            return str.Trim();
        }

        /// <summary>
        /// Returns a SHA1 checksum.
        /// </summary>
        /// <param name="hashThis">The string we wish to hash.</param>
        /// <returns>The SHA1-encrypted string.</returns>
        public static string GetChecksum(string hashThis)
        {
            StringBuilder sb = new StringBuilder();

            // ASCII encoding turns non-ASCII characters into '?' before hashing, so different
            // inputs can share a checksum. The output is 40 lowercase hex characters.
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(hashThis);

            using (SHA1 sha1 = new SHA1CryptoServiceProvider())
            {
                byte[] hash = sha1.ComputeHash(bytes);
                foreach (byte b in hash)
                {
                    sb.AppendFormat("{0:x2}", b);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Get the .NET type for a given named LOBB type.
        /// </summary>
        public static Type GetLOBBrokerType(string typeName, Assembly lobbSchemaAssembly)
        {
            // Both null and a case-insensitive "System.String" map to string.
            if ((typeName == null) || (string.Compare(typeName, "System.String", true) == 0))
            {
                return typeof(string); // strings are never serialized unless specified
            }
            else if (string.Compare(typeName, "System.Object", true) == 0)
            {
                // System.Object is not a specific .NET object to allow XML assembly to handle this
                // condition as it sees appropriate.
                return typeof(object);
            }
            else
            {
                // Returns null when the assembly has no type with that name.
                return lobbSchemaAssembly.GetType(typeName);
            }
        }

        /// <summary>
        /// Gets the .NET type whose name matches the root element of the xml request/response.
        /// </summary>
        /// <param name="response">XML request/response</param>
        /// <param name="lobbSchemaAssembly">the LOBB Schema assembly</param>
        public static Type GetLOBBrokerTypeFromResponse(string response, Assembly lobbSchemaAssembly)
        {
            // Schema documents return null without being parsed.
            if (response.Contains("<xs:schema "))
                return null;

            string rootNodeName = string.Empty;
            using (StringReader strReader = new StringReader(response))
            {
                var xmlSettings = new XmlReaderSettings
                {
                    XmlResolver = null
                };

                using (var reader = XmlReader.Create(strReader, xmlSettings))
                {
                    while (reader.Read())
                    {
                        if ((reader.NodeType == XmlNodeType.Element) && (reader.Depth == 0))
                        {
                            // This is the qualified name, including any prefix, and it is compared
                            // with simple type names. A prefixed root element therefore matches no
                            // type.
                            rootNodeName = reader.Name;
                            break;
                        }
                    }
                }

                // The first type in assembly order with a matching name wins. GetTypes can throw
                // ReflectionTypeLoadException.
                foreach (Type type in lobbSchemaAssembly.GetTypes())
                {
                    if (rootNodeName == type.Name)
                    {
                        return type;
                    }
                }

            }

            return null;
        }

        /// <summary>
        /// Every failure is logged and returns default(T). That includes a created object that is
        /// not a T, because the cast runs inside the try.
        /// </summary>
        public static T CreateInstanceFromDLL<T>(string _typeName, string _assemblyName)
        {
            string basePath = Utilities.GetExecutingAssemblyBasePath();
            try
            {
                Assembly loadedAssembly = Assembly.LoadFrom(Path.Combine(basePath, _assemblyName));
                Type type = loadedAssembly.GetType(_typeName);
                if (type == null)
                {
                    LOBBrokerLogger.Instance.LogError("Failed to create type \'{0}" + _typeName);
                    return default(T);
                }
                return (T)Activator.CreateInstance(type);
            }
            catch (ReflectionTypeLoadException e)
            {
                LOBBrokerLogger.Instance.LogError($"Failed to load assembly \'{_assemblyName}\' and create type \'{_typeName}", e);
                if (e.LoaderExceptions != null)
                {
                    foreach (Exception exl in e.LoaderExceptions)
                        LOBBrokerLogger.Instance.LogError(exl.Message, exl);
                }
            }
            catch (Exception ex)
            {
                LOBBrokerLogger.Instance.LogError($"Failed to load assembly \'{_assemblyName}\' and create type \'{_typeName}", ex);
            }
            return default(T);
        }

        /// <summary>
        /// Wrapper to create an object instance dynamically based assembly and type name.
        /// This assumes a default constructor is available. No LOBB REQUEST STRINGS can be
        /// used with this API.
        /// </summary>
        /// <param name="assemblyName">the name of the assembly</param>
        /// <param name="typeName">the name of the type</param>
        public static object CreateDynamicInstanceFromDLL(string assemblyName, string typeName)
        {
            try
            {
                string basePath = GetExecutingAssemblyBasePath();
                Assembly schemaLoaderAssembly = Assembly.LoadFrom(Path.Combine(basePath, assemblyName));
                Type schemaLoaderType = schemaLoaderAssembly.GetType(typeName);

                if (schemaLoaderType == null)
                {
                    LOBBrokerLogger.Instance.LogError("Failed to create type \'{0}" + typeName);
                    return null;
                }

                return Activator.CreateInstance(schemaLoaderType);
            }
            catch (ReflectionTypeLoadException re)
            {
                LOBBrokerLogger.Instance.LogError($"Failed to load assembly '{assemblyName}' and create type '{typeName}", re);
                if (re.LoaderExceptions != null)
                {
                    foreach (Exception exl in re.LoaderExceptions)
                        LOBBrokerLogger.Instance.LogError(exl.Message, exl);
                }
            }
            catch (Exception ex)
            {
                LOBBrokerLogger.Instance.LogError($"Failed to load assembly '{assemblyName}' and create type '{typeName}", ex);
            }

            return null;
        }

        /// <summary>
        /// The guard throws for null before the try. Creation failures are logged and return null.
        /// </summary>
        public static object CreateDynamicInstanceFromType(Type schemaLoaderType)
        {
            ArgumentGuard(schemaLoaderType, "SchemaLoaderType");

            try
            {
                return Activator.CreateInstance(schemaLoaderType);
            }
            catch (ReflectionTypeLoadException re)
            {
                LOBBrokerLogger.Instance.LogError($"Failed to create type '{schemaLoaderType}", re);
                if (re.LoaderExceptions != null)
                {
                    foreach (Exception exl in re.LoaderExceptions)
                        LOBBrokerLogger.Instance.LogError(exl.Message, exl);
                }
            }
            catch (Exception ex)
            {
                LOBBrokerLogger.Instance.LogError($"Failed to create type '{schemaLoaderType}", ex);
            }

            return null;
        }

        /// <summary>
        /// An empty string is rejected; a whitespace-only string is accepted.
        /// </summary>
        public static void ArgumentGuard(string str, string name)
        {
            if (string.IsNullOrEmpty(str))
            {
                throw new LOBBrokerException(string.Format("The string argument {0} was not provided.", name), ErrorCode.ERROR_MISSING_ARGUMENT);
            }
        }

        public static void ArgumentGuard(object obj, string name)
        {
            if (obj == null)
            {
                throw new LOBBrokerException(string.Format("The argument {0} was not provided.", name), ErrorCode.ERROR_MISSING_ARGUMENT);
            }
        }
    }
}
