using System;
using System.IO;
using System.Xml;
using System.Linq;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Xml.Linq;
using System.Xml.Schema;

namespace Meldanix.Integrations
{
    /// <summary>
    /// Provides a set of common static methods needed for the messaging libraries
    /// </summary>
    public static class MessagingUtilities
    {
        public const long MAXXSDFILESIZE = 10240000;
        private const int MEMORY_STREAM_INITIAL_SIZE = 32768;

        private const string MESSAGETYPENAME_FORMAT = "{0}#{1}"; //{0}=TargetNamespace, {1}=RootName

        /// <summary>
        /// The on-ramp properties a message item carries, by the property name the on-ramps
        /// (EisOnRamp, WebServicePublishingOnRamp) write them under.
        /// </summary>
        public static readonly Dictionary<string, OnRampPropertiesType> OnRampPropertiesDict =
            new Dictionary<string, OnRampPropertiesType>
            {
                { "httpMethod", OnRampPropertiesType.HttpMethod },
                { "OnRampID", OnRampPropertiesType.OnRampID },
                { "OnRampName", OnRampPropertiesType.OnRampName },
            };

        /// <summary>
        /// Converts a string into a Stream
        /// </summary>
        public static Stream GenerateStreamFromString(this string inputString, bool resetStreamPosition = false, bool forceDocumentEncoding = false)
        {
            // The initial capacity is only a hint; the stream grows as the encoded bytes exceed
            // the character count.
            MemoryStream retStream = new MemoryStream(inputString.Length);
            // Both branches write UTF-8, but the explicit Encoding.UTF8 instance also emits a byte
            // order mark at the start of the stream.
            StreamWriter streamWriter = forceDocumentEncoding 
                ? new StreamWriter(retStream, Encoding.UTF8) 
                : new StreamWriter(retStream);
            
            streamWriter.Write(inputString);
            // Flush pushes buffered text into the MemoryStream; the writer is not disposed because
            // that would also close the returned stream.
            streamWriter.Flush();

            // By default the position is left at the end, so callers reading immediately must
            // rewind first.
            if (resetStreamPosition)
            {
                retStream.Position = 0;
            }

            return retStream;
        }

        /// <summary>
        /// Converts a stream into a string
        /// </summary>
        public static string GenerateStringFromStream(this Stream inputStream)
        {
            String result = String.Empty;

            // Seeking to the start means the input must be seekable, and the whole stream is read
            // regardless of its current position.
            inputStream.Seek(0, SeekOrigin.Begin);
            // The reader is not disposed, so the input stream stays open for the caller.
            StreamReader reader = new StreamReader(inputStream);
            result = reader.ReadToEnd();

            return result;
        }


        /// <summary>
        /// Verifies that an object is not null (throws an exception that includes the item type ID if it is)
        /// </summary>
        public static void VerifyArgumentNotNull<T>(T obj, string argumentName, Int64 itemTypeId)
        {
            if (obj == null)
            {
                throw new Exception(string.Format("Cannot find {0} with Id {1}.", argumentName, itemTypeId));
            }
        }

        /// <summary>
        /// Verifies that an object is not null (throws an exception that includes the item type name if it is)
        /// </summary>
        public static void VerifyArgumentNotNull<T>(T obj, string argumentName, string itemTypeName)
        {
            if (obj == null)
            {
                throw new Exception(string.Format("Cannot find {0} with Name {1}.", argumentName, itemTypeName));
            }
        }

        /// <summary>
        /// Verifies that an object is not null (throws an exception with the custom message if it is)
        /// </summary>
        public static void VerifyArgumentNotNull<T>(T obj, string customMessage)
        {
            if (obj == null)
            {
                throw new Exception(customMessage);
            }
        }

        /// <summary>
        /// Compare two strings either case sensitive or insensitive and return the
        /// compare number of equal, less than, or greater than
        /// </summary>
        /// <returns>integer offset indicate the rank the string should be in an
        /// alphanumeric sort, a return value of zero indicates that they should have
        /// the same ranking using the definition of alphanumeric sort order</returns>
        public static int StringCompare(string left, string right, bool bIgnoreCase = true)
        {
            // Culture-invariant comparison keeps ordering identical across machine locales; a null
            // string sorts before any non-null string.
            return string.Compare(left, right, bIgnoreCase, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Loads a stream into an XmlDocument
        /// Always Ignores Dtd (Security Consideration).
        /// </summary>
        public static XmlDocument LoadXmlDocumentFromStream(Stream stream, bool bIgnoreNamespaces)
        {
            XmlDocument xmlDocument = null;

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            using (XmlReader reader = XmlReader.Create(new StreamReader(stream), settings))
            {
                if (bIgnoreNamespaces)
                {

                    // The namespace-stripping reader is built over the DTD-ignoring reader, so the
                    // DtdProcessing setting still applies to the original parse.
                    using (XmlReader removedNamespacesReader = RemoveAllXmlNamespaces(reader))
                    {
                        xmlDocument = new XmlDocument();
                        xmlDocument.Load(removedNamespacesReader);
                    }
                }
                else
                {
                    xmlDocument = new XmlDocument();
                    xmlDocument.Load(reader);
                }
            }

            return xmlDocument;
        }

        /// <summary>
        /// Loads a string into and XmlDocument
        /// Always Ignores Dtd (Security Consideration).
        /// </summary>
        public static XmlDocument LoadXmlDocumentFromString(string msgItemData, bool bIgnoreNamespaces)
        {
            XmlDocument xmlDocument = null;

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            using (XmlReader reader = XmlReader.Create(new StringReader(msgItemData), settings))
            {
                if (bIgnoreNamespaces)
                {
                    using (XmlReader removedNamespacesReader = RemoveAllXmlNamespaces(reader))
                    {
                        xmlDocument = new XmlDocument();
                        xmlDocument.Load(removedNamespacesReader);
                    }
                }
                else
                {
                    xmlDocument = new XmlDocument();
                    xmlDocument.Load(reader);
                }
            }

            return xmlDocument;
        }

        /// <summary>
        /// Loads an XML string and apply an XSLT
        /// Always Ignores Dtd (Security Consideration).
        /// </summary>
        public static Stream ApplyTransformation(Stream stream, XslCompiledTransform transformation, IEnumerable<KeyValuePair<string, object>> arguments = null)
        {
            if (transformation != null)
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Ignore;
                using (StreamReader sr = new StreamReader(stream))
                using (XmlReader xmlReader = XmlReader.Create(sr, settings))
                {
                    XsltArgumentList argumentList = null;

                    if (arguments != null)
                    {
                        argumentList = new XsltArgumentList();

                        foreach (var keyValuePair in arguments)
                        {
                            // Parameters are added with an empty namespace URI, so stylesheet
                            // parameters must be unqualified; a duplicate key makes AddParam
                            // throw.
                            argumentList.AddParam(keyValuePair.Key, string.Empty, keyValuePair.Value);
                        }
                    }

                    var replacementStream = new MemoryStream(MEMORY_STREAM_INITIAL_SIZE);
                    try
                    {
                        transformation.Transform(xmlReader, argumentList, replacementStream);
                        // Rewound so the caller can read the transformed output from the start
                        // without seeking.
                        replacementStream.Seek(0, SeekOrigin.Begin);

                        // The caller's stream is disposed only after the transform succeeds; on
                        // failure it is left open and the exception propagates, so callers must
                        // keep using the returned stream and never the one they passed in.
                        stream.Close();
                        stream.Dispose();
                        stream = replacementStream;
                    }
                    catch (Exception)
                    {
                        // Only the partially written replacement is discarded here, so a failed
                        // transform leaves the input stream to the caller.
                        replacementStream.Close();
                        replacementStream.Dispose();
                        throw;
                    }
                }
            }

            return stream;
        }

        /// <summary>
        /// Loads an XML string and apply an XSLT to it, then return the converted string
        /// Always Ignores Dtd (Security Consideration).
        /// </summary>
        public static string ApplyTransformation(string strXml, XslCompiledTransform transformation, Dictionary<string, object> arguments = null)
        {
            if (transformation != null)
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Ignore;
                using (StringReader sr = new StringReader(strXml))
                using (XmlReader xmlReader = XmlReader.Create(sr, settings))
                {
                    XsltArgumentList argumentList = null;

                    if (arguments != null)
                    {
                        argumentList = new XsltArgumentList();

                        foreach (var keyValuePair in arguments)
                        {
                            argumentList.AddParam(keyValuePair.Key, string.Empty, keyValuePair.Value);
                        }
                    }

                    var xsltString = new StringBuilder();
                    // The writer is never flushed or disposed before ToString, so output still
                    // buffered in the writer may be missing from the returned string.
                    var resultWriter = XmlWriter.Create(xsltString);

                    transformation.Transform(xmlReader, argumentList, resultWriter);
                    strXml = xsltString.ToString();
                }
            }

            return strXml;
        }

        /// <summary>
        /// Takes an XPath query expression and runs it against an XML file to obtain a list of results.
        /// </summary>
        public static List<object> EvalulateXPath(XPathDocument xDoc, XPathExpression queryExpr)
        {
            List<object> retList = new List<object>();
            XPathNavigator nav = xDoc.CreateNavigator();
            object doNav = nav.Evaluate(queryExpr);

            // Return types not listed here, such as String, produce an empty list.
            switch (queryExpr.ReturnType)
            {
                case XPathResultType.Boolean:
                    {
                        bool boolVal = (bool)doNav;
                        retList.Add(boolVal);
                        break;
                    }
                case XPathResultType.Number:
                    {
                        double doubleVal = (double)doNav;
                        retList.Add(doubleVal);
                        break;
                    }
                case XPathResultType.Navigator:
                    {
                        // An XPath result of this type is not a string, so the as-cast yields null
                        // and a single null entry is added to the list.
                        string strVal = doNav as string;
                        retList.Add(strVal);
                        break;
                    }
                case XPathResultType.NodeSet:
                    {
                        // The expression is evaluated a second time to get an iterator; each node
                        // contributes its string value, so an empty node set returns an empty
                        // list.
                        XPathNodeIterator iter = nav.Select(queryExpr);

                        while (iter.MoveNext())
                        {
                            retList.Add(iter.Current.Value);
                        }
                        break;
                    }
            }

            return retList;
        }

        /// <summary>
        /// Uses Linq to remove all the namespaces from an XmlDocument
        /// </summary>
        public static XmlReader RemoveAllXmlNamespaces(XmlReader xml)
        {
            // The whole input is materialised as an XDocument before stripping, so memory use
            // grows with document size.
            return RemoveAllXmlNamespaces(XDocument.Load(xml));
        }

        /// <summary>
        /// Uses Linq to remove all the namespaces from an XmlDocument
        /// </summary>
        public static XmlReader RemoveAllXmlNamespaces(XDocument xDoc)
        {
            // Namespace declarations are removed before renaming; otherwise xmlns attributes would
            // remain on elements whose names no longer carry a namespace. Attribute names keep any
            // namespace they had.
            xDoc.Descendants().Attributes().Where(attr => attr.IsNamespaceDeclaration).Remove();
            foreach (var elem in xDoc.Descendants())
            {
                // Assigning the local name drops both prefix and namespace, so elements that
                // differ only by namespace become indistinguishable afterwards.
                elem.Name = elem.Name.LocalName;
            }

            return xDoc.CreateReader();
        }

        /// <summary>
        /// Appends a new object to the end of an array
        /// </summary>
        public static T[] AppendToArray<T>(T[] oldArray, T newObj)
        {
            // A new array is allocated on every call, so appending n items one at a time costs O(n
            // squared) copying; a null array throws.
            T[] newArray = new T[oldArray.Length + 1];
            Array.ConstrainedCopy(oldArray, 0, newArray, 0, oldArray.Length);
            newArray.SetValue(newObj, oldArray.Length);

            return newArray;
        }

        /// <summary>
        /// Formats the XmlMessageName from the Xml message's targetNamespace and rootNode
        /// </summary>
        public static string FormatXmlMessageName(string targetNamespace, string rootNode)
        {
            // For example, namespace "urn:a" and root "Order" give "urn:a#Order"; a null namespace
            // gives "#Order".
            return string.Format(MESSAGETYPENAME_FORMAT, targetNamespace, rootNode);
        }

        /// <summary>
        /// An Xsd info containing the target namespace and the roots for the schema file.
        /// </summary>
        /// <returns>An xsd info containing the target namespace and the roots for the schema file.</returns>
        /// <exception cref="ArgumentException">If you attempt to provide an XSD greater than the max file size</exception>
        public static XsdInfo ParseXSDFile(string filename, out string blobData)
        {
            // Do not parse the schema if it is larger than the max file size.
            FileInfo info = new FileInfo(filename);
            // The limit is checked against the on-disk byte length before anything is read, so an
            // oversized file is rejected without loading it; a file of exactly MAXXSDFILESIZE
            // bytes is still accepted.
            if (info.Length > MAXXSDFILESIZE)
            {
                throw new ArgumentException("Invalid Xsd file size.");
            }

            blobData = File.ReadAllText(filename);

            return ParseXSD(blobData);
        }

        /// <summary>
        /// An Xsd info containing the target namespace and the roots for the schema file.
        /// </summary>
        /// <returns>An xsd info containing the target namespace and the roots for the schema file.</returns>
        public static XsdInfo ParseXSD(string xsdData)
        {
            return ParseXSD(xsdData, true);
        }

        /// <summary>
        /// An Xsd info containing the target namespace and the roots for the schema file.
        /// </summary>
        /// <returns>An xsd info containing the target namespace and the roots for the schema file.</returns>
        public static XsdInfo ParseXSD(string xsdData, bool compileSchema)
        {
            string ns = string.Empty;
            List<string> rootNames = new List<string>();

            XmlSchemaSet set = new XmlSchemaSet();
            using (var stream = new StringReader(xsdData))
            {
                // Loads the schema and adds it to the schema set.
                XmlSchema schema = XmlSchema.Read(XmlReader.Create(stream, new XmlReaderSettings() { XmlResolver = null }), null);
                set.Add(schema);
            }

            if (compileSchema)
            {
                // Compiling resolves the schema and raises errors for an invalid schema; pass
                // false to read root names from an uncompiled schema.
                set.Compile();
            }

            foreach (XmlSchema schema in set.Schemas())
            {
                // With more than one schema in the set, the last one's target namespace wins while
                // root names from all schemas are accumulated.
                ns = schema.TargetNamespace;
                // Only global element declarations are counted as roots, e.g. a schema with
                // top-level elements Order and Invoice yields two roots and IsMultiRootedSchema is
                // true.
                foreach (XmlSchemaElement element in (compileSchema ? schema.Elements.Values.OfType<XmlSchemaElement>() : schema.Items.OfType<XmlSchemaElement>()))
                {
                    rootNames.Add(element.Name);
                }
            }

            return new XsdInfo(ns, rootNames);
        }

        /// <summary>
        /// An Xsd info containing the target namespace and the roots for the schema file.
        /// </summary>
        public class XsdInfo
        {
            /// <summary>
            /// Creates an Xsd info containing the target namespace and the roots for the schema file.
            /// </summary>
            public XsdInfo(string targetNamespace, List<string> schemaRoots)
            {
                TargetNamespace = targetNamespace;
                SchemaRoots = schemaRoots;
            }

            /// <summary>
            /// Returns true if the Schema has more than one root.
            /// </summary>
            public bool IsMultiRootedSchema => SchemaRoots.Count > 1;

            /// <summary>
            /// Returns true if the Schema contains the provided root.
            /// </summary>
            public bool IsSchemaRoot(string rootName)
            {
                // Root matching is case sensitive.
                return SchemaRoots.Any(s => string.Equals(s, rootName, StringComparison.InvariantCulture));
            }

            public string TargetNamespace { get; private set; }

            public List<string> SchemaRoots { get; private set; }
        }
    }
}
