using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Provides max lengths of the name fields of classes in the data model.
    /// </summary>
    /// <remarks>
    /// These lengths were talked out with the U&amp;AR DB team and ideally should match what is in the DB so
    /// that users know how far they can go with a name of an item before they get a DB error.
    /// </remarks>
    public static class MaxNameLength
    {
        /// <summary>WFLIFE</summary>
        public const int LifeCycle = 50;
        /// <summary>WFGROU</summary>
        public const int Queue = 50;
        /// <summary>TWOACT</summary>
        public const int Action = 50;
        /// <summary>WFTASK</summary>
        public const int Rule = 50;
        /// <summary>WFTLIST</summary>
        public const int TaskList = 50;
        /// <summary>WFTIMR</summary>
        public const int WFTimer = 50;

        /// <summary>Role</summary>
        public const int Role = 59;
        /// <summary>Userform</summary>
        public const int UserForm = 59;

        /// <summary>Notification</summary>
        public const int Notification = 49;

        /// <summary>WebService</summary>
        /// <remarks>DB lookup on WebService Names uses LIKE so use 128 instead of the 131 the DB allows for</remarks>
        public const int WebServiceInfo = 128;

        /// <summary>WVApplication</summary>
        public const int WVApplication = 99;
        /// <summary>WVClass</summary>
        public const int WVClass = 254;
        /// <summary>WVClass display name</summary>
        public const int WVClassDisplayName = 254;
        /// <summary>WVClass title</summary>
        public const int WVClassTitle = 255;
        /// <summary>WVMobileApp</summary>
        public const int WVMobileApp = 100;
        /// <summary>WVMobileCompoent</summary>
        public const int WVMobileComponent = 223;
        /// <summary>WVScreenTitle</summary>
        public const int WVScreenTitle = 255;
        /// <summary>WVView</summary>
        public const int WVView = 100;
        /// <summary>WVViewDescription</summary>
        public const int WVViewDescription = 1024;

        /// <summary>WVAction</summary>
        public const int WVAction = 100;
        /// <summary>WVActionDescription</summary>
        public const int WVActionDescription = 512;

        /// <summary>WVDocFolder</summary>
        public const int WVDocFolder = 50;
        /// <summary>WVFilterBar</summary>
        public const int WVFilterBar = 100;
        /// <summary>WVFilterBarItem</summary>
        public const int WVFilterBarItem = 100;
        /// <summary>WVFilterBarSubFilter</summary>
        public const int WVFilterBarSubFilter = 100;

        /// <summary>WVFilter</summary>
        public const int WVFilter = 255;

        /// <summary>WVClassAggregate</summary>
        public const int WVClassAggregate = 255;

        /// <summary>WFEvent</summary>
        public const int WFEvent = 80;

        /// <summary>UnityIntegration</summary>
        public const int UnityIntegration = 255;

        /// <summary>WVConstraintSet</summary>
        public const int WVConstraintSet = 255;

        /// <summary>CaptureProcess</summary>
        public const int CaptureProcess = 100;

        /// <summary>WVScreen</summary>
        public const int WVScreen = 100;
        /// <summary>WVScreenDescription</summary>
        public const int WVScreenDescription = 1024;

        /// <summary>WVViewComponent</summary>
        public const int WVComponent = 255;

        /// <summary>MessageProfile</summary>
        public const int SmsProfile = 250;

        /// <summary>Content Composer Profile</summary>
        public const int ContentComposerProfile = 250;

        /// <summary>WebIntegrationSettings</summary>
        public const int WebIntegrationSettings = 255;

        /// <summary>WFRepositoryValue</summary>
        public const int WFRepositoryValue = 255;

        /// <summary>WFApiTask</summary>
        public const int WFApiTask = 50;

        /// <summary>OBA Action</summary>
        public const int OBAAction = 30;
        /// <summary>OBA Application</summary>
        public const int OBAApplication = 30;
        /// <summary>OBA Card</summary>
        public const int OBACard = 30;

        /// <summary>OBA Help Text</summary>
        public const int OBAHelpText = 255;
        /// <summary>OBA Hero Sub Title</summary>
        public const int OBAHeroSubTitle = 30;
        /// <summary>OBA Hero Title</summary>
        public const int OBAHeroTitle = 30;



        /// <summary>OBA MD Source Group</summary>
        public const int OBAMDSourceGroup = 30;
        /// <summary>OBA Route</summary>
        public const int OBARoute = 30;
        /// <summary>OBA Screen</summary>
        public const int OBAScreen = 20;
        /// <summary>OBA Source</summary>
        public const int OBASource = 30;
        /// <summary>OBA Source Link</summary>
        public const int OBASourceLink = 30;

        /// <summary>
        /// Attempts to return max length, if length is not found throws error
        /// </summary>
        /// <param name="repositoryItemType">Type of configuration item for which to fetch the maximum name length</param>
        public static int GetMaxNameLength(RepositoryItemType repositoryItemType)
        {
            // Any item type that is not listed here throws an ArgumentException instead of
            // returning a default, so every new type that uses this method needs its own case.
            var type = repositoryItemType;
            switch (type)
            {
                case RepositoryItemType.LifeCycle:
                    return LifeCycle;

                // WFGroup maps to the Queue limit and WFTask maps to the Rule limit, so a rename
                // has to keep the constant and the enum pairing in step.
                case RepositoryItemType.WFGroup:
                    return Queue;

                case RepositoryItemType.MeldanixApiAction:
                    return Action;

                case RepositoryItemType.WFTask:
                    return Rule;

                case RepositoryItemType.WFTimer:
                    return WFTimer;

                case RepositoryItemType.WFTaskList:
                    return TaskList;

                case RepositoryItemType.Role:
                    return Role;

                case RepositoryItemType.UserForm:
                    return UserForm;

                case RepositoryItemType.Notification:
                    return Notification;

                case RepositoryItemType.WebService:
                    return WebServiceInfo;

                case RepositoryItemType.WVAction:
                    return WVAction;

                case RepositoryItemType.WVClass:
                    return WVClass;

                case RepositoryItemType.WVView:
                    return WVView;                

                case RepositoryItemType.WFEvent:
                    return WFEvent;

                case RepositoryItemType.WVMobileApp:
                    return WVMobileApp;

                case RepositoryItemType.WVMobileComponent:
                    return WVMobileComponent;

                case RepositoryItemType.WVFilterBar:
                    return WVFilterBar;

                case RepositoryItemType.WVFilter:
                    return WVFilter;

                // This item type maps to the UnityIntegration limit of 255.
                case RepositoryItemType.OAuthBearerTokenVerificationServer:
                    return UnityIntegration;

                case RepositoryItemType.SMSProfile:
                    return SmsProfile;

                case RepositoryItemType.ContentComposerProfile:
                    return ContentComposerProfile;

                // Both web integration item types share one limit.
                case RepositoryItemType.WebIntegrationSettings:
                case RepositoryItemType.WebIntegrationSite:
                    return WebIntegrationSettings;

                case RepositoryItemType.WFRepositoryValue:
                    return WFRepositoryValue;

                case RepositoryItemType.WFApiTask:
                    return WFApiTask;

                default:
                    throw new System.ArgumentException(string.Format("Unknown type: {0}", repositoryItemType));
            }
        }
    }
}
