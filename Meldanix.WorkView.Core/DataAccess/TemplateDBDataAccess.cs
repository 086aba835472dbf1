using Meldanix.Common;
using Meldanix.Data;
using System.Collections.Generic;
using System.IO;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Enumerations;
using System.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// Implementation of the Template Data Access interface accessing the database
    /// </summary>
    public class TemplateDBDataAccess : TemplateValidator, ITemplateDataAccess
    {
        /// <summary>
        /// Reads every column, including the stored content, just to list the names.
        /// </summary>
        private IQuery _getAllTemplateFileNamesQuery = Select
            .Columns(rmtemplateresource.Columns.All)
            .From<rmtemplateresource>()
            .EndQuery;

        private IQuery _getResourceContentByFileNameQuery = Select
                .Columns(rmtemplateresource.Columns.All)
                .From<rmtemplateresource>()
                .Where
                .Column(rmtemplateresource.Columns.RESOURCEFILENAME).Equals.Value
                .EndQuery;

        private IModifierQuery _updateTemplateContent = Update<rmtemplateresource>.Set
                .Column(rmtemplateresource.Columns.RESOURCEDATA).Equals.Value
                .Where
                .Column(rmtemplateresource.Columns.RESOURCEFILENAME).Equals.Value
                .EndQuery;

        // Singleton usage
        private static readonly object objectLock = new object();

        /// <summary>
        /// Created lazily with a double-checked lock so that only one instance is built when called
        /// from several threads.
        /// </summary>
        private static TemplateDBDataAccess _instance;

        /// <summary>
        /// returns the instnace of the TemplateDataAccess object
        /// </summary>
        public static TemplateDBDataAccess GetInstance()
        {
            if (_instance == null)
            {
                lock (objectLock)
                {
                    if (_instance == null)
                    {
                        _instance = new TemplateDBDataAccess();
                    }
                }
            }
            return _instance;
        }

        /// <summary>
        /// Checks if a Report Template file exists
        /// <param name="dataSourceName">DataSource name</param>
        /// <param name="fileName">Template File Name</param>
        /// </summary>
        public bool CheckIfWorkViewMessageTemplateFileExists(string dataSourceName, string fileName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            GuardAgainstFileName(fileName);
            // The extension is always checked against the Report template type here, whatever kind
            // of template the file holds.
            GuardAgainstInvalidTemplateExtensionsWithType(fileName,Enumerations.TemplateEnum.Report);
            DataTable result = GetNewDatabaseContext(dataSourceName).ExecuteDataTable(_getResourceContentByFileNameQuery, fileName);
            return (result != null && result.Rows.Count > 0);
        }

        /// <summary>
        /// Returns a list of Report Template File names
        /// <param name="dataSourceName">DataSource name</param>
        /// <returns>list of report templates</returns>
        /// </summary>
        public IEnumerable<string> GetMessageTemplateFileNames(string dataSourceName)
        {
            List<string> fileNames = new List<string>();
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            DatabaseContext context = GetNewDatabaseContext(dataSourceName);
            IEnumerable<AggregateDataObject> results = context.Execute(_getAllTemplateFileNamesQuery);
            foreach (AggregateDataObject data in results)
            {
                fileNames.Add(data.GetDataObject<rmtemplateresource>().resourcefilename);
            }

            return fileNames;
        }

        /// <summary>
        /// Returns template file content for the given template in the specified file
        /// <param name="dataSourceName">DataSource name</param>
        /// <param name="fileName">MessageTemplate File Name</param>
        /// <param name="templateType">mail, sms or ezmail</param>
        /// <returns>file content</returns>
        /// </summary>
        public string GetWorkViewMessageTemplateContents(string dataSourceName, string fileName, TemplateEnum templateType)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            GuardAgainstFileName(fileName);
            GuardAgainstInvalidTemplateExtensionsWithType(fileName,templateType);
            var templateContents = string.Empty;
            DataTable result = GetNewDatabaseContext(dataSourceName).ExecuteDataTable(_getResourceContentByFileNameQuery, fileName);

            // A null table gives back an empty string, while an empty table throws
            // FileNotFoundException.
            if (result != null)
            {
                if (result.Rows.Count == 0)
                {
                    throw new FileNotFoundException(string.Format("Report template not found {0}", fileName));
                }
                // Only the first row is read if more than one row shares the file name.
                templateContents = result.Rows[0]["resourcedata"].ToString();
            }
            return templateContents;
        }

        /// <summary>
        /// Writes template file content for the given template in the specified file
        /// <param name="dataSourceName">DataSource name</param>
        /// <param name="fileName">Message Template File Name</param>
        /// <param name="contents">Contents</param>
        /// <param name="templateType">Mail, SMS</param>
        /// <param name="DB"> this is here for dapper and stored procecures. </param>
        /// </summary>
        public void SetWorkViewMessageTemplateContents(string dataSourceName, string fileName, string contents,
                                                       TemplateEnum templateType, DatabaseContext DB)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            GuardAgainstFileName(fileName);
            GuardAgainstInvalidTemplateExtensionsWithType(fileName,templateType);
            //types other than the fixed "DatabaseContext" type are used with dapper and stored procedures ignore these fields...
            DatabaseContext databaseContext = DB == null ? GetNewDatabaseContext(dataSourceName) : DB;

            DataTable result = databaseContext.ExecuteDataTable(_getResourceContentByFileNameQuery, fileName);
            // Updates the row in place when the file name already exists; otherwise a new row is
            // inserted. The check and the write are separate statements.
            if (result != null && result.Rows.Count > 0)
            {
                databaseContext.Execute(_updateTemplateContent, contents, fileName);
            }
            else
            {
                rmtemplateresource template = new rmtemplateresource();
                template.templateresnum = KeyGenerator.GenerateKey<rmkey>(dataSourceName,
                                                                   TableDefinitionManager.GetTableDefinition<
                                                                           rmtemplateresource>(false).TableName);
                template.resourcedata = contents;
                template.resourcefilename = fileName;
                // Every type other than Report is stored as Message.
                template.templatetype = templateType.Equals(TemplateEnum.Report)
                                            ? (long)TemplateEnum.Report
                                            : (long)TemplateEnum.Message;
                template.flags = 0; // reserved
                // The modified time comes from the database clock, not the local machine.
                template.lastmodified = GetDatabaseTime(dataSourceName);
                databaseContext.Insert(template, false);
            }
        }
    }

}
