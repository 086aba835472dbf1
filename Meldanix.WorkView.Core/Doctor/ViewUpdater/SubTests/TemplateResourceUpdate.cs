/*
 * Checks whether message templates are synced from the file-based store into the database, and in
 * save mode copies them over. If the validator already reports a sync, one warning is logged and
 * true is returned. Otherwise each template file name is logged with its path under the resource
 * folder's Templates directory. In save mode, .tmp files are copied as HTML and .txt files as
 * plain text, the migrated flag is reset, and the sync check is run again to give the result.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Meldanix.WorkView;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Enumerations;
using Meldanix.Common.Core.WorkView;
using Meldanix.Data;
using Meldanix.WorkView.Core.Validation;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
    internal class TemplateResourceUpdate : IWorkViewDoctorSubTest
    {
        #region Private Fields

        private ISession _session;
        private IResourceDataAccess _resourceDataAccess;
        private readonly string _dataSourceName;
        private readonly ICoreAbsStrings _strings;

        #endregion Private Fields

        #region Public Constructors

        public TemplateResourceUpdate(string dataSourceName, ISession session,
            IResourceDataAccess resourceDataAccess, ICoreAbsStrings strings)
        {
            _dataSourceName = dataSourceName;
            _session = session;
            _resourceDataAccess = resourceDataAccess;
            _strings = strings;
        }

        #endregion Public Constructors

        #region Public Methods

        public async Task<bool> Run(WVResultsLogItem logItem, WorkViewDoctorMode mode)
        {
            return await Task.Run(() =>
            {
                // The sync state is read for the session's data source, while the resource path
                // below is built from the constructor's data source name.
                var flag = WVTemplateMigrationValidator.CheckIfTemplateSyncInFileDB(_session.DataSourceName);

                if (flag)
                {
                    logItem.Children.Add(new WVResultsLogItem(_strings.GetString("STR_RC_NONE"), WVLogIconType.Warning));
                }
                else
                {
                    var templatePath = Path.Combine(_resourceDataAccess.GetResourcePath(_dataSourceName), "Templates");
                    // The false and true arguments give two template stores: names and contents
                    // are read from the first, and contents are written into the second.
                    var templateResourceDAFileNames = WVTemplateResourceFactory.GetTemplateResourceDataAccess(false);
                    var templateResourceDADB = WVTemplateResourceFactory.GetTemplateResourceDataAccess(true);
                    var fileNames = templateResourceDAFileNames.GetMessageTemplateFileNames(_session.DataSourceName);

                    foreach (var fileName in fileNames)
                    {
                        // In CheckOnly nothing is copied, but each file is still listed in the
                        // log.
                        if (mode == WorkViewDoctorMode.SaveChanges)
                        {
                            var fileType = WorkViewUtility.GetFileExtensionFromFileName(fileName);

                            // Files with any other extension are only logged, not copied.
                            if (fileType == "tmp")
                            {
                                var templateContent = templateResourceDAFileNames.GetWorkViewMessageTemplateContents(_session.DataSourceName, fileName, TemplateEnum.HTML);
                                templateResourceDADB.SetWorkViewMessageTemplateContents(_session.DataSourceName, fileName, templateContent, TemplateEnum.HTML);
                            }
                            else if (fileType == "txt")
                            {
                                var templateContent = templateResourceDAFileNames.GetWorkViewMessageTemplateContents(_session.DataSourceName, fileName, TemplateEnum.Txt);
                                templateResourceDADB.SetWorkViewMessageTemplateContents(_session.DataSourceName, fileName, templateContent, TemplateEnum.Txt);
                            }
                        }

                        logItem.Children.Add(new WVResultsLogItem(Path.Combine(templatePath, fileName)));
                    }

                    // The recheck's outcome becomes the return value; in CheckOnly the first
                    // check's false is returned.
                    if (mode == WorkViewDoctorMode.SaveChanges)
                    {
                        WVTemplateMigrationValidator.ResetMigratedFlag(_session.DataSourceName);

                        flag = WVTemplateMigrationValidator.CheckIfTemplateSyncInFileDB(_session.DataSourceName);
                    }
                }

                return flag;
            });
        }
        #endregion Public Methods
    }
}
