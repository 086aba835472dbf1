/*
 * Every member takes the session. A file name picks the template, and contents pass as one whole
 * string in both directions.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// Reads and writes the WorkView message template files.
    /// </summary>
    public interface IDisplayTemplateService
    {
        IEnumerable<string> GetMessageTemplateFileNames(ISession session);
        /// <summary>
        /// Lets a caller test a name before reading it.
        /// </summary>
        bool CheckIfWorkViewMessageTemplateFileExists(ISession session, string fileName);
        string GetWorkViewMessageTemplateContents(ISession session, string fileName);
        void SetWorkViewMessageTemplateContents(ISession session, string fileName, string contents);
    }
}
