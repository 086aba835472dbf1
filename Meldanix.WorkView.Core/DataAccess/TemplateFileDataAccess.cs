/*
 * Serves message template files from a "Templates" folder under each data source's resource path,
 * which it finds through a system property provider. Read calls check the file name before it is
 * joined into a path, then test for the file or read its text. Listing walks the folder tree and
 * returns paths relative to that folder. Writing is not supported: the set method throws on every
 * call. A shared instance is handed out through GetInstance.
 */
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Enumerations;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// Used for template management. File based.
    /// </summary>
    public class TemplateFileDataAccess : TemplateValidator, ITemplateDataAccess
    {
        /// <summary>
        /// Lock object that guards lazy creation of the shared instance in GetInstance.
        /// </summary>
        private static readonly object objectLock = new object();
        private static TemplateFileDataAccess _instance;
        readonly ISystemPropertyProvider _systemPropertyProvider;

        /// <summary>
        /// Gets the shared instance.
        /// </summary>
        public static TemplateFileDataAccess GetInstance()
        {
            // The outer null check skips the lock once the instance exists; the inner check stops
            // two threads that both saw null from each creating an instance.
            if (_instance == null)
            {
                lock (objectLock)
                {
                    if (_instance == null)
                    {
                        _instance = new TemplateFileDataAccess();
                    }
                }
            }
            return _instance;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public TemplateFileDataAccess()
        {
            // The provider is fetched once here and reused by every path lookup in this class.
            _systemPropertyProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<ISystemPropertyProvider>();
        }

        /// <summary>
        /// Implementation of ITemplateDataAccess.CheckIfWorkViewMessageTemplateFileExists
        /// </summary>
        public bool CheckIfWorkViewMessageTemplateFileExists(string dataSourceName, string fileName)
        {
            // The name checks run before fileName is joined to the templates folder, so a rejected
            // name never reaches File.Exists.
            GuardAgainstDirectoryTraversal(fileName);
            // No template type is known for an existence check, so the enum's default value is
            // passed.
            GuardAgainstInvalidTemplateExtensionsWithType(fileName, default(TemplateEnum));

            string resourcePath = _systemPropertyProvider.GetResourcePath(dataSourceName);
            string templatesFolder = Path.Combine(resourcePath, "Templates");
            string path = Path.Combine(templatesFolder, fileName);
            return File.Exists(path);
        }

        /// <summary>
        /// Implementation of ITemplateDataAccess.GetMessageTemplateFileNames
        /// </summary>
        public IEnumerable<string> GetMessageTemplateFileNames(string dataSourceName)
        {
            var files = new List<string>();
            // Declared outside the try so the loop that trims paths can use it after the walk
            // ends.
            string templatesDir = null;

            // Because the method uses yield return, nothing in it runs, including this try, until
            // the caller starts enumerating the result.
            try
            {
                string systemLocation = _systemPropertyProvider.GetResourcePath(dataSourceName);
                templatesDir = Path.Combine(systemLocation, "Templates");

                // An explicit stack gives a depth-first walk of every subfolder without recursion;
                // folders that do not exist are skipped.
                var stack = new Stack<string>();
                stack.Push(templatesDir);

                while (stack.Any())
                {
                    var directory = stack.Pop();
                    if (Directory.Exists(directory))
                    {
                        foreach (var file in Directory.EnumerateFiles(directory)) { files.Add(file); }
                        foreach (var subDir in Directory.EnumerateDirectories(directory)) { stack.Push(subDir); }
                    }
                }
            }
            catch (Exception exception)
            {
                // An error is logged and not rethrown; any files gathered before it are still
                // returned.
                ErrorViewerWriter.Write(exception, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }

            foreach (var f in files)
            {
                var rootDirLength = templatesDir.Length;
                // Strips the root and one separator, e.g. root "C:\res\Templates" (16 chars) and
                // file "C:\res\Templates\sub\a.htm" give "sub\a.htm".
                yield return f.Substring(rootDirLength + 1);
            }
        }

        /// <summary>
        /// Implementation of ITemplateDataAccess.GetWorkViewMessageTemplateContents
        /// </summary>
        public string GetWorkViewMessageTemplateContents(string dataSourceName, string fileName, TemplateEnum templateType)
        {
            GuardAgainstDirectoryTraversal(fileName);
            GuardAgainstInvalidTemplateExtensionsWithType(fileName, templateType);

            string resourcePath = _systemPropertyProvider.GetResourcePath(dataSourceName);
            string templatesFolder = Path.Combine(resourcePath, "Templates");
            string path = Path.Combine(templatesFolder, fileName);
            if (File.Exists(path))
            {
                return File.ReadAllText(path);
            }
            // A missing file yields an empty string, not null or an exception.
            return string.Empty;
        }

        /// <summary>
        /// Implementation of ITemplateDataAccess.SetWorkViewMessageTemplateContents
        /// </summary>
        public void SetWorkViewMessageTemplateContents(string dataSourceName, string fileName, string contents, TemplateEnum templateType, DatabaseContext DB)
        {
            // This store is read-only; every call throws, whatever the arguments.
            throw new InvalidOperationException("Invalid Operation.");
        }
    }
}
