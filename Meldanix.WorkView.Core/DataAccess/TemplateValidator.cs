/*
 * Provides input checks for template data access, each throwing InvalidOperationException on a
 * rejected file name; TemplateDBDataAccess inherits them. Two of the checks read an app setting on
 * every call: AllowDirectoryTraversal turns off the path check when it parses as true, and
 * AllowTemplateSuffixes lists the accepted extensions, with "*" accepting all of them.
 */
using System;
using System.Configuration;
using System.IO;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// A class to validate inputs when calling the Template Data Access Method 
    /// </summary>
    public class TemplateValidator : DataAccessBase
    {
        internal void GuardAgainstDirectoryTraversal(string fileName)
        {
            // The check is skipped only when the setting exists and parses as true. Text that is
            // not a boolean makes Convert.ToBoolean throw a FormatException.
            string allowDirectoryTraversal = ConfigurationManager.AppSettings["AllowDirectoryTraversal"];
            if (String.IsNullOrEmpty(allowDirectoryTraversal) || !Convert.ToBoolean(allowDirectoryTraversal))
            {
                // Example: "sub\a.rpt" gives "a.rpt" from GetFileName, which differs from the
                // input, so it is rejected.
                if (string.IsNullOrEmpty(fileName) || Path.GetFileName(fileName) != fileName)
                {
                    throw new InvalidOperationException("Invalid characters in filename");
                }
            }
        }
        internal void GuardAgainstFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || fileName.Contains(";"))
            {
                throw new InvalidOperationException("Invalid characters in filename");
            }
        }
        internal void GuardAgainstInvalidTemplateExtensionsWithType(string fileName, Enumerations.TemplateEnum templateType)
        {
            string allowTemplateSuffixes = ConfigurationManager.AppSettings["AllowTemplateSuffixes"];
            if (allowTemplateSuffixes == "*")
            {
                return;
            }
            var fileInfo = new FileInfo(fileName);
            // The leading dot is dropped, so "a.rpt" gives "rpt". The value is not lower-cased, so
            // the comparisons below are exact.
            string lowerCaseExt = (fileInfo.Extension.Length > 1) ? fileInfo.Extension.Substring(1) : string.Empty;
            if (templateType.Equals(Enumerations.TemplateEnum.WHEREClause) && lowerCaseExt == "tmp")//accounts for tmp templates for the where clause 
            {
                return;
            }
            if (templateType.Equals(Enumerations.TemplateEnum.ActionRetention) && lowerCaseExt == "txt")//accounts for txt templates for retention templates
            {
                return;
            }
            if (allowTemplateSuffixes != null)
            {
                // Entries are split on commas and not trimmed, so in "rpt, txt" the second entry
                // is " txt".
                foreach (var extension in allowTemplateSuffixes.Split(','))
                {
                    if (lowerCaseExt == extension)
                    {
                        return;
                    }
                }
            }
            // Also reached when AllowTemplateSuffixes is missing and neither type-specific
            // exception applied.
            throw new InvalidOperationException("Invalid file extension");
        }

    }
}
