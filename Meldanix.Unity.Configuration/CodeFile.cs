using System;
using Meldanix.Unity.Common;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// This class represents a file (plain text file).
    /// </summary>
    [Serializable]
    public class CodeFile
    {
        private long _id;
        private long _version;
        private string _name;
        private bool _modified;
        private string _code;
        
        /// <summary>
        /// Creates a new file for use with a C# or VB project.  File extension is chosen
        /// based on the type of project.
        /// </summary>
        /// <param name="scriptLanguage"></param>
        public CodeFile(ScriptLanguage scriptLanguage, CodeProject codeProject)
        {
            // ID and version 0 mark a file that has not been saved; UpdateAfterSave sets the real
            // values.
            _id = 0;
            _version = 0;
            // This constructor leaves Code null, and Modified false.
            _name = getNewFileName(scriptLanguage, codeProject);
            _modified = false;
        }
        public CodeFile(ScriptLanguage scriptLanguage, string code)
        {
            _id = 0;
            _version = 0;
            _name = getNewFileName(scriptLanguage, null);
            _modified = false;
            // Set through the property, so a new file made from code starts out Modified.
            Code = code;
        }

        /// <summary>
        /// Constructor used to retreive non-atomic files from database.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="version"></param>
        /// <param name="name"></param>
        /// <param name="code"></param>
        public CodeFile(long id, long version, string name, string code)
        {
            _id = id;
            _version = version;
            _name = name;
            _code = code;
            _modified = false;
        }

        /// <summary>
        /// Gets the ID of the file.
        /// </summary>
        public long ID
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Gets the file's version number.
        /// </summary>
        public long Version
        {
            get
            {
                return _version;
            }
        }

        /// <summary>
        /// Gets/Sets name of the file.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Whether the file has been modified since last saved.
        /// </summary>
        public bool Modified
        {
            get
            {
                return _modified;
            }
        }

        /// <summary>
        /// Sets whether to save current version (true) or overwrite the current version (false).
        /// </summary>
        public bool AsNewVersion
        {
            set
            {
                // Whatever value is assigned, this only marks the file as modified; the value
                // itself is not stored.
                _modified = true;
            }
        }

        /// <summary>
        /// Gets or set the source code for the file.
        /// </summary>
        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
                _modified = true;
            }
        }

        /// <summary>
        /// Updates the file configuration item after it has been saved.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="version"></param>
        public void UpdateAfterSave(long id, long version)
        {
            _id = id;
            _version = version;
            _modified = false;
        }

        /// <summary>
        /// Creates a new file name for use in a C# or VB project, based on the current
        /// project and file extension.
        /// </summary>
        /// <param name="fileExtension">Any extension, not including the '.' character.</param>
        /// <param name="project">The project to use for file naming (null for unit tests).</param>
        /// <returns></returns>
        private string getNewFileName(string fileExtension, CodeProject project)
        {
            // Check for badly defined program language
            if (String.IsNullOrEmpty(fileExtension))
            {
                fileExtension = "txt";
            }

            string newFileName;
            string classFileName = "Class";

            if (null != project)
            {
                int i = 1;
                // Picks the lowest free number, so with Class1.cs and Class3.cs present the new
                // file is Class2.cs.
                while(project.Files.Contains(classFileName + i + "." + fileExtension))
                {
                    ++i;
                }
                newFileName = classFileName + i + "." + fileExtension;
            }
            else
            {
                newFileName = (classFileName + "1." + fileExtension);
            }

            return newFileName;
        }

        /// <summary>
        /// Creates a new file name for use in a C# or VB project, based on the current
        /// project and language.
        /// </summary>
        /// <param name="language">Script Language of the file (used to determine file extension)</param>
        /// <param name="project">The project to use for file naming.</param>
        /// <returns></returns>
        private string getNewFileName(ScriptLanguage language, CodeProject project)
        {
            string fileExtension = string.Empty;

            // Any other language leaves the extension empty, which the overload below turns into
            // "txt".
            switch (language)
            {
                case ScriptLanguage.CSharp:
                    using (var codeDomProvider = new Microsoft.CSharp.CSharpCodeProvider())
                    {
                        fileExtension = codeDomProvider.FileExtension;
                    }
                    break;

                case ScriptLanguage.VBNet:
                    using (var codeDomProvider = new Microsoft.VisualBasic.VBCodeProvider())
                    {
                       fileExtension = codeDomProvider.FileExtension;
                    }
                    break;
            }
            return getNewFileName(fileExtension, project);
        }
    }
}
