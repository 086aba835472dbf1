/*
 * Declares message template file operations for a data source: an existence check by file name,
 * listing file names, and reading or writing contents for a TemplateEnum type.
 */
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.WorkView.Enumerations;

namespace Meldanix.WorkView.Data
{
    public interface ITemplateDataAccess
    {
        bool CheckIfWorkViewMessageTemplateFileExists(string dataSourceName, string fileName);

        IEnumerable<string> GetMessageTemplateFileNames(string dataSourceName);

        string GetWorkViewMessageTemplateContents(string dataSourceName, string fileName, TemplateEnum templateType);

        /// <summary>
        /// DB defaults to null, so a write may be made without passing a DatabaseContext.
        /// </summary>
        void SetWorkViewMessageTemplateContents(string dataSourceName, string fileName, string contents, TemplateEnum templateType, DatabaseContext DB = null);

    }
}
