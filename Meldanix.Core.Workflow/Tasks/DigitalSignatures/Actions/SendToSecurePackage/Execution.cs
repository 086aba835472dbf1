/*
 * Saves a document work item as a signed secure package file in a folder named by the task
 * configuration. Execute takes the folder from a keyword, a property-bag value or a constant,
 * whichever flag is checked first. It then builds a signed package from the default rendition of
 * the latest revision and writes it to disk. The file name comes from the document name cleaned by
 * ComposeFileName, with the extension hssp. FixFilePath resolves and creates the folder, fits the
 * path to a length limit and numbers a taken name, and GetFinalPath adds a further index if the
 * result still exists.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions.SendToSecurePackage;
using Meldanix.Keywords;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Linq;
using System.IO;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.Workflow.Tasks.DigitalSignatures.Actions.SendToSecurePackage
{
    /// <summary>
    /// Action whose outcome is reported twice: as the returned True or False and as
    /// args.LastExecutionStatus.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration.DigitalSignatures.Actions.SendToSecurePackage.Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution"/> class.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            _taskExecutionUtils = taskExecutionUtils;
        }

        /// <summary>
        /// Executes the item using the configuration.
        /// </summary>
        /// <param name="sessionIn">The session.</param>
        /// <param name="item">The work item associated with the queue.</param>
        /// <param name="queue">The queue.</param>
        /// <param name="configuration">The configuration.</param>
        /// <param name="args">The execution arguments.</param>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration.DigitalSignatures.Actions.SendToSecurePackage.Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // The cast assumes the concrete session type, which the security override and package
            // creation below take.
            var session = (Session)sessionIn;

            // Starts at Exception so that any exception thrown before the end leaves that status
            // in place.
            args.LastExecutionStatus = LastExecutionStatus.Exception;

            var wasSaved = true;
            // Only concrete documents are supported; any other work item type throws instead of
            // returning False.
            var document = item as Document; 
            if (document == null)
            {
                throw new InvalidOperationException(string.Format("The Send Document to Secure Package task does not support the work item type: {0}", item.IdentificationStringShort));
            }

            var fileName = string.Empty;
            // Despite its name, fileName receives the destination folder: it is passed as the
            // folder argument of FixFilePath. The flags are tested in order keyword, property,
            // constant, and only the first one set is used.
            if (IsFlagSet(configuration.TaskConfiguration, Configuration.DigitalSignatures.Actions.SendToSecurePackageActionFlags.SaveToFileFromKeyword))
            {
                ItemID fileNameKeywordTypeID;
                if (configuration.TaskConfiguration.TryGetValue("SaveToFileKeytypeID", out fileNameKeywordTypeID))
                {
                    var keyWordType = KeywordType.FromID(session.DataSourceName, Convert.ToInt64(fileNameKeywordTypeID.DatabaseID));
                    Meldanix.Common.Core.Keywords.Keyword fileNameKeyword;
                    // A keyword whose localized string is empty still counts as found, so saving
                    // goes ahead with an empty folder.
                    if (document.TryGetFirstKeyword(keyWordType, out fileNameKeyword))
                    {
                        fileName = fileNameKeyword.GetLocalizedString();
                    }
                    else
                    {
                        wasSaved = false;
                    }
                }
                else
                {
                    wasSaved = false;
                }
            }
            else if (IsFlagSet(configuration.TaskConfiguration, Configuration.DigitalSignatures.Actions.SendToSecurePackageActionFlags.SaveToFileFromProperty))
            {
                var fileNameProperty = string.Empty;
                if (configuration.TaskConfiguration.TryGetValue("SaveToFileProperty", out fileNameProperty))
                {
                    // The property may hold several values; only the first is used, and a missing
                    // or empty first value cancels the save.
                    var propVal = ExecutionUtils.GetPropertyValueAsArray(this._taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args), fileNameProperty);
                    if (propVal != null)
                    {
                        foreach (var val in propVal)
                        {
                            fileName = Convert.ToString(val);
                            break;
                        }
                        if (string.IsNullOrEmpty(fileName))
                        {
                            wasSaved = false;
                        }
                    }
                    else
                    {
                        wasSaved = false;
                    }
                }
                else
                {
                    wasSaved = false;
                }
            }
            else if (IsFlagSet(configuration.TaskConfiguration,  Configuration.DigitalSignatures.Actions.SendToSecurePackageActionFlags.SaveToFileFromConstant))
            {
                var constantValue = String.Empty;
                // The constant is used as stored, with no check for an empty value.
                if (configuration.TaskConfiguration.TryGetValue("SaveToFileConstValue", out constantValue))
                {
                    fileName = constantValue;
                }
                else
                {
                    wasSaved = false;
                }
            }
            else
            {
                // With none of the three source flags set, nothing is written and the task returns
                // False with status Exception.
                wasSaved = false;
            }
            // Read whether or not a folder was found; it only matters if the package is created.
            var signOnSend = IsFlagSet(configuration.TaskConfiguration, Configuration.DigitalSignatures.Actions.SendToSecurePackageActionFlags.SignOnSend);
            if (wasSaved)
            {
                // The ChangeSignature and CoSign privilege checks are overridden only for the
                // duration of this using block, which covers package creation and the file write.
                using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ChangeSignature, DocumentPrivilege.CoSign }))
                {
                    using (var streamedPackage = Meldanix.Core.DigitalSignatureUtility.CreateSignedPackage(session, new List<Rendition>
                        {
                            document.DefaultRenditionOfLatestRevision
                        }, signOnSend))
                    {
                        // For example, a document named "Q3: Plan?" becomes "Q3  Plan " and then
                        // "Q3  Plan .hssp".
                        var fullFileName = string.Format("{0}.{1}", ComposeFileName(document.Name), "hssp");
                        // The maximum length of 255 is passed to FixFilePath. CreateNew throws if
                        // a file appears at the final path before it is opened, so an existing
                        // file is never overwritten.
                        using (var streamToSend = File.Open(GetFinalPath(FixFilePath(fileName, fullFileName, 255)), FileMode.CreateNew))
                        {
                            // Rewinds the package stream so the copy starts at its first byte.
                            streamedPackage.Position = 0;
                            StreamUtils.CopyStreamToStream(streamedPackage, streamToSend);
                            wasSaved = true;
                        }
                    }
                }
            }

            if (wasSaved)
            {
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            else
            {
                args.LastExecutionStatus = LastExecutionStatus.Exception;
            }
            if (!wasSaved)
            {
                return ExecutionResult.False;
            }

            return ExecutionResult.True;
        }

        /// <summary>
        /// A missing "Flags" entry counts as no flag set.
        /// </summary>
        private bool IsFlagSet(ITaskConfiguration configuration, Configuration.DigitalSignatures.Actions.SendToSecurePackageActionFlags flagToCheck)
        {
            long flags;
            return configuration.TryGetValue("Flags", out flags) && FlagUtility.IsFlagSet(flags, flagToCheck);
        }

        #region File Name Methods
        /// <summary>
        /// The first replacements map characters to look-alikes, but several of those look-alikes
        /// are in the reserved set and later become spaces. For example, "a:b" becomes "a;b" and
        /// then "a b". A "-", "+" or "!" survives. The string length never changes.
        /// </summary>
        private string ComposeFileName(string documentName)
        {
            //Replace all the chars that RFC1738 excludes from its allowed charater set
            var chars = documentName
                .Replace("\\", "-")
                .Replace("/", "-")
                .Replace(":", ";")
                .Replace("*", "+")
                .Replace("?", "!")
                .Replace("\"", "'")
                .Replace("<", "[")
                .Replace(">", "]")
                .Replace("|", "!")
                .ToCharArray();

            //Loop through all the chars and replace the chars that aren't allowed
            for (int i = 0; i < chars.Length; i++)
            {
                var badFilenameChars = System.IO.Path.GetInvalidFileNameChars();
                var badPathChars = System.IO.Path.GetInvalidPathChars();
                var reservedChars = GetUriReservedCharacters();

                // A character is blanked if it is invalid in a file name, invalid in a path, or in
                // the reserved set.
                if (badFilenameChars.Contains(chars[i]) || badPathChars.Contains(chars[i]) || reservedChars.Contains(chars[i]))
                {
                    chars[i] = ' ';
                }
            }

            return new string(chars);
        }

        private char[] GetUriReservedCharacters()
        {
            // The characters that ComposeFileName turns into spaces, on top of the system's
            // invalid file name and path characters.
            return "$&':<>{}[]#%@/;=?\\^|~".ToCharArray();
        }

        /// <summary>
        /// Returns a full path that did not exist when checked. The folder is validated, resolved
        /// to an absolute path and created if absent. The file name is shortened with "..." to fit,
        /// and a "(n)" suffix is added while the path is taken.
        /// </summary>
        public static string FixFilePath(string folderPath, string fileName, int maxPathLengthOverride = 0)
        {
            var maxPathLength = 247;
            var maxFullPathLength = 259;
            if (maxPathLengthOverride > 0)
            {
                // With an override of 255, the folder limit becomes 243 and the full path limit
                // 255, leaving 12 characters for the file name; without an override the limits are
                // 247 and 259.
                maxPathLength = maxPathLengthOverride - 12;
                maxFullPathLength = maxPathLengthOverride;
            }

            var invalidPathChars = Path.GetInvalidPathChars();
            foreach (var invalidPathChar in invalidPathChars)
            {
                if (folderPath.Contains(invalidPathChar))
                {
                    throw new ArgumentException(string.Format("The specified folder path contains an invalid char ({0}).", invalidPathChar));
                }
            }

            //Ensure the provided folder path fits the character count restrictions'
            if (!folderPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                folderPath = folderPath + Path.DirectorySeparatorChar;
            }

            // The separator is appended before the length check, so the trailing separator counts
            // toward the folder limit.
            folderPath = Path.GetFullPath(folderPath);

            if (folderPath.Length > maxPathLength)
            {
                throw new PathTooLongException(string.Format("The specified folder path is {0} character(s) too long.", (folderPath.Length - maxPathLength)));
            }

            var folder = new DirectoryInfo(folderPath);
            //Create the folder if it doesn't already exist'
            if (!folder.Exists) folder.Create();

            var invalidNameChars = Path.GetInvalidFileNameChars();
            foreach (var invalidNameChar in invalidNameChars)
            {
                // Invalid file name characters become spaces instead of causing an error, unlike
                // invalid folder characters.
                fileName = fileName.Replace(invalidNameChar.ToString(), " ");
            }

            //Make sure the path doesn't exist and make adjustments if necessary'
            var fullFilePath = string.Format("{0}{1}", folderPath, fileName);
            // GetExtension includes the dot and throws when there is no dot; the names built by
            // Execute always end in ".hssp".
            var ext = GetExtension(fileName);
            var fileNameNoExt = fileName.Replace(ext, string.Empty);
            //Ensure Document name portion of path fits the length restriction (including '(xxxxxx)' up to 12 chars for duplicate file names)'
            if (fullFilePath.Length > maxFullPathLength)
            {
                // Example: a 265-character path with a limit of 255 gives an offset of 10. A
                // 100-character name with ".hssp" keeps its first 82 characters, then "..." and
                // ".hssp", 90 characters in total, so the path shrinks by exactly 10.
                var offset = fullFilePath.Length - maxFullPathLength;
                fileName = fileNameNoExt.Substring(0, fileName.Length - (offset + 3 + ext.Length)) + "..." + ext;
            }

            fullFilePath = string.Format("{0}{1}", folderPath, fileName);
            fileNameNoExt = fileName.Replace(ext, string.Empty);
            var fileInfo = new FileInfo(fullFilePath);
            // Each pass replaces the previous suffix: "Report.hssp" does not end in "(0)" and
            // becomes "Report(1).hssp". If that is taken, "(1)" is stripped and the name becomes
            // "Report(2).hssp", and so on.
            var inc = 1;
            while (fileInfo.Exists)
            {
                var suffix = String.Format("({0})", (inc - 1).ToString());
                var newSuffix = String.Format("({0})", (inc).ToString());

                if (fileNameNoExt.EndsWith(suffix))
                {
                    //Get fileName without suffix'
                    fileName = fileNameNoExt.Substring(0, fileNameNoExt.Length - suffix.Length) + fileInfo.Extension;
                    //Rebuild full file path as existing was just truncated'
                    fullFilePath = string.Format("{0}{1}", folderPath, fileName);
                    fileInfo = new FileInfo(fullFilePath);
                    fileNameNoExt = fileInfo.Name.Replace(fileInfo.Extension, string.Empty);
                }

                //Ensure file name plus new suffix won't cause final file path to go over the max path length'
                var removeLen = 0;
                // If the new suffix would push the path past the limit, that many characters are
                // cut from the end of the name before the suffix is added.
                if ((fileInfo.FullName.Length + newSuffix.Length) > maxFullPathLength)
                {
                    removeLen = (fileInfo.FullName.Length + newSuffix.Length) - maxFullPathLength;
                }

                //Set the fileName with the new suffix'
                fileName = fileNameNoExt.Substring(0, fileNameNoExt.Length - (removeLen)) + newSuffix + fileInfo.Extension;
                //Rebuild full file path after suffix and 'cut name'
                fullFilePath = string.Format("{0}{1}", folderPath, fileName);
                fileInfo = new FileInfo(fullFilePath);
                fileNameNoExt = fileInfo.Name.Replace(fileInfo.Extension, string.Empty);

                inc++;
            }

            return fileInfo.FullName;
        }

        public static string GetExtension(string filePath)
        {
            // Returns everything from the last dot onward, dot included.
            var last = filePath.LastIndexOf('.');
            return filePath.Substring(last);
        }

        private static string GetFinalPath(string candidatePath)
        {
            string finalPath = candidatePath;
            // A second, independent check for an existing file: an index is appended only when the
            // path from FixFilePath already exists.
            if (File.Exists(candidatePath))
            {
                finalPath = GetFinalPathWithIndex(1, candidatePath);
            }
            return finalPath;
        }

        private static string GetFinalPathWithIndex(int index, string candidatePath)
        {
            string result = GetNewCandidatePath(index, candidatePath);
            if (File.Exists(result))
            {
                // Recursion goes on with index 1, 2, 3 and so on, always built from the original
                // candidate, until a path that does not exist is found.
                result = GetFinalPathWithIndex(index + 1, candidatePath);
            }
            return result;
        }

        private static string GetNewCandidatePath(int index, string previousCandidate)
        {
            // The index goes directly before the extension, for example "Report(1).hssp".
            return $"{Path.GetDirectoryName(previousCandidate)}\\\\{Path.GetFileNameWithoutExtension(previousCandidate)}({index}){Path.GetExtension(previousCandidate)}";
        }

        #endregion
    }
}
