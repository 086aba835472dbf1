/*
 * Static helpers for the integration server: null and license checks that throw, lazy filtering,
 * date and keyword conversion, XML naming and validation messages. The main path builds a
 * per-datasource WCF binding config. GetConfigPath creates a Temp folder and has
 * EISEventDataManager write provider config files into it. It then makes sure a default template
 * exists and deletes any old merged file. CreateConfigFile then folds the Temp files onto the
 * template through MergeConfigFiles and removes Temp. ExecuteRequest sends one request to a SOAP
 * endpoint taken from app settings, using credentials that may come from DPAPI-protected registry
 * values and are cached in static fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Meldanix.Core;
using Meldanix.Core.ERS;
using Meldanix.Core.License;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.WorkView;
using Microsoft.Win32;
using ProductType = Meldanix.ProductType;


namespace Meldanix.Integrations.Server
{
    public class EISServiceUtil
    {
        /// <summary>
        /// Read once when the type initializes; a missing key becomes an empty string rather than
        /// null.
        /// </summary>
        private static readonly string _gcsEndPoint = ConfigurationManager.AppSettings["GCSEndpoint"] ?? string.Empty;
        private static readonly string _datasource = ConfigurationManager.AppSettings["dmsdatasource"] ?? String.Empty;

        /// <summary>
        /// May hold plain text or a "registry:HKLM\..." reference; extractRegistryvalue resolves it
        /// when ExecuteRequest first needs it.
        /// </summary>
        private static readonly string _gcsUserName = ConfigurationManager.AppSettings["GCSUserName"] ?? String.Empty;

        private static readonly string _gcsPassword = ConfigurationManager.AppSettings["GCSPassword"] ?? String.Empty;
        /// <summary>
        /// Resolved credentials are shared by all callers for the life of the application domain.
        /// They are only re-read while still empty, so a later registry change is not picked up
        /// once a value is cached.
        /// </summary>
        private static string _extractedUserName = string.Empty;
        private static string _extractedPassword = string.Empty;

        /// <summary>
        /// Explicit start at 70; EISPostIndex and EISPreCommit take 71 and 72 by implicit
        /// increment.
        /// </summary>
        public enum BLAQStatus : long
        {
            EISPreIndex = 70,
            EISPostIndex,
            EISPreCommit
        }
        const Int32 XML_RENDITION = 32;
        /// <summary>
        /// Relative folder name; GetConfigPath joins it to the directory returned by
        /// Directory.GetParent for the application base directory.
        /// </summary>
        public const string EIS_CONFIG_PATH = "ExternalEISProviders\\Configuration";

        /// <summary>
        /// Binding section whose children MergeConfigFiles never copies into the merged file.
        /// </summary>
        const string MELDANIX_ADAPTER_BINDING = "meldanixAdapterBinding";


        #region Constants

        /// <summary>
        /// Written as DefaultEISBindings.config when that file is absent. MergeConfigFiles needs
        /// every section here, including client, bindings, the behavior and extension lists,
        /// services and startup, because it selects those nodes in the merged document and uses
        /// them without null checks.
        /// </summary>
        const string EMPTY_CONFIG_FILE =
            "<?xml version='1.0' encoding='utf-8'?>\r\n"
            + "<configuration>\r\n" + "    "
            + "<system.serviceModel>\r\n" + "    "
            + "<behaviors>\r\n" + "        "
            + "<endpointBehaviors>\r\n" + "        "
            + "</endpointBehaviors>\r\n" + "\r\n" + "        "
            + "<serviceBehaviors>\t\r\n" + "\t\t" + "</serviceBehaviors>\r\n"
            + "    " + "</behaviors>\r\n" + "\r\n" + "    "
            + "<extensions>\r\n" + "        " + "<behaviorExtensions>       \r\n"
            + "        " + "</behaviorExtensions>\r\n" + "    "
            + "</extensions>\r\n" + "\r\n" + "    " + "<bindings>     \r\n"
            + "    " + "</bindings>\r\n" + "\r\n" + "    " + "<client>\r\n"
            + "    " + "</client>\r\n" + "\r\n" + "    " + "<services>\r\n"
            + "    " + "</services> \r\n" + "\r\n" + "    "
            + "</system.serviceModel>\r\n"
            + "    <startup useLegacyV2RuntimeActivationPolicy='true' />\r\n"
            + "    " + "</configuration>";


        /// <summary>
        /// Used by CreateUnboundedNode as the schema maxOccurs value, paired with MIN_OCCURENCE for
        /// minOccurs.
        /// </summary>
        public const string UNBOUNDED_OCCURENCE = "unbounded";
        internal const string MIN_OCCURENCE = "0";
        #endregion

        /// <summary>
        /// DocumenEvent is 0 and ScanEvent is 1.
        /// </summary>
        public enum EventType : long
        {
            DocumenEvent = 0, 
            ScanEvent
        }

        /// <summary>
        /// Throws a plain Exception naming the missing item and its id, e.g. ("Keyword Type", 12)
        /// gives "Cannot find Keyword Type with Id 12.". A non-nullable value type T never compares
        /// equal to null, so it never throws.
        /// </summary>
        public static void VerifyArgumentNotNull<T>(T obj, string argumentName, long itemTypeId)
        {
            if (obj == null)
            {
                throw new Exception(string.Format("Cannot find {0} with Id {1}.", argumentName, itemTypeId));
            }
        }

        /// <summary>
        /// Same check as the id overload, but the message reports the item by name.
        /// </summary>
        public static void VerifyArgumentNotNull<T>(T obj, string argumentName, string itemTypeName)
        {
            if (obj == null)
            {
                throw new Exception(string.Format("Cannot find {0} with Name {1}.", argumentName, itemTypeName));
            }
        }

        /// <summary>
        /// Throws a plain Exception carrying the caller's text unchanged.
        /// </summary>
        public static void VerifyArgumentNotNull<T>(T obj, string customMessage)
        {
            if (obj == null)
            {
                throw new Exception(customMessage);
            }
        }

        /// <summary>
        /// Asks the license manager of the session's datasource whether the product is accessible
        /// for this session, and throws InvalidLicensingException naming the product when it is
        /// not.
        /// </summary>
        public static void CheckForUserLicense(Session session, ProductType prodType)
        {
            if (!LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(session, prodType))
                throw new InvalidLicensingException(string.Format("{0} has not been properly licensed.", prodType));
        }

        /// <summary>
        /// Datasource-level check with no session: only asks whether the product is licensed at
        /// all.
        /// </summary>
        public static void CheckForLicense(string dataSourceName, ProductType prodType)
        {
            if (!LicenseManager.GetLicenseManager(dataSourceName).IsProductLicensed(prodType))
                throw new InvalidLicensingException(string.Format("{0} has not been properly licensed.", prodType));
        }

        /// <summary>
        /// Because this is an iterator, nothing runs until the first MoveNext, so a null predicate
        /// throws at enumeration time and not when Filter is called.
        /// </summary>
        public static IEnumerable<T> Filter<T>(IEnumerable<T> list, Predicate<T> predicate)
        {
            if (predicate == null)
            {
                throw new Exception("Predicate is null");
            }
            foreach (T obj in list)
            {
                if (predicate(obj))
                {
                    yield return obj;
                }
            }
            yield break;
        }

        /// <summary>
        /// Returns the path of a freshly rebuilt merged config. Order matters: Temp must exist
        /// before CreateTempConfigFiles writes into it, and the old merged file must be deleted
        /// because CreateConfigFile only writes when the target is absent.
        /// </summary>
        public static string GetConfigPath(string datasourceName)
        {

            DirectoryInfo parent = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory);
            string configDirectory = $"{parent.FullName}\\{EIS_CONFIG_PATH}";
            // Holds the per-provider files only while one build runs; CreateConfigFile deletes the
            // whole folder afterwards.
            string tempDirectory = configDirectory + "\\Temp";

            if (!Directory.Exists(tempDirectory))
            {
                Directory.CreateDirectory(tempDirectory);
            }

            EISEventDataManager manager = new EISEventDataManager(datasourceName);
            manager.CreateTempConfigFiles(datasourceName, tempDirectory);


            // Created once; later runs reuse the existing file as it stands, including any edits
            // to it.
            string defaultConfigpath = $"{configDirectory}\\DefaultEISBindings.config";
            if (!File.Exists(defaultConfigpath))
                File.WriteAllText(defaultConfigpath, EMPTY_CONFIG_FILE);

            // For datasource "Prod" this is "<configDirectory>\Prod_EISBindings.config".
            string configpath = $"{configDirectory}\\{datasourceName}_EISBindings.config";
            if (File.Exists(configpath))
            {
                File.Delete(configpath);
            }

            CreateConfigFile(datasourceName, configDirectory, configpath, tempDirectory, defaultConfigpath);
            return configpath;
        }

        /// <summary>
        /// Writes the merge only when the target is absent and Temp holds at least one file. With
        /// an empty Temp no merged file is written, and the path returned by GetConfigPath does not
        /// exist. Temp is deleted after a normal run, but the rethrow in the catch leaves it in
        /// place.
        /// </summary>
        private static void CreateConfigFile(string datasourceName, string configDirectory, string configpath, string tempDirectory, string defaultConfigpath)
        {
            string[] files = Directory.GetFiles(tempDirectory);
            if (!File.Exists(configpath) && files.Length > 0)
            {
                try
                {
                    XmlDocument mergedDoc = MergeConfigFiles(files, defaultConfigpath);

                    using (FileStream writer = new FileStream(configpath, FileMode.Create, FileAccess.Write))
                    {
                        mergedDoc.Save(writer);
                    }
                }
                catch
                {
                    ErrorViewerWriter.Write(0, "An Error occured while merging the Config Files.",
                        Microsoft.Extensions.Logging.LogLevel.Error);
                    // Rethrows the original exception with its stack trace after logging a generic
                    // message.
                    throw;
                }
            }

            Directory.Delete(tempDirectory, true);
        }

        /// <summary>
        /// Starts from the default template and folds each file in, in array order, section by
        /// section. A file entry is added only when no entry with the same key exists, so the
        /// template and earlier files win over later ones. The result stays in memory; the caller
        /// saves it.
        /// </summary>
        public static XmlDocument MergeConfigFiles(string[] paths, string defaultConfigpath)
        {
            // A null XmlResolver stops external resources from being resolved while documents are
            // loaded.
            XmlDocument mergedDoc = new XmlDocument { XmlResolver = null };
            SecureXmlDocument.SecureLoad(mergedDoc, defaultConfigpath);

            // open each file and append to the output
            for (int i = 0; i < paths.Length; i++)
            {
                XmlDocument xmlDoc = new XmlDocument { XmlResolver = null };
                SecureXmlDocument.SecureLoad(xmlDoc, paths[i]);

                // Endpoints from every file are appended to the first client element found in the
                // template.
                XmlNode providerElement = mergedDoc.SelectSingleNode("//client");
                XmlNode providerToMerge = xmlDoc.SelectSingleNode("//client");
                // Snapshot taken before this file's endpoints are appended, so two endpoints with
                // the same name in one file are both added.
                List<XmlNode> providerMergedChildNodes = providerElement.ChildNodes.Cast<XmlNode>().ToList();

                if (providerToMerge != null)
                {
                    foreach (XmlNode ndToMerge in providerToMerge.ChildNodes)
                    {
                        XmlAttribute addressProp = ndToMerge.Attributes["address"];
                        //Skip endpoints with the meldanix:// binding.
                        if (addressProp != null && !addressProp.Value.StartsWith("meldanix://", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Names are matched exactly and case-sensitively against endpoints
                            // already in the merged client section.
                            string newBindingName = ndToMerge.Attributes["name"].Value;

                            var endpointToMerge = (from XmlNode nd in providerMergedChildNodes
                                                   where nd.Attributes["name"].Value.Equals(newBindingName)
                                                   select nd).ToList();

                            // Only the attributes are copied onto the new endpoint; the source
                            // endpoint's child elements are not carried over.
                            if (endpointToMerge.Count == 0)
                            {
                                XmlElement newChildBinding = mergedDoc.CreateElement("endpoint");
                                foreach (XmlAttribute attr in ndToMerge.Attributes)
                                {
                                    XmlAttribute newAttr = mergedDoc.CreateAttribute(attr.Name);
                                    newAttr.Value = attr.Value;
                                    newChildBinding.Attributes.Append(newAttr);
                                }

                                providerElement.AppendChild(newChildBinding);
                            }
                            else if (endpointToMerge.Count > 0 &&
                                     string.Compare(endpointToMerge[0].OuterXml, ndToMerge.OuterXml, StringComparison.InvariantCultureIgnoreCase) != 0)
                            {
                                // On a name clash with different content, compared as whole
                                // OuterXml ignoring case, the existing endpoint is kept and only
                                // an error is logged.
                                ErrorViewerWriter.Write(0, "This Endpoint already exists with different settings",
                                    Microsoft.Extensions.Logging.LogLevel.Error);   
                            }
                        }
                    }
                }

                // merge nodes to <bindings>
                XmlNode bindingElement = mergedDoc.SelectSingleNode("//bindings");
                // Children of bindings are binding-type elements, e.g. basicHttpBinding, matched
                // by element name ignoring case.
                XmlNode bindingsElement = xmlDoc.SelectSingleNode("//bindings");
                if (bindingsElement != null)
                    foreach (XmlNode bindingChildNode in bindingsElement.ChildNodes)
                    {
                        var newName = bindingChildNode.Name;
                        if (string.Compare(newName, MELDANIX_ADAPTER_BINDING, StringComparison.InvariantCultureIgnoreCase) == 0)
                            continue;
                        var bindingMergedChild = bindingElement.ChildNodes.Cast<XmlNode>().Where(nd => string.Compare(nd.Name, newName, StringComparison.InvariantCultureIgnoreCase) == 0).ToList();
                        // A binding type not yet present is copied with its inner XML; attributes
                        // on the type element itself are not copied.
                        if (bindingMergedChild.Count == 0)
                        {
                            XmlElement newChildBinding = mergedDoc.CreateElement(newName);
                            newChildBinding.InnerXml = bindingChildNode.InnerXml;
                            bindingElement.AppendChild(newChildBinding);
                        }
                        else if (bindingMergedChild.Count == 1)
                        {
                            // For an existing type, each binding whose name is not yet present is
                            // appended with its attributes and inner XML. An existing name keeps
                            // the earlier version and logs nothing.
                            foreach (XmlNode newchildBindingInfo in bindingChildNode.SelectNodes("binding"))
                            {
                                if (
                                    !bindingMergedChild[0].ChildNodes.Cast<XmlNode>().Where(nd =>
                                        nd.Attributes["name"] != null && nd.Attributes["name"].Value == newchildBindingInfo.Attributes["name"].Value)
                                        .Any())
                                {
                                    XmlElement newChildBinding = mergedDoc.CreateElement("binding");
                                    foreach (XmlAttribute attr in newchildBindingInfo.Attributes)
                                    {
                                        XmlAttribute newAttr = mergedDoc.CreateAttribute(attr.Name);
                                        newAttr.Value = attr.Value;
                                        newChildBinding.Attributes.Append(newAttr);
                                    }
                                    newChildBinding.InnerXml = newchildBindingInfo.InnerXml;
                                    bindingMergedChild[0].AppendChild(newChildBinding);
                                }
                            }
                        }
                    }

                //Copy behaviors
                XmlNode endpointBehaviors = mergedDoc.SelectSingleNode("//behaviors/endpointBehaviors");
                // Endpoint behaviors, service behaviors, behavior extensions and services all
                // follow one rule. A new name is copied with its attributes and inner XML under a
                // fixed element name; an existing name is kept silently.
                XmlNode endpointBehaviorsToMerge = xmlDoc.SelectSingleNode("//behaviors/endpointBehaviors");
                // Snapshot, so a name repeated within one file is added each time.
                List<XmlNode> endpointBehaviorMergedChildNodes = endpointBehaviors.ChildNodes.Cast<XmlNode>().ToList();
                if (endpointBehaviorsToMerge != null)
                    foreach (XmlNode endpointBehavior in endpointBehaviorsToMerge.ChildNodes)
                    {
                        var newBehaviorName = endpointBehavior.Attributes["name"].Value;
                        var endpointBehaviorToMerge =
                            endpointBehaviorMergedChildNodes.Where(nd => nd.Attributes["name"].Value.Equals(newBehaviorName)).ToList();
                        if (endpointBehaviorToMerge.Count == 0)
                        {
                            XmlElement newBehavior = mergedDoc.CreateElement("behavior");
                            foreach (XmlAttribute attr in endpointBehavior.Attributes)
                            {
                                XmlAttribute newAttr = mergedDoc.CreateAttribute(attr.Name);
                                newAttr.Value = attr.Value;
                                newBehavior.Attributes.Append(newAttr);
                            }

                            newBehavior.InnerXml = endpointBehavior.InnerXml;
                            endpointBehaviors.AppendChild(newBehavior);
                        }
                    }

                // Same merge as endpoint behaviors, matched by the name attribute.
                XmlNode serviceBehaviors = mergedDoc.SelectSingleNode("//behaviors/serviceBehaviors");
                XmlNode serviceBehaviorsToMerge = xmlDoc.SelectSingleNode("//behaviors/serviceBehaviors");
                List<XmlNode> serviceBehaviorMergedChildNodes = serviceBehaviors.ChildNodes.Cast<XmlNode>().ToList();
                if (serviceBehaviorsToMerge != null)
                    foreach (XmlNode endpointBehavior in serviceBehaviorsToMerge.ChildNodes)
                    {
                        var newBehaviorName = endpointBehavior.Attributes["name"].Value;
                        var serviceBehaviorToMerge =
                            serviceBehaviorMergedChildNodes.Where(nd => nd.Attributes["name"].Value.Equals(newBehaviorName)).ToList();
                        if (serviceBehaviorToMerge.Count == 0)
                        {
                            XmlElement serviceBehavior = mergedDoc.CreateElement("behavior");
                            foreach (XmlAttribute attr in endpointBehavior.Attributes)
                            {
                                XmlAttribute newAttr = mergedDoc.CreateAttribute(attr.Name);
                                newAttr.Value = attr.Value;
                                serviceBehavior.Attributes.Append(newAttr);
                            }

                            serviceBehavior.InnerXml = endpointBehavior.InnerXml;
                            serviceBehaviors.AppendChild(serviceBehavior);
                        }
                    }

                // Extensions are matched by name and recreated as "add" elements whatever the
                // source element was called.
                XmlNode behaviorExtensions = mergedDoc.SelectSingleNode("//extensions/behaviorExtensions");
                XmlNode behaviorExtensionsToMerge = xmlDoc.SelectSingleNode("//extensions/behaviorExtensions");
                List<XmlNode> behaviorExtensionMergedChildNodes = behaviorExtensions.ChildNodes.Cast<XmlNode>().ToList();
                if (behaviorExtensionsToMerge != null)
                    foreach (XmlNode behaviorExtn in behaviorExtensionsToMerge.ChildNodes)
                    {
                        var newBehaviorExtnName = behaviorExtn.Attributes["name"].Value;
                        var behaviorExtensionToMerge =
                            behaviorExtensionMergedChildNodes.Where(nd => nd.Attributes["name"].Value.Equals(newBehaviorExtnName)).ToList();
                        if (behaviorExtensionToMerge.Count == 0)
                        {
                            XmlElement newBehaviorExtension = mergedDoc.CreateElement("add");
                            foreach (XmlAttribute attr in behaviorExtn.Attributes)
                            {
                                XmlAttribute newAttr = mergedDoc.CreateAttribute(attr.Name);
                                newAttr.Value = attr.Value;
                                newBehaviorExtension.Attributes.Append(newAttr);
                            }

                            newBehaviorExtension.InnerXml = behaviorExtn.InnerXml;
                            behaviorExtensions.AppendChild(newBehaviorExtension);
                        }
                    }

                // merge services to <services>
                XmlNode servicesElement = mergedDoc.SelectSingleNode("//services");
                // Services merge by name like the behavior lists; an existing service keeps its
                // template or earlier-file content.
                XmlNode servicesToMerge = xmlDoc.SelectSingleNode("//services");
                List<XmlNode> serviceMergedChildNodes = servicesElement.ChildNodes.Cast<XmlNode>().ToList();
                if (servicesToMerge != null)
                    foreach (XmlNode serviceToMerge in servicesToMerge.ChildNodes)
                    {
                        var newServiceName = serviceToMerge.Attributes["name"].Value;
                        var serviceElementToMerge = serviceMergedChildNodes.Where(nd => nd.Attributes["name"].Value.Equals(newServiceName)).ToList();
                        if (serviceElementToMerge.Count == 0)
                        {
                            XmlElement newService = mergedDoc.CreateElement("service");
                            foreach (XmlAttribute attr in serviceToMerge.Attributes)
                            {
                                XmlAttribute newAttr = mergedDoc.CreateAttribute(attr.Name);
                                newAttr.Value = attr.Value;
                                newService.Attributes.Append(newAttr);
                            }

                            newService.InnerXml = serviceToMerge.InnerXml;
                            servicesElement.AppendChild(newService);
                        }
                    }
                // merge config startup
                XmlNode configElement = mergedDoc.SelectSingleNode("//configuration/startup");
                // Startup attributes missing from the merged element are added; those already
                // present keep their value.
                XmlNode configToMerge = xmlDoc.SelectSingleNode("//configuration/startup");
                if (configToMerge != null)
                {
                    // Lazy view over the live child list, so children appended inside the loop
                    // below count for later iterations, unlike the snapshot lists above.
                    IEnumerable<XmlNode> configMergedChildNodes = configElement.ChildNodes.Cast<XmlNode>();
                    foreach (XmlAttribute configAttribute in configToMerge.Attributes)
                    {
                        if (configElement.Attributes[configAttribute.Name] == null)
                        {
                            XmlAttribute attr = mergedDoc.CreateAttribute(configAttribute.Name);
                            attr.Value = configAttribute.Value;
                            configElement.Attributes.Append(attr);
                        }
                    }

                    foreach (XmlNode childNode in configToMerge.ChildNodes)
                    {
                        // Child elements are matched by name ignoring case; new ones get
                        // attributes only, no inner content.
                        if (configMergedChildNodes.Where(nd => 0 == string.Compare(nd.Name, childNode.Name, true)).ToList().Count == 0)
                        {
                            XmlElement newService = mergedDoc.CreateElement(childNode.Name);
                            foreach (XmlAttribute attr in childNode.Attributes)
                            {
                                XmlAttribute newAttr = mergedDoc.CreateAttribute(attr.Name);
                                newAttr.Value = attr.Value;
                                newService.Attributes.Append(newAttr);
                            }

                            configElement.AppendChild(newService);
                        }
                    }
                }
            }

            return mergedDoc;
        }

        public static bool IsDocumentLocked(Document doc)
        {
            // Combines two LockTypes flag bits into one mask and reports whether IsLocked returns
            // true for it.
            return doc.IsLocked((LockTypes)(4 | 32));
        }

		/// <summary>
		/// UPDATE_FAILED is -1, UPDATE_NOCHANGE 0, UPDATE_UPDATED 1 and DOCUMENTLOCKED 2.
		/// </summary>
		public enum DocumentUpdateResultCode
        {
            UPDATE_FAILED = -1, 
            UPDATE_NOCHANGE = 0, 
            UPDATE_UPDATED = 1, 
            DOCUMENTLOCKED = 2, 
		}

        /// <summary>
        /// Runs the action and, on any exception, logs the provider type and item type id. A second
        /// message is logged when the exception's simple type name equals MAPPER_EXCEPTION ignoring
        /// case. The exception is then rethrown unchanged.
        /// </summary>
        internal static void WrapInWorkflowTrycatch(Action action, EISEventDataManager.EISProviderType providerType, long itemtypeId)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {        
                ErrorViewerWriter.Write(0,
                    string.Format("An exception occured within the Workflow Application configured for {0} {1}.", providerType, itemtypeId),
                    Microsoft.Extensions.Logging.LogLevel.Error);
                if (string.Compare(e.GetType().Name, EISExternalDataHandler.MAPPER_EXCEPTION, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    ErrorViewerWriter.Write(0, EISExternalDataHandler.ERROR_IN_MAPPING,
                        Microsoft.Extensions.Logging.LogLevel.Error);
                }
                throw;
            }


        }

        /// <summary>
        /// Creates a keyword of the given type. A null or empty value produces a blank keyword
        /// instead of setting an empty string.
        /// </summary>
        public static Keyword CreateKeywordWithValue(string keywordValue, Session session, Int64 keyTypeId)
        {
            Keyword keyword = KeywordType.CreateKeyword((Meldanix.ISession)session, keyTypeId);

            // Only Set the keyword value if its a valid string. else do a set blank.
            if (!String.IsNullOrEmpty(keywordValue))
                keyword.SetLocalizedString(keywordValue);
            else
                keyword.SetBlank();
            return keyword;
        }

        /// <summary>
        /// Attaches a system-level token with username, password and datasource, sends the request
        /// as a one-item list, and returns the first response after calling Validate on it.
        /// </summary>
        public static Response ExecuteRequest(Request request)
        {
            AuthenticationToken systemLevelAuth = new AuthenticationToken();
            // Resolved on first use; a value that resolves to empty is resolved again on the next
            // call.
            if (String.IsNullOrEmpty(_extractedUserName))
                _extractedUserName = extractRegistryvalue(_gcsUserName);

            if (String.IsNullOrEmpty(_extractedPassword))
                _extractedPassword = extractRegistryvalue(_gcsPassword);

            systemLevelAuth.AddParameter("username",_extractedUserName);
            systemLevelAuth.AddParameter("password", _extractedPassword);
            systemLevelAuth.AddParameter("datasource", _datasource);

            request.AuthenticationToken = systemLevelAuth;

            RequestList reqList = new RequestList();
            reqList.Add(request);

            // A new client with fresh stateless state is created for every call.
            var client = SoapServiceClient.GetServiceClient(_gcsEndPoint, new StatelessClientState(), String.Empty);
            Response responseObj = (client.Execute((IRequestList)reqList) as ResponseList)[0] as Response;
            responseObj.Validate();
            return responseObj;
        }

        /// <summary>
        /// Expects "registry:HKLM\&lt;subkey&gt;,&lt;valueName&gt;", e.g.
        /// "registry:HKLM\Software\App,Secret" opens subkey "Software\App" and reads value
        /// "Secret". The stored bytes are DPAPI-unprotected in machine scope and decoded as UTF-16.
        /// A value lacking the case-sensitive prefix, or not splitting into exactly two parts, is
        /// returned unchanged.
        /// </summary>
        private static string extractRegistryvalue(string value) 
        {
            string returnVal = value;
            string registryPath = @"registry:HKLM\";
            
            if (value.StartsWith(registryPath, StringComparison.Ordinal)) 
            {
                string[] registryValues = value.Split(',');
                if (registryValues.Length == 2)
                {
                    string prefixSubKey = registryValues[0].Substring(registryPath.Length);

                    try
                    {
                        using (RegistryKey masterKey = Registry.LocalMachine.OpenSubKey(prefixSubKey))
                        {
                            byte[] decryptedKey = (byte[]) masterKey.GetValue(registryValues[1]);
                            returnVal = Encoding.Unicode.GetString(ProtectedData.Unprotect(decryptedKey,
                                null, DataProtectionScope.LocalMachine));
                        }
                    }
                    catch
                    {
                        // Any failure is reported as this exception and the original cause is
                        // dropped: missing key, missing value, non-binary data or failed
                        // decryption.
                        throw new System.ApplicationException("Registry key " + prefixSubKey + " was not found or access was denied.");
                    }
                }
            }

            return returnVal;
        }

        public static string GetDateTimeAsUTCString(DateTime dt)
        {
            // Converts to UTC first, treating Unspecified kind as local, then uses the universal
            // sortable "u" pattern yyyy-MM-dd HH:mm:ssZ.
            return dt.ToUniversalTime().ToString("u");
        }

        public static string GetDateAsString(DateTime dt)
        {
            // Date only, with no time-zone conversion.
            return dt.ToString("yyyy-MM-dd");
        }


        /// <summary>
        /// Schema element with minOccurs 0 and maxOccurs unbounded, i.e. optional and repeatable.
        /// </summary>
        public static XmlSchemaElement CreateUnboundedNode(string nodeName)
        {
            XmlSchemaElement node = new XmlSchemaElement()
            {
                Name = nodeName,
                MaxOccursString = EISServiceUtil.UNBOUNDED_OCCURENCE,
                MinOccursString = EISServiceUtil.MIN_OCCURENCE
            };

            return node;
        }


        /// <summary>
        /// Adds one message per missing item. With no parent, "Keyword 'A' is required."; with
        /// parentType "Group" and name "G", "Keyword 'A' in Group 'G' is required.". A null
        /// collection adds nothing.
        /// </summary>
        public static void AppendValidationErrorMessages(IEnumerable<EISGatewayOpItem> missingOpItems, string missingType,
            List<string> validationErrors, string parentType = "", string parentCanonicalName = "")
        {
            if (missingOpItems != null)
            {
                if (string.IsNullOrEmpty(parentType))
                {
                    validationErrors.AddRange(missingOpItems.Select
                        (opitem => String.Format("{0} '{1}' is required.", missingType, opitem.CanonicalName)));
                }
                else
                {
                    validationErrors.AddRange
                        (missingOpItems.Select
                        (opitem => String.Format("{0} '{1}' in {2} '{3}' is required.", missingType,
                                                          opitem.CanonicalName, parentType, parentCanonicalName)));
                }
            }
        }


        /// <summary>
        /// Date attributes become yyyy-MM-dd and DateTime attributes a UTC "u" string. Blank values
        /// and other attribute types pass through unchanged. Convert.ToDateTime parses with the
        /// current culture and throws FormatException on unparseable text.
        /// </summary>
        public static string ConverWVDateNDateTimeObject(IAttribute attr, string WVvalue)
        {
            string keywordValue = WVvalue;
            switch (attr.Type)
            {
                case Meldanix.WorkView.AttributeType.Date:
                    if (!string.IsNullOrWhiteSpace(keywordValue))
                    {
                        keywordValue = GetDateAsString(Convert.ToDateTime(keywordValue));
                    }
                    break;

                case Meldanix.WorkView.AttributeType.DateTime:
                    if (!string.IsNullOrWhiteSpace(keywordValue))
                    {
                        keywordValue = GetDateTimeAsUTCString(Convert.ToDateTime(keywordValue));
                    }
                    break;
            }
            return keywordValue;
        }

        /// <summary>
        /// Returns an Xml or Json writer already bound to the stream; any other format throws
        /// NotSupportedException before the stream is touched.
        /// </summary>
        public static IFormatWriter CreateFormatWriter(MessageFormat format, Stream stream)
        {
            IFormatWriter formatWriter = null;
            switch (format)
            {
                case MessageFormat.Xml:
                    formatWriter = new XmlFormatWriter();
                    break;
                case MessageFormat.Json:
                    formatWriter = new JsonFormatWriter();
                    break;
                default:
                    throw new NotSupportedException(string.Format("The format is not supported for serialization: {0}", format));
            }

            formatWriter.InitializeFormatterStream(stream);
            return formatWriter;
        }

        /// <summary>
        /// Validates and creates a valid XML Tag from keyword names.
        /// </summary>
        public static string GetValidXMLName(string nodeName)
        {
            // Remove # 
            nodeName = nodeName.Replace("#", "Num");

            //Replace & with and
            nodeName = nodeName.Replace("&", "and");

            // Remove all non alphanumeric 
            nodeName = Regex.Replace(nodeName, "[^\\w\\d_]", "_");

            //Names cannot start with number
            var r = new Regex(@"^\d.*");
            // Example: "#1 Item & Co" becomes "Num1 Item and Co", then "Num1_Item_and_Co". A
            // leading digit gets "__", so "2nd" becomes "__2nd". \w also keeps non-ASCII letters.
            if (r.IsMatch(nodeName))
            {
                nodeName = "__" + nodeName;
            }
            return nodeName;
        }
    }
    #region Comparer Classes
    /// <summary>
    /// Orders Element objects by their "name" value with culture-sensitive string comparison; an
    /// argument that is not an Element fails with NullReferenceException.
    /// </summary>
    public class EnumElementComparer : IComparer
    {
        public int Compare(Object e1, Object e2)
        {

            string aname = (e1 as Element)["name"].ToString();
            string bname = (e2 as Element)["name"].ToString();

            return aname.CompareTo(bname);
        }

    }

    /// <summary>
    /// Ids are compared as strings, so "10" sorts before "9".
    /// </summary>
    public class ElementIDComparer : IComparer
    {
        public int Compare(Object e1, Object e2)
        {

            string aname = (e1 as Element)["id"].ToString();
            string bname = (e2 as Element)["id"].ToString();

            return aname.CompareTo(bname);
        }

    }

    /// <summary>
    /// Convert.ToString turns a null formName into an empty string, which sorts first.
    /// </summary>
    public class FormElementComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            string xformName = Convert.ToString(((Element)x)["formName"]);
            string yformName = Convert.ToString(((Element)y)["formName"]);

            return xformName.CompareTo(yformName);
        }
    }
    #endregion
}
