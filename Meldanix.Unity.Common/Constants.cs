using System;

namespace Meldanix.Unity.Common
{
    /// <summary>
    /// A class containing various constants used throughout Meldanix.Unity.Common.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// A string constant used to identify if an assembly is signed with the
        /// system public key matching MS-signed Assemblies, Ex: System, System.Web ...
        /// </summary>
        public const string SYS_PUBLIC_SIGS1 = "b77a5c561934e089";

        /// <summary>
        /// A string constant used to identify if an assembly is signed with the
        /// system public key matching MS-signed Assemblies, Ex: Microsoft.Web...
        /// </summary>
        public const string SYS_PUBLIC_SIGS2 = "b03f5f7f11d50a3a";

        /// <summary>
        /// A string constant used to identify if an assembly is signed with the
        /// system public key matching MS-signed Assemblies, Ex: VS to (2005,2008)...
        /// </summary>
        public const string SYS_PUBLIC_SIGS3 = "31bf3856ad364e35";

        /// <summary>
        /// This string constant is included in the "Message" property for all
        /// UnityScriptExceptions thrown because of a diplicate name (e.g. role, keyword, task, etc) failure.
        /// </summary>
        public const string DuplicateNameException = "UNITY_EXCEPTION_DUPLICATE_NAME";

        /// <summary>
        /// The name pattern used for dynamically generating script assemblies.
        /// </summary>
        public const string SCRIPT_ASSEMBLY_NAME_PATTERN = "UnityScript-Id";

        /// <summary>
        /// A class containing various XML keys used throughout Meldanix.Unity.Common.
        /// </summary>
        public class Keys
        {
            /// <summary>
            /// These values are the literal keys written into and read from exchanged data, so the
            /// string, not the constant name, is what has to stay stable. Being const, each value
            /// is copied into every referencing assembly at compile time. After changing one, every
            /// assembly that uses it must be rebuilt, or it keeps the old key.
            /// </summary>
            public const string RESULTS = "results";
            /// <summary>
            /// Differs from RESULTS by a single letter; using one for the other still compiles and
            /// silently reads a different key.
            /// </summary>
            public const string RESULT = "result";

            /// <summary>
            /// Nested classes only scope the constant names, not the values. "id", "name", "type",
            /// "status", "modified", "references", "description" and "version" each appear under
            /// more than one of Assembly, Project and CodeFile. A key is unique only within the
            /// element it is read from, and Assembly.FULL_NAME and Project.NAME are the same
            /// string.
            /// </summary>
            public const string SEVERITY = "severity";
            
            /// <summary>
            /// The Assembly Key Constants
            /// </summary>
            public class Assembly
                {
                /// <summary>
                /// ASSEMBLY xml key
                /// </summary>
                public const string ASSEMBLY = "assembly";

                /// <summary>
                /// ASSEMBLIES xml key (plural)
                /// </summary>
                public const string ASSEMBLY_LIST = "assemblies";

                /// <summary>
                /// Gets or Sets the ID Property
                /// </summary>
                public const string ID = "id";

                /// <summary>
                /// Gets or Sets the FullName Property
                /// </summary>
                public const string FULL_NAME = "name";

                /// <summary>
                /// Gets or Sets the Type Property
                /// </summary>
                public const string TYPE = "type";

                /// <summary>
                /// Gets or Sets the Hash Property
                /// </summary>
                public const string DLL_HASH = "hash";

                /// <summary>
                /// Gets or Sets the RuntimeVersion Property
                /// </summary>
                public const string RUNTIME_VERSION = "runtime";

                /// <summary>
                /// Gets or Sets the Status Property
                /// </summary>
                public const string STATUS = "status";

                /// <summary>
                /// Gets or Sets the DllBytes Property
                /// </summary>
                public const string DLL_BYTES = "dll";

                /// <summary>
                /// Gets or Sets the PdbBytes Property
                /// </summary>
                public const string PDB_BYTES = "pdb";

                /// <summary>
                /// Gets or Sets the XmlBytes Property
                /// </summary>
                public const string XML_BYTES = "xmlDoc";

                /// <summary>
                /// Gets the Length property of the DllBytes array (from native code)
                /// </summary>
                public const string DLL_BYTES_LENGTH = "dllLength";

                /// <summary>
                /// Gets the Length property of the PdbBytes array (from native code)
                /// </summary>
                public const string PDB_BYTES_LENGTH = "pdbLength";

                /// <summary>
                /// Gets the Length property of the XmlBytes array (from native code)
                /// </summary>
                public const string XML_BYTES_LENGTH = "xmlDocLength";

                /// <summary>
                /// Gets or Sets the DisplayName Property
                /// </summary>
                public const string DISPLAY_NAME = "displayName";

                /// <summary>
                /// Gets or Sets the FileName Property
                /// </summary>
                public const string FILE_NAME = "fileName";

                /// <summary>
                /// Gets or Sets the Description Property
                /// </summary>
                public const string DESCRIPTION = "description";

                /// <summary>
                /// Gets or Sets the Operations Property
                /// </summary>
                public const string OPERATIONS = "operations";

                /// <summary>
                /// Gets or Sets the LastModified Property
                /// </summary>
                public const string LAST_MODIFIED = "modified";

                /// <summary>
                /// The Old ID of the Assembly the PDB was constructed with.
                /// </summary>
                public const string OLD_ID = "oldID";

                /// <summary>
                /// Constant names and values diverge in this class: FULL_NAME is "name",
                /// LAST_MODIFIED is "modified", DLL_BYTES is "dll", and DEPENDENT_PROJECT_COMMENT
                /// is "updateComment". When tracing where a key is produced or consumed, search for
                /// the string value as well as the constant.
                /// </summary>
                public const string DEPENDENT_LIBRARIES = "libraries";
                /// <summary>
                /// The value is a bare plural with nothing tying it to assemblies, so it must not
                /// share one dictionary with another key of the same text.
                /// </summary>
                public const string DEPENDENT_SCRIPTS = "scripts";
                /// <summary>
                /// The value contains neither "dependent" nor "project"; only the constant name
                /// does.
                /// </summary>
                public const string DEPENDENT_PROJECT_COMMENT = "updateComment";
                public const string PATCH = "patch";

                /// <summary>
                /// References from the IGAssembly
                /// </summary>
                public const string REFERENCES = "references";

                /// <summary>
                /// The streamed data flag for the IGAssembly
                /// </summary>
                public const string STREAMED_DATA = "streamedData";

                /// <summary>
                /// The streamed data tag for the IGAssembly
                /// </summary>
                public const string STREAMED_DATA_TAG = "uploadTag";

                /// <summary>
                /// The client task handler for an IGAssembly
                /// </summary>
                public const string HANDLER = "handler";
                }

            /// <summary>
            /// The Project Key Constants
            /// </summary>
            public class Project
            {
                /// <summary>
                /// Project xml key
                /// </summary>
                public const string PROJECT = "project";

                /// <summary>
                /// Gets or Sets the ID Property
                /// </summary>
                public const string ID = "id";

                /// <summary>
                /// Gets or Sets the Name Property
                /// </summary>
                public const string NAME = "name";

                /// <summary>
                /// Gets or Sets the Description Property
                /// </summary>
                public const string DESCRIPTION = "description";

                /// <summary>
                /// Gets or Sets the Comments Property
                /// </summary>
                public const string COMMENTS = "comments";

                /// <summary>
                /// Gets or Sets the Language Property
                /// </summary>
                public const string LANGUAGE = "language";

                /// <summary>
                /// Gets or Sets the LastModified Property
                /// </summary>
                public const string LAST_MODIFIED = "modified";

                /// <summary>
                /// Gets or Sets the Version Property
                /// </summary>
                public const string VERSION = "version";

                /// <summary>
                /// Gets or Sets the Status Property
                /// </summary>
                public const string STATUS = "status";

                /// <summary>
                /// Gets or Sets the AssemblyID Property
                /// </summary>
                public const string ASSEMBLY_ID = "assemblyid";

                /// <summary>
                /// Gets or Sets the Type Property
                /// </summary>
                public const string TYPE = "type";

                /// <summary>
                /// References from the IGProject
                /// </summary>
                public const string REFERENCES = "references";

                /// <summary>
                /// Gets or Sets the IsSaveSuccess Property
                /// </summary>
                public const string SAVE_SUCCESS = "success";

                /// <summary>
                /// The list of code files for the project
                /// </summary>
                public const string CODE_FILES = "codefiles";                

                /// <summary>
                /// The streamed code project codefiles in the data dictionary
                /// </summary>                
                public const string STREAMED_CODE = "streamedcode";

                /// <summary>
                /// Contains the code rights for the code project
                /// </summary>
                public const string CODE_RIGHTS = "rights";

                /// <summary>
                /// Gets or Sets the Task ID Property
                /// </summary>
                public const string TASK_ID = "taskid";

                /// <summary>
                /// Gets or Sets the Task name Property
                /// </summary>
                public const string TASK_NAME = "taskname";

                /// <summary>
                /// Gets or sets the help text Property.
                /// </summary>
                public const string HELP_TEXT = "help";

                /// <summary>
                /// Gets or sets the large icon Property.
                /// </summary>
                public const string LARGE_ICON = "icon";

                /// <summary>
                /// Gets or sets the small icon Property.
                /// </summary>
                public const string SMALL_ICON = "smicon";

                /// <summary>
                /// Gets or sets the user authentication token.
                /// </summary>
                public const string TASK_AUTH = "taskauth";

                /// <summary>
                /// Gets or sets the diagnostic level Property.
                /// </summary>
                public const string DIAGNOSTIC_LEVEL = "diagnosticlevel";
            }
            
            /// <summary>
            /// The CodeFile Key Constants
            /// </summary>
            public class CodeFile
            {
                /// <summary>
                /// CodeFile xml key
                /// </summary>
                public const string FILE = "file";

                /// <summary>
                /// Gets or Sets the ID Property
                /// </summary>
                public const string ID = "id";

                /// <summary>
                /// Gets or Sets the Version Property    
                /// </summary>
                public const string VERSION = "version";

                /// <summary>
                /// Gets or Sets the Name Property
                /// </summary>
                public const string NAME = "name";

                /// <summary>
                /// Gets or Sets the Modified Property
                /// </summary>
                public const string MODIFIED = "modified";
            }
        }
    }
}
