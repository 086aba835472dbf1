/*
 * Returns the database-backed template data access when isMigrated is true, and the file-based one
 * otherwise, each through its own GetInstance.
 */
using Meldanix.WorkView.Core.DataAccess;
using Meldanix.WorkView.Data;

namespace Meldanix.WorkView.Core
{
    // ReSharper disable once CheckNamespace - public class
    public class WVTemplateResourceFactory
    {
        public static ITemplateDataAccess GetTemplateResourceDataAccess(bool isMigrated)
        {
            if (isMigrated)
            {
                return TemplateDBDataAccess.GetInstance();
            }

            return TemplateFileDataAccess.GetInstance();
        }
    }
}
