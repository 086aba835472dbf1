/*
 * Service models that sit between Unity service requests and responses and the core types.
 * ConfigurationServiceModel reads project fields and uploaded assembly files from request
 * parameters and streamed uploads. It resolves or stores referenced assemblies, and writes source
 * code, assembly records, project summaries and compile diagnostics back as elements and outbound
 * streams. DigitalSignaturesServiceModel resolves the requested rendition and reports signatures
 * and their validity. LoggingServiceModel serializes one script document log entry, and
 * MailServiceModel parses pipe-delimited ID lists and message fields. Most request-reading
 * properties call Service.GetRequestProperty with a typed default each time they are read, and
 * nothing caches them except the assembly info and serializer fields.
 */
namespace Meldanix.Core.Unity.ServiceModelLayer
{
    using System;
    using System.Web;
    using System.IO;
    using System.Drawing.Imaging;
    using System.Data;
    using System.Linq;
    using System.Reflection;
    using System.Data.Common;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Resources;
    using System.ComponentModel;
    using System.Security.Cryptography;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO.Compression;
    using System.Text;
    using Meldanix;
    using Meldanix.Types;
    using Meldanix.Core;
    using Meldanix.Authentication;
    using Meldanix.Data;
    using Meldanix.Drawing;
    using Meldanix.FullText;
    using Meldanix.Localization;
    using Meldanix.Services;
    using Meldanix.Services.Common;
    using Meldanix.Types.Emit;
    using Meldanix.Unity;
    using Meldanix.Unity.Common;
    using Meldanix.Unity.Common.Compilation;
    using Meldanix.Public;
    using Meldanix.WorkView;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Shared;
    using FenteLor;
    using Meldanix.Logging.Legacy;
    using Meldanix.Core.Audit;
    using Meldanix.Core.Healthcare;
    using Meldanix.Data.Legacy;
    using Meldanix.Common.Core;
    using Meldanix.Core.Unity;
    using Handler = Meldanix.Core.Unity.Handler;
    using Rendition = Meldanix.Core.Rendition;


    /// <summary>
    /// Handles configuration requests: project properties, assembly uploads and references, two-way
    /// exchange of source code over streamed files, and formatting of compilation results for the
    /// response.
    /// </summary>
    internal sealed class ConfigurationServiceModel : UnityServiceModel
    {
        /// <summary>
        /// Backing field for the AssemblyInfo property; it is filled on first access and reused for
        /// the rest of this model's life.
        /// </summary>
        private AssemblyInfo _assemblyInfo;
        /// <summary>
        /// These key names serve both as request parameter names and as response element property
        /// names, so GetAssemblyInfoAsElement and GetProjectAndVersionElement write "description",
        /// "type", "modified" and "version" under the same keys that the properties below read.
        /// </summary>
        internal const string PROJECT_ID = "id";
        internal const string PROJECT_VERSION_ID = "version";
        internal const string PROJECT_NAME = "name";
        internal const string PROJECT_DESCRIPTION = "description";
        internal const string PROJECT_COMMENTS = "comments";
        internal const string PROJECT_LANGUAGE_ID = "language";
        internal const string PROJECT_TYPE_ID = "type";
        internal const string PROJECT_LAST_MODIFIED = "modified";
        /// <summary>
        /// String defaults supplied as the default argument to GetRequestProperty for the matching
        /// keys.
        /// </summary>
        internal static readonly string PROJECT_NAME_DEFAULT =
            string.Empty;
        internal static readonly string PROJECT_DESCRIPTION_DEFAULT =
            string.Empty;
        internal static readonly string PROJECT_COMMENTS_DEFAULT =
            string.Empty;
        /// <summary>
        /// Default for the "modified" request property, taken from BelviZaEmptyTime.Value.
        /// </summary>
        internal static readonly DateTime PROJECT_LAST_MODIFIED_DEFAULT =
            BelviZaEmptyTime.Value;
        /// <summary>
        /// Numeric defaults; a zero ID, language or type is what the properties below are given as
        /// their default argument.
        /// </summary>
        internal const long PROJECT_ID_DEFAULT = 0;
        internal const long PROJECT_LANGUAGE_ID_DEFAULT = 0;
        internal const long PROJECT_TYPE_ID_DEFAULT = 0;
        internal const long PROJECT_VERSION_ID_DEFAULT = 0;
        /// <summary>
        /// Reads the "id" parameter on every access; nothing is cached, so repeated reads repeat
        /// the lookup.
        /// </summary>
        internal long ProjectID => this.Service.GetRequestProperty(
            ConfigurationServiceModel.PROJECT_ID, 
            ConfigurationServiceModel.PROJECT_ID_DEFAULT);
        internal long ProjectVersionID => this.Service.GetRequestProperty(
            ConfigurationServiceModel.PROJECT_VERSION_ID, 
            ConfigurationServiceModel.PROJECT_VERSION_ID_DEFAULT);
        internal string ProjectName => this.Service.GetRequestProperty(
            ConfigurationServiceModel.PROJECT_NAME, 
            ConfigurationServiceModel.PROJECT_NAME_DEFAULT);
        internal string ProjectDescription => this.Service.GetRequestProperty(
            ConfigurationServiceModel.PROJECT_DESCRIPTION, 
            ConfigurationServiceModel.PROJECT_DESCRIPTION_DEFAULT);
        internal string ProjectComments => this.Service.GetRequestProperty(
            ConfigurationServiceModel.PROJECT_COMMENTS, 
            ConfigurationServiceModel.PROJECT_COMMENTS_DEFAULT);
        /// <summary>
        /// The language arrives as a long and is cast to ScriptLanguage; a C# enum cast does no
        /// range check, so an unknown number yields a value with no named member rather than an
        /// error.
        /// </summary>
        internal ScriptLanguage ProjectLanguage => (ScriptLanguage)
            this.Service.GetRequestProperty(
                ConfigurationServiceModel.PROJECT_LANGUAGE_ID, 
                (long)ConfigurationServiceModel.PROJECT_LANGUAGE_ID_DEFAULT);
        /// <summary>
        /// Same pattern as ProjectLanguage, reading "type" as a long and casting it to ProjectType
        /// without validation.
        /// </summary>
        internal ProjectType ProjectType => (ProjectType)
            this.Service.GetRequestProperty(
                ConfigurationServiceModel.PROJECT_TYPE_ID, 
                (long)ConfigurationServiceModel.PROJECT_TYPE_ID_DEFAULT);
        /// <summary>
        /// Reads "modified" as a DateTime here, while GetSourceFiles reads the same key on each
        /// file element as a boolean flag.
        /// </summary>
        internal DateTime ProjectLastModified => 
            this.Service.GetRequestProperty(
                ConfigurationServiceModel.PROJECT_LAST_MODIFIED, 
                ConfigurationServiceModel.PROJECT_LAST_MODIFIED_DEFAULT);

        internal ConfigurationServiceModel(ServiceClassBase svc, 
            Request request, Response response) : base(svc, request, response)
        {
        }

        /// <summary>
        /// Collects the uploaded assembly files: streams named "streamedData" are paired by
        /// position with the pipe-separated "uploadTag" parameter, read whole and base64-encoded.
        /// The dll is required, while the pdb and xml doc come back as empty strings when absent.
        /// The streamed file list is then released from the pool, and the handler and references
        /// are read from other request parameters.
        /// </summary>
        internal void GetAssemblyData(
            Session session, 
            out string base64Dll, 
            out string base64Pdb, 
            out string base64XmlDoc, 
            out IEnumerable<AssemblyInfo> references,
            out Handler handler)
        {
            // GetStreams fills both out parameters: the readable streams and the StreamedFileList
            // that owns them in the pool.
            List<Stream> streams;
            StreamedFileList filelist;
            this.GetStreams(
                "streamedData", 
                out streams, 
                out filelist);
            // For example, "dll|xml" gives two tags, so streams[0] is the dll, streams[1] is the
            // xml doc and the pdb stays null. Empty entries are dropped, so "dll||xml" also yields
            // only two tags.
            string[] uploadTag = 
                Convert.ToString(
                    this.Request.Parameters.Values["uploadTag"]).Split(
                        new char[] { '|' }, 
                        StringSplitOptions.RemoveEmptyEntries);
            Stream dllStream = null;
            Stream pdbStream = null;
            Stream xmlDocStream = null;
            // An unknown tag throws before any stream is read. A repeated tag overwrites the
            // earlier assignment, so the later stream wins.
            for (int i = 0; i < uploadTag.Length; i++)
            {
                if (uploadTag[i] == "dll")
                {
                    dllStream = streams[i];
                }
                else if (uploadTag[i] == "pdb")
                {
                    pdbStream = streams[i];
                }
                else if (uploadTag[i] == "xml")
                {
                    xmlDocStream = streams[i];
                }
                else
                {
                    throw new ApplicationException(
                        "An unrecognized file was uploaded.");
                }
            }
                        
            if (dllStream != null)
            {
                // The buffer is sized from the stream's Length, filled by a single Read call, and
                // the stream is closed once encoded.
                byte[] buffer = new byte[dllStream.Length];
                dllStream.Read(buffer, 0, buffer.Length);
                base64Dll = Convert.ToBase64String(buffer);
                dllStream.Close();
            }
            else
            {
                // The dll is the only mandatory upload; without it the call ends here and none of
                // the later outputs are produced.
                throw new ApplicationException(
                    "Required dll bytes have not been uploaded.");
            }
            if (pdbStream != null)
            {
                byte[] buffer = new byte[pdbStream.Length];
                pdbStream.Read(buffer, 0, buffer.Length);
                base64Pdb = Convert.ToBase64String(buffer);
                pdbStream.Close();
            }
            else
            {
                // An empty string, not null, marks a missing pdb; the xml doc below follows the
                // same rule.
                base64Pdb = string.Empty;
            }
            if (xmlDocStream != null)
            {
                byte[] buffer = new byte[xmlDocStream.Length];
                xmlDocStream.Read(buffer, 0, buffer.Length);
                base64XmlDoc = Convert.ToBase64String(buffer);
                xmlDocStream.Close();
            }
            else
            {
                base64XmlDoc = string.Empty;
            }
            // Removal from the pool comes only after all tagged streams have been read and closed.
            StreamService.RemoveStreamedFileListFromPool(filelist);
            // The handler and references come from plain request parameters and do not depend on
            // the uploaded streams.
            handler = this.getHandler();
            references = this.GetReferences(session);
        }

        /// <summary>
        /// Returns null when the request has no "handler" parameter. Otherwise it builds a Handler
        /// carrying the "Class" name and one HandlerCategory per entry in "Interfaces", and sets
        /// only InterfaceName on each category.
        /// </summary>
        private Handler getHandler()
        {
            Handler h = null;
            if (this.Request.Parameters.Values.ContainsKey("handler"))
            {
                h = new Handler();
                Element handlerElem = (Element)this.Request.Parameters.AccessElement("handler");
                h.QualifiedClassName = Convert.ToString(handlerElem.GetProperty("Class"));
                // The "Interfaces" property is cast to ElementList, and each element's "Name"
                // becomes one category in list order.
                foreach (Element interfaceElem in (ElementList)handlerElem.GetProperty("Interfaces"))
                {
                    string interfaceName = Convert.ToString(interfaceElem.GetProperty("Name"));
                    HandlerCategory cat = new HandlerCategory();
                    cat.InterfaceName = interfaceName;
                    h.HandlerCategories.Add(cat);
                }
            }
            return h;
        }


        /// <summary>
        /// Reads the "references" list from the request and passes it to
        /// GetReferencesFromElementList.
        /// </summary>
        internal IEnumerable<AssemblyInfo> GetReferences(Session session)
        {
            ElementList refList = 
                (ElementList)this.Request.Parameters.AccessList("references");
            return this.GetReferencesFromElementList(session, refList);
        }


        /// <summary>
        /// Turns each reference element into an AssemblyInfo, keeping list order. An element with
        /// "assemblyID" must match a stored assembly, or the call throws. Any other element is
        /// looked up by full name and hash as a Dll, and when no match exists a new record is built
        /// and stored, so this method can write to the store.
        /// </summary>
        internal IEnumerable<AssemblyInfo> GetReferencesFromElementList(
            Session session, ElementList refList)
        {
            IList<AssemblyInfo> assemblies = new List<AssemblyInfo>();
            foreach (Element refElement in refList)
            {
                // The presence of "assemblyID" alone picks the lookup path, even when name and
                // hash are also present.
                if (refElement.Properties.Contains("assemblyID"))
                {
                    long ID = Convert.ToInt64(
                        refElement.Properties["assemblyID"]);
                    // A reference by ID that resolves to nothing aborts the whole list, and
                    // entries already added are not returned.
                    AssemblyInfo info = AssemblyInfo.FromID(
                        session, ID);
                    if (info == null)
                    {
                        throw new ApplicationException(
                            "Could not find assembly with ID " + 
                            ID.ToString());
                    }
                    assemblies.Add(info);
                }
                else
                {
                    string assemblyName = Convert.ToString(
                        refElement.Properties["name"]);
                    string hash = Convert.ToString(
                        refElement.Properties["hash"]);
                    string runtime = Convert.ToString(
                        refElement.Properties["runtime"]);

                    // The lookup always asks for AssemblyType.Dll, whatever the element describes.
                    AssemblyInfo info = AssemblyInfo.FromFullNameAndHash(session, 
                        assemblyName, hash, AssemblyType.Dll);
                    if (info == null)
                    {
                        info = new AssemblyInfo();
                        info.AssemblyName = assemblyName;
                        AssemblyName name = new AssemblyName(assemblyName);
                        info.DisplayName = name.Name;
                        info.FileName = String.Empty;
                        info.Description = assemblyName;
                        info.AssemblyType = AssemblyType.Dll;
                        info.HashCode = hash;
                        info.RuntimeVersion = runtime;
                        // The new record is persisted here, with empty strings and nulls for the
                        // remaining Store arguments. It is then added to the result like a found
                        // one.
                        AssemblyInfo.Store(
                            session, 
                            info, 
                            String.Empty, 
                            String.Empty, 
                            String.Empty, 
                            null, 
                            null);
                    }
                    assemblies.Add(info);
                }
            }
            return assemblies;
        }

        /// <summary>
        /// Gets the version's source files and sends them through the list overload below.
        /// </summary>
        internal void AddCodeToResponse(Session session, ProjectVersion projectVersion)
        {
            IEnumerable<SourceInfo> files = projectVersion.GetSourceFiles();
            this.AddCodeToResponse(session, files.ToList());
        }


        /// <summary>
        /// Works in two passes. The first builds a metadata element and an outbound StreamedFile
        /// per source file and sends the metadata as "codeFiles". After the list is pooled, the
        /// second pass writes each file's UTF-16 bytes into its pooled stream; finally each file
        /// gets its stream attached and the list is sent as "streamedCode".
        /// </summary>
        internal void AddCodeToResponse(Session session, IList<SourceInfo> codeFiles)
        {

            StreamedFileList fileList = new StreamedFileList();
            ElementList fileInfo = new ElementList("File");
            foreach (SourceInfo info in codeFiles)
            {

                Element infoElement = new Element("File");
                infoElement.SetProperty("ID", info.ID);
                infoElement.SetProperty("Version", info.Version);
                infoElement.SetProperty("Name", info.DisplayName);

                // The byte length uses the same UTF-16 encoding as GetBytes below, so "abc"
                // reports 6 bytes, the count that will be written to the stream.
                long byteCount = System.Text.Encoding.Unicode.GetByteCount(info.Code);
                StreamedFile file = new StreamedFile(StreamingType.Out);
                fileList.Add(file);
                infoElement.SetProperty("codeByteLength", byteCount);
                // "streamID" ties this metadata element to the StreamedFile that will carry the
                // code.
                infoElement.SetProperty("streamID", file.Id.ToString());
                fileInfo.Add(infoElement);
            }
            this.Response.AddParameter("codeFiles", fileInfo);

            // The list must be in the pool before WriteFragmentsToStream runs, because that method
            // looks streams up in the pool by file ID.
            StreamService.AddStreamedFileListToPool(fileList);

            // Index i lines up in codeFiles and fileList because the first loop added exactly one
            // StreamedFile per source file, in the same order.
            for (int i = 0; i < codeFiles.Count; i++)
            {
                SourceInfo code = codeFiles[i];
                StreamedFile file = fileList[i] as StreamedFile;
                List<byte[]> fragmentList = new List<byte[]>();
                // Each file goes out as a single fragment holding its whole UTF-16 encoded text.
                fragmentList.Add(Encoding.Unicode.GetBytes(code.Code));
                this.WriteFragmentsToStream(fragmentList, file.Id.ToString());

            }

            // The streams come back in list order and are attached by index, so file i receives
            // stream i.
            List<Stream> outputStreams = this.GetStreams(fileList);
            for (int i = 0; i < fileList.Count; i++)
            {
                (fileList[i] as StreamedFile).Stream = outputStreams[i];
            }
            this.Response.AddParameter("streamedCode", fileList);
        }

        /// <summary>
        /// Reverses AddCodeToResponse: reads "codefiles" metadata and the "streamedCode" uploads.
        /// Only files flagged as modified have a stream, and streams are consumed in order. For
        /// example, flags false, true, true give files 2 and 3 streams 0 and 1, and file 1 keeps
        /// whatever Code SourceInfo starts with.
        /// </summary>
        internal IEnumerable<SourceInfo> GetSourceFiles(Session session)
        {
            IList<SourceInfo> codeFiles = new List<SourceInfo>();
            ElementList fileElements = (ElementList)this.Request.Parameters.AccessList("codefiles");
            int streamIndexCounter = 0;
            List<Stream> streams; 
            StreamedFileList filelist;
            this.GetStreams(
                "streamedCode", 
                out streams, 
                out filelist);
            foreach (Element fileElement in fileElements)
            {
                // ID, version number and name come from the element's "id", "version" and "name"
                // properties.
                SourceInfo info = new SourceInfo(new unitysourceinfo()
                {
                    unitysourcenum = Convert.ToInt64(fileElement.GetProperty("id")),
                    sourceversionnum = Convert.ToInt64(fileElement.GetProperty(PROJECT_VERSION_ID)),
                    unitysourcename = Convert.ToString(fileElement.GetProperty("name")),
                });
                // On file elements the "modified" key holds a boolean saying whether new code was
                // uploaded, not a timestamp.
                info.Modified =
                    Convert.ToBoolean(fileElement.GetProperty(PROJECT_LAST_MODIFIED));
                if (info.Modified)
                {
                    Stream stream = streams[streamIndexCounter++];
                    byte[] buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                    stream.Close();
                    // Decoded as UTF-16, matching the encoding AddCodeToResponse uses when sending
                    // code.
                    string code = Encoding.Unicode.GetString(buffer);
                    info.Code = code;
                }
                codeFiles.Add(info);
            }

            // The streamed list is released only after every modified file's stream has been read.
            StreamService.RemoveStreamedFileListFromPool(filelist);
            return codeFiles;
        }

        /// <summary>
        /// Built from the request on first access and then cached. Name, hash and runtime are
        /// always set, and may be empty strings. Display name, file name, description, type and
        /// status are set only when their keys are present; otherwise AssemblyInfo keeps its own
        /// initial values.
        /// </summary>
        internal AssemblyInfo AssemblyInfo
        {
            get
            {
                if (_assemblyInfo == null)
                {
                    _assemblyInfo = new AssemblyInfo();

                    _assemblyInfo.AssemblyName =
                        Convert.ToString(
                            this.Request.Parameters.Values["name"]);
                    _assemblyInfo.HashCode =
                        Convert.ToString(
                            this.Request.Parameters.Values["hash"]);
                    _assemblyInfo.RuntimeVersion =
                        Convert.ToString(
                            this.Request.Parameters.Values["runtime"]);
                    if (this.Request.Parameters.Values.ContainsKey("displayName"))
                    {
                        _assemblyInfo.DisplayName =
                            Convert.ToString(
                                this.Request.Parameters.Values["displayName"]);
                    }
                    if (this.Request.Parameters.Values.ContainsKey("fileName"))
                    {
                        _assemblyInfo.FileName =
                            Convert.ToString(
                                this.Request.Parameters.Values["fileName"]);
                    }
                    if (this.Request.Parameters.Values.ContainsKey(ConfigurationServiceModel.PROJECT_DESCRIPTION))
                    {
                        _assemblyInfo.Description =
                            Convert.ToString(
                                this.Request.Parameters.Values[ConfigurationServiceModel.PROJECT_DESCRIPTION]);
                    }
                    // The "type" key is shared with the project type; here its long value is cast
                    // to AssemblyType without range checking.
                    if (this.Request.Parameters.Values.ContainsKey(ConfigurationServiceModel.PROJECT_TYPE_ID))
                    {
                        _assemblyInfo.AssemblyType = (AssemblyType)
                            Convert.ToInt64(
                                this.Request.Parameters.Values[ConfigurationServiceModel.PROJECT_TYPE_ID]);
                    }
                    if (this.Request.Parameters.Values.ContainsKey("status"))
                    {
                        _assemblyInfo.AssemblyStatus = (AssemblyStatus)
                            Convert.ToInt64(
                                this.Request.Parameters.Values["status"]);
                    }
                }
                return _assemblyInfo;
            }
        }




        /// <summary>
        /// Writes under "references", the same name GetReferences reads from a request.
        /// </summary>
        internal void AddReferencesToResponse(IEnumerable<AssemblyInfo> references)
        {
            ElementList refListElem = 
                this.GetReferencesAsElementList(references);
            this.Response.AddParameter("references", 
                refListElem);
        }
                
        /// <summary>
        /// Wraps one element per reference in enumeration order under the item name "AssemblyInfo".
        /// </summary>
        internal ElementList GetReferencesAsElementList(IEnumerable<AssemblyInfo> references)
        {
            ElementList refListElement = 
                    new ElementList("AssemblyInfo");
            foreach (AssemblyInfo assemblyData in references)
            {
                Element refElement =
                    this.GetAssemblyInfoAsElement(assemblyData);
                refListElement.Add(refElement);
            }
            return refListElement;
        }

        /// <summary>
        /// Flattens an AssemblyInfo into an element. The keys mirror the ones the AssemblyInfo
        /// property reads (name, hash, runtime, displayName, fileName, description, type, status),
        /// so a client can send them back unchanged. Enums are written as long and LastModified as
        /// an epoch value.
        /// </summary>
        internal Element GetAssemblyInfoAsElement(AssemblyInfo assemblyInfo)
        {
            Element element = new Element("AssemblyInfo");
            element.SetProperty("id", assemblyInfo.ID);
            element.SetProperty("name", assemblyInfo.AssemblyName);
            element.SetProperty("displayName", assemblyInfo.DisplayName);
            element.SetProperty(ConfigurationServiceModel.PROJECT_DESCRIPTION, assemblyInfo.Description);
            element.SetProperty(ConfigurationServiceModel.PROJECT_TYPE_ID, (long)assemblyInfo.AssemblyType);
            element.SetProperty("hash", assemblyInfo.HashCode);
            element.SetProperty("runtime", assemblyInfo.RuntimeVersion);
            element.SetProperty("fileName", assemblyInfo.FileName);
            element.SetProperty(
                ConfigurationServiceModel.PROJECT_LAST_MODIFIED, 
                Meldanix.Public.Utility.DateTimeToEpoch(assemblyInfo.LastModified));
            element.SetProperty("LibraryID", assemblyInfo.ProjectID);
            element.SetProperty("LibraryVersion", assemblyInfo.ProjectVersion);
            element.SetProperty("status", (long)assemblyInfo.AssemblyStatus);
            return element;
        }



        /// <summary>
        /// Summarizes a project for one version and assembly. The status is computed by
        /// ConfigurationServiceUtility from the project's current version number, the requested
        /// version and the assembly ID.
        /// </summary>
        internal Element GetProjectAndVersionElement(
            Project project, 
            long versionNumber,
            long assemblyID)
        {
            Element element = new Element("project");
            element.SetProperty("id", project.ID);
            element.SetProperty("name", project.Name);
            element.SetProperty(ConfigurationServiceModel.PROJECT_LANGUAGE_ID, (long)project.Language);
            element.SetProperty(ConfigurationServiceModel.PROJECT_TYPE_ID, (long)project.Type);
            string desc = project.Description;
            // Long descriptions are cut to 250 characters plus "...", so a 300-character
            // description becomes 253 characters; 250 or fewer pass through unchanged.
            if (desc.Length > 250)
            {
                desc = desc.Substring(0, 250) + "...";
            }
            element.SetProperty(ConfigurationServiceModel.PROJECT_DESCRIPTION, desc);
            element.SetProperty(ConfigurationServiceModel.PROJECT_LAST_MODIFIED, Meldanix.Public.Utility.DateTimeToEpoch(project.LastModified));
            element.SetProperty(ConfigurationServiceModel.PROJECT_VERSION_ID, versionNumber);
            element.SetProperty("assemblyid", assemblyID);
            element.SetProperty("status", (long)(Meldanix.Core.Unity.Services.ConfigurationServiceUtility.GetProjectVersionStatus(
                project.CurrentVersionNumber, versionNumber, assemblyID)));
            return element;
        }

        /// <summary>
        /// Builds one flat result list across projects. Projects whose results are null are
        /// skipped, and projects with no errors or warnings get a placeholder with severity -1.
        /// Diagnostics from the remaining projects are gathered separately and appended after all
        /// placeholders. For example, project 1 clean and project 2 with two errors give
        /// [placeholder 1, error, error].
        /// </summary>
        internal ElementList GetResultsAsElementList(
            Dictionary<long, CompilationResults> projectCompilationResults)
        {
            ElementList element = new ElementList("results");
            
            ElementList errElem 
                = null;
            foreach (KeyValuePair<long, CompilationResults> pair in 
                projectCompilationResults)
            {
                // A null CompilationResults contributes nothing, not even a placeholder.
                if (pair.Value != null)
                {
                    ElementList projectErrElem = this.GetProjectErrorsAsElementList(
                        pair.Key, pair.Value);
                    if (projectErrElem != null)
                    {
                        if (errElem == null)
                        {
                            errElem =
                                new ElementList("results");
                        }
                        foreach (Element projectErrorElem in projectErrElem)
                        {
                            errElem.Add(projectErrorElem);
                        }
                    }
                    else
                    {
                        // The placeholder carries only the project ID and severity -1, the value
                        // used for a project that compiled without diagnostics.
                        Element emptyResult = new Element("result");
                        emptyResult.Properties.Add("ProjectID", pair.Key);
                        emptyResult.Properties.Add("severity", -1);
                        element.Add(emptyResult);
                    }
                }
            }
            
            // Appending the diagnostics here, after the loop, puts every placeholder ahead of
            // every diagnostic whatever the dictionary order.
            if (errElem != null)
            {
                foreach (Element projectErr in errElem)
                {
                    element.Add(projectErr);
                }
            }
            return element;
        }


        /// <summary>
        /// Returns null when there are neither errors nor warnings, which GetResultsAsElementList
        /// treats as a clean project. Otherwise it returns one element per CompilerError in the
        /// collection, warnings included.
        /// </summary>
        internal ElementList GetProjectErrorsAsElementList(
            long projectID,
            CompilationResults projectCompilationResults)
        {
            ElementList result = null;
            if (projectCompilationResults.Errors.HasErrors ||
                projectCompilationResults.Errors.HasWarnings)
            {
                if (result == null)
                {
                    result = new ElementList("results");
                }
                foreach (System.CodeDom.Compiler.CompilerError err in projectCompilationResults.Errors)
                {
                    result.Add(GetErrorAsElement(projectID, err));
                }
            }
            return result;

        }

        /// <summary>
        /// Maps one CompilerError to a result element; Severity is 1 for a warning and 2 for an
        /// error.
        /// </summary>
        internal Element GetErrorAsElement(
            long projectID,
            System.CodeDom.Compiler.CompilerError error)
        {
            Element resultElement = new Element("result");
            resultElement.Properties.Add("ProjectID", projectID);
            resultElement.Properties.Add("Code", error.ErrorNumber);
            resultElement.Properties.Add("Text", error.ErrorText);
            resultElement.Properties.Add("Line", error.Line);
            resultElement.Properties.Add("Column", error.Column);
            resultElement.Properties.Add("Severity",
                error.IsWarning ? 1 : 2);
            
            return resultElement;
        }

        /// <summary>
        /// Gets the pooled stream for the given file ID in write mode and writes the fragments in
        /// list order. The stream is left open here, and AddCodeToResponse later fetches the list's
        /// streams and attaches them to the response.
        /// </summary>
        internal void WriteFragmentsToStream(
            List<byte[]> fragmentList, 
            string streamedFileID)
        {
            Stream outputStream = StreamService.GetStreamFromPool(
                streamedFileID, 
                StreamService.StreamingMode.Write);
            foreach (byte[] fragment in fragmentList)
            {
                outputStream.Write(fragment, 0, fragment.Length);
            }
        }
    }

    /// <summary>
    /// Reports signature validity and the list of signatures, and resolves the rendition named by
    /// the request's document, revision and file type IDs, which are read through the inherited
    /// DocumentID, RevisionID and FileTypeID properties.
    /// </summary>
    internal class DigitalSignaturesServiceModel : UnityServiceModel
    {
        public const string SIGNATURE_VALIDITY = "Validity";
        public const string SIGNATURES = "Signatures";

        #region Response Properties
        /// <summary>
        /// Write-only: each assignment adds a "Validity" parameter to the response, translated to
        /// the client's numbering.
        /// </summary>
        public DigitalSignatureUtility.SigningResult SignatureValidity
        {
            // Translate our server-side enum values for client-side enum values
            set { this.Response.AddParameter(SIGNATURE_VALIDITY, TranslateToClientSideEnumeration(value)); }
        }

        /// <summary>
        /// Who signed (ID and name), when (epoch seconds) and in which sequence, one element a signature.
        /// </summary>
        public void SetSignatures(Session session, DigitalSignatureList signatures)
        {
            // A signer whose user record is not found gets an empty UserName instead of failing
            // the call; each signature costs one UserInfo lookup.
            var list = new ElementList(SIGNATURES);
            foreach (DigitalSignature signature in signatures)
            {
                UserInfo user = UserInfo.FromID(session, signature.UserID);
                list.Add(new Element("Signature", "SequenceNumber", signature.SequenceNumber, "UserID", signature.UserID,
                    "UserName", user != null ? user.Name : string.Empty, "Timestamp", Meldanix.Public.Utility.DateTimeToEpoch(signature.Timestamp)));
            }
            this.Response.AddParameter(SIGNATURES, list);
        }
        #endregion


        public DigitalSignaturesServiceModel(
            ServiceClassBase service,
            Request request,
            Response response)
            : base(service, request, response) { }


        /// <summary>
        /// Given the property mappings for the Client Method, this method
        /// knows which values to request in order to get the appropriate
        /// revision/rendition.
        /// </summary>
        public Rendition GetRequestedRendition(Session session)
        {
            // The document comes through a helper that performs a deleted check. Only the revision
            // lookup runs under an override of retrieve privilege checks, which ends with the
            // using block.
            Meldanix.Core.Document doc = Meldanix.Core.Unity.Services.ServiceUtility.GetDocumentByIDWithDeletedCheck(session, this.DocumentID);
            Meldanix.Core.Revision revision = null;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Retrieve))
            {
                revision = (doc != null) ? doc.Revisions[this.RevisionID] : null;
            }
            Rendition rendition = (revision != null) ? revision.Renditions[this.FileTypeID] : null;

            // A missing document, revision or rendition all end in the same
            // InvalidOperationException naming all three IDs.
            if (rendition == null)
            {
                throw new InvalidOperationException(String.Format(
                    "Failed to get Rendition of FileType {0} for Revision {1} of Document {2}",
                    this.FileTypeID.ToString(), this.RevisionID.ToString(), this.DocumentID.ToString()));
            }

            return rendition;
        }


        /// <summary>
        /// Maps the server's result onto the client's SignatureValidity, which the client casts the
        /// value to.
        /// </summary>
        private long TranslateToClientSideEnumeration(DigitalSignatureUtility.SigningResult result)
        {
            // Valid and OK both map to the client's Valid, and NoSignature maps to NoSignature.
            // Every other member, including any added later, falls to Invalid.
            switch (result)
            {
                case DigitalSignatureUtility.SigningResult.Valid:
                case DigitalSignatureUtility.SigningResult.OK: return (long)Meldanix.Unity.DigitalSignatures.SignatureValidity.Valid;
                case DigitalSignatureUtility.SigningResult.NoSignature: return (long)Meldanix.Unity.DigitalSignatures.SignatureValidity.NoSignature;
                default: return (long)Meldanix.Unity.DigitalSignatures.SignatureValidity.Invalid;
            }
        }
    }
    /// <summary>
    /// Adds no members of its own; it only passes the service, request and response to
    /// UnityServiceModel.
    /// </summary>
    internal sealed class InstitutionServiceModel : UnityServiceModel
    {
        public InstitutionServiceModel(
            ServiceClassBase service,
            Request request,
            Response response)
            : base(service, request, response)
        {
        }
    }

    /// <summary>
    /// Serializes one script document log entry into an element with action, message, date and
    /// user, and adds it to the response under a name chosen by the caller.
    /// </summary>
    public sealed class LoggingServiceModel : UnityServiceModel
    {
        #region Constants
        internal const string LOG = "Log";
        internal const string LOG_ID = "LogID";
        internal const string LOG_ACTION = "LogAction";
        internal const string LOG_MESSAGE = "LogMessage";
        internal const string LOG_DATE = "LogDate";
        internal const string LOG_USER = "LogUserID";
        internal static readonly string LOG_MESSAGE_DEFAULT = string.Empty;
        internal const long LOG_ID_DEFAULT = 0;
        #endregion

        #region Request Properties
        /// <summary>
        /// LogID and LogMessage read "LogID" and "LogMessage" with defaults of 0 and an empty
        /// string.
        /// </summary>
        internal long LogID { get { return this.Service.GetRequestProperty(LOG_ID, LOG_ID_DEFAULT); } }
        internal string LogMessage { get { return this.Service.GetRequestProperty(LOG_MESSAGE, LOG_MESSAGE_DEFAULT); } }
        #endregion

        #region Fields
        private Types.Serialization.ElementSerializer<LogTransactionItem.UnityScriptDocumentLog> _documentLogSerializer;
        #endregion

        #region Serializer
        /// <summary>
        /// The serializer is built on first use and reused for later entries on the same model
        /// instance.
        /// </summary>
        private Types.Serialization.ElementSerializer<LogTransactionItem.UnityScriptDocumentLog> documentLogSerializer
        {
            get
            {
                if (_documentLogSerializer == null)
                {
                    // Maps four fields, and LogDate is converted to an epoch value before
                    // serialization.
                    _documentLogSerializer = Types.Serialization.ElementSerializerFactory.BuildSerializer<LogTransactionItem.UnityScriptDocumentLog>()
                        .AddValue<string>(LoggingServiceModel.LOG_ACTION, o => o.LogActionName)
                        .AddValue<string>(LoggingServiceModel.LOG_MESSAGE, o => o.CustomMessage)
                        .AddValue<long>(LoggingServiceModel.LOG_DATE, o => Meldanix.Public.Utility.DateTimeToEpoch(o.LogDate))
                        .AddValue<long>(LoggingServiceModel.LOG_USER, o => o.UserID)
                        .CreateSerializer();
                }
                return _documentLogSerializer;
            }
        }
        #endregion

        #region Constructors
        public LoggingServiceModel(ServiceClassBase service,
                            Request request,
                            Response response) : base(service, request, response) { }
        #endregion

        #region Methods
        /// <summary>
        /// The caller picks the parameter name, so several entries can be added under different
        /// names on one response.
        /// </summary>
        internal void AddToResponse(string parameterName, LogTransactionItem.UnityScriptDocumentLog logEntry) { this.Response.AddParameter(parameterName, this.getSerializedTransactionLog(logEntry)); }

        private Element getSerializedTransactionLog(LogTransactionItem.UnityScriptDocumentLog logEntry) { return documentLogSerializer.CreateElement(logEntry); }
        #endregion
    }

    /// <summary>
    /// Reads the recipients, attachments, subject, body and read-receipt flag of a mail request;
    /// the three ID lists arrive as pipe-delimited strings.
    /// </summary>
    internal sealed class MailServiceModel : UnityServiceModel
    {
        #region Parameter Name and Request Value Constants
        //These are used by the server and the MailService object...
        public const string SEND_TO_USER_IDS = "SendToUserIDs";
        public const string SEND_TO_USER_GROUP_IDS = "SendToUserGroupIDs";
        public const string ATTACHMENT_DOCUMENT_IDS = "AttachmentDocumentIDs";
        public const string MESSAGE_SUBJECT = "MessageSubject";
        public const string MESSAGE_BODY = "MessageBody";
        public const string MESSAGE_REQUIRES_READ_RECEIPT = "MessageRequiresReadReceipt"; 
        #endregion

        #region Constants
        //These are the placeholders if a script doesn't provide values.
        private const string MESSAGE_SUBJECT_DEFAULT = "";
        /// <summary>
        /// Subject and body fall back to empty strings and the read receipt to false.
        /// </summary>
        private const string MESSAGE_BODY_DEFAULT = "";
        private const bool MESSAGE_REQUIRES_READ_RECEIPT_DEFAULT = false;

        //Array of delimiters used to split an ID list
        private static readonly char[] ID_LIST_DELIMITERS = new char[] { '|' }; 
        #endregion

        #region Request Properties
        /// <summary>
        /// Each access re-parses the request string and returns a new list.
        /// </summary>
        public List<long> SendToUserIDs
        {
            get { return this.getIDList(SEND_TO_USER_IDS); }
        }

        public List<long> SendToUserGroupIDs
        {
            get { return this.getIDList(SEND_TO_USER_GROUP_IDS); }
        }

        public List<long> AttachmentDocumentIDs
        {
            get { return this.getIDList(ATTACHMENT_DOCUMENT_IDS); }
        }

        public string MessageSubject
        {
            get { return this.Service.GetRequestProperty(MESSAGE_SUBJECT, MESSAGE_SUBJECT_DEFAULT); }
        }

        public string MessageBody
        {
            get { return this.Service.GetRequestProperty(MESSAGE_BODY, MESSAGE_BODY_DEFAULT); }
        }

        public bool MessageRequiresReadReceipt
        {
            get { return this.Service.GetRequestProperty(MESSAGE_REQUIRES_READ_RECEIPT, MESSAGE_REQUIRES_READ_RECEIPT_DEFAULT); }
        } 
        #endregion

        #region Constructors
        public MailServiceModel(
            ServiceClassBase service,
            Request request,
            Response response)
            : base(service, request, response)
        {
        } 
        #endregion

        #region Methods
        /// <summary>
        /// Splits the parameter on '|' and drops empty entries, so "12|34||56" gives [12, 34, 56]
        /// and a missing parameter gives an empty list. Convert.ToInt64 throws FormatException for
        /// a non-numeric entry and OverflowException for one beyond the long range.
        /// </summary>
        private List<long> getIDList(string elementName)
        {
            string[] stringIDs = this.Service.GetRequestProperty(elementName, String.Empty).Split(ID_LIST_DELIMITERS, StringSplitOptions.RemoveEmptyEntries);
            List<long> result = new List<long>(stringIDs.Length);

            for (int i = 0; i < stringIDs.Length; i++)
            {
                result.Add(Convert.ToInt64(stringIDs[i]));
            }
            return result;
        } 
        #endregion
    }

}
