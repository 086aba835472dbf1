using System;

namespace Meldanix.OnBaseApps
{

    #region OBA properties

    /// <summary>
    /// OBAApplication component properties enum for flids
    /// </summary>
    public enum OBAApplicationProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.Route", (393)
        /// </summary>
        Route = 3,
        /// <summary>
        /// Format-Text "OBAApp.Property.Icon", (394)
        /// </summary>
        Icon = 4,
        /// <summary>
        /// Format-Text "OBAApp.Property.ThemePrimaryColor", (395)
        /// </summary>
        ThemePrimaryColor = 5,
        /// <summary>
        /// Format-Text "OBAApp.Property.ThemeFontColor", (396)
        /// </summary>
        ThemeFontColor = 6,
        //Extended Properties
        /// <summary>
        /// Format-Text "OBAApp.Property.BootstrapScreen", (1654)
        /// </summary>
        BootstrapScreen = 1000,
        // The names 120's configuration items give these values.
        AppIconPath = Icon,
        StartScreenItemID = BootstrapScreen,
    }

    /// <summary>
    /// OBAScreen component properties enum for flids
    /// </summary>
    public enum OBAScreenProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.Route", (393)
        /// </summary>
        Route = 3,
    }

    /// <summary>
    /// OBALayout component types
    /// </summary>
    public enum LayoutType : long
    {
        /// <summary>
        /// The layout is the MasterDetailWithSources type
        /// </summary>
        MasterDetailWithSources = 1,
    }

    #endregion

    #region Component base properties

    /// <summary>
    /// The possible OBAComponent properties enum
    /// </summary>
    public enum OBAComponentBaseProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.HelpText", (126)
        /// </summary>
        HelpText = 2,
        /// <summary>
        /// Format-Text "OBAApp.Property.Route", (393)
        /// </summary>
        Route = 3,
        /// <summary>
        /// Format-Text "OBAApp.Property.Icon", (394)
        /// </summary>
        Icon = 4,
        /// <summary>
        /// Format-Text "OBAApp.Property.ThemePrimaryColor", (395)
        /// </summary>
        ThemePrimaryColor = 5,
        /// <summary>
        /// Format-Text "OBAApp.Property.ThemeFontColor", (396)
        /// </summary>
        ThemeFontColor = 6,
    }

    /// <summary>
    /// OBAMDSourceGroup component properties
    /// </summary>
    public enum OBAMDSourceGroupProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.HelpText", (126)
        /// </summary>
        HelpText = 2,
    }

    /// <summary>
    /// OBAMDSource component properties
    /// </summary>
    public enum OBAMDSourceBaseProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.HelpText", (126)
        /// </summary>
        HelpText = 2,
        /// <summary>
        /// Format-Text "OBAApp.Property.Route", (393)
        /// </summary>
        Route = 3,

        //Extended properties for group of components
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayWorkflowAdhocTasks" (800)
        /// </summary>
        DisplayWorkflowAdhocTasks = 800,
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayWorkflowSystemTasks" (801)
        /// </summary>
        DisplayWorkflowSystemTasks = 801,
        // The names 120's configuration items give these values.
        DISPLAY_NAME = DisplayName,
        HELP_TEXT = HelpText,
        ROUTE = Route,
        WF_ADHOC_TASK_DISPLAY = DisplayWorkflowAdhocTasks,
        WF_SYSTEM_TASK_DISPLAY = DisplayWorkflowSystemTasks,
    }

    #endregion

    #region Source Component Properties
    /// <summary>
    /// OBAMDSourceCustomQuery component properties
    /// </summary>
    public enum OBAMDSourceCustomQueryProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.HelpText", (126)
        /// </summary>
        HelpText = 2,
        /// <summary>
        /// Format-Text "OBAApp.Property.Route", (393)
        /// </summary>
        Route = 3,

        //Extended properties for group of components
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayWorkflowAdhocTasks" (800)
        /// </summary>
        DisplayWorkflowAdhocTasks = 800,
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayWorkflowSystemTasks" (801)
        /// </summary>
        DisplayWorkflowSystemTasks = 801,

        //Custom Query Properties
        /// <summary>
        /// Format-Text "OBAApp.Property.CustomQueryId" (1200)
        /// </summary>
        CustomQueryId = 1000
    }

    /// <summary>
    /// OBAMDSourceWorkflowQueue component properties enum for flids
    /// </summary>
    public enum OBAMDSourceWorkflowQueueProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.HelpText", (126)
        /// </summary>
        HelpText = 2,
        /// <summary>
        /// Format-Text "OBAApp.Property.Route", (393)
        /// </summary>
        Route = 3,

        //Extended properties for group of components
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayWorkflowAdhocTasks" (800)
        /// </summary>
        DisplayWorkflowAdhocTasks = 800,
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayWorkflowSystemTasks" (801)
        /// </summary>
        DisplayWorkflowSystemTasks = 801,

        /// <summary>
        /// Format-Text "OBAApp.Property.WorkflowQueueId" (802)
        /// </summary>
        WorkflowQueueId = 1000
    }

    /// <summary>
    /// OBAMDSourceDocumentRetrieval component properties enum for flids
    /// </summary>
    public enum OBAMDSourceDocumentRetrievalProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.HelpText", (126)
        /// </summary>
        HelpText = 2,
        /// <summary>
        /// Format-Text "OBAApp.Property.Route", (393)
        /// </summary>
        Route = 3,

        //Extended properties for group of components
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayWorkflowAdhocTasks" (800)
        /// </summary>
        DisplayWorkflowAdhocTasks = 800,
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayWorkflowSystemTasks" (801)
        /// </summary>
        DisplayWorkflowSystemTasks = 801,

        /// <summary>
        /// Format-Text "OBAApp.Property.DocumentTypeId" (803)
        /// </summary>
        DocumentTypeId = 1000
    }

    /// <summary>
    /// OBAMDSourceWorkViewFilter component properties enum for flids
    /// </summary>
    public enum OBAMDSourceWorkViewFilterProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.HelpText", (126)
        /// </summary>
        HelpText = 2,
        /// <summary>
        /// Format-Text "OBAApp.Property.Route", (393)
        /// </summary>
        Route = 3,

        //Extended properties for group of components
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayWorkflowAdhocTasks" (800)
        /// </summary>
        DisplayWorkflowAdhocTasks = 800,
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayWorkflowSystemTasks" (801)
        /// </summary>
        DisplayWorkflowSystemTasks = 801,



        /// <summary>
        /// Format-Text "OBAApp.Property.WorkViewFilterId" (805)
        /// </summary>
        WorkViewFilterId = 1000
    }
    /// <summary>
    /// OBAMDSourceReporting component properties enum for flids
    /// </summary>
    public enum OBAMDSourceReportingDashboardProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.HelpText", (126)
        /// </summary>
        HelpText = 2,
        /// <summary>
        /// Format-Text "OBAApp.Property.Route", (393)
        /// </summary>
        Route = 3,


        /// <summary>
        /// Format-Text "OBAApp.Property.ReportingDashbaordID" (805)
        /// </summary>
        ReportingDashboardId = 1000
    }

    #endregion

    #region QuickAccess layout properties

    /// <summary>
    /// OBAQuickAccess component properties enum for flids
    /// </summary>
    public enum OBAQuickAccessProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.Icon", (394)
        /// </summary>
        Icon = 4,
        //Extended Properties
        /// <summary>
        /// Format-Text "OBAApp.Property.HeroBannerSuntitle", (1654)
        /// </summary>
        HeroBannerSubtitle = 1000,
        // The names 120's configuration items give these values.
        SystemBitmapIconId = Icon,
        // Names 120's configuration items use; no caller or data shows their numbers, so they take unused ones.
        HeroBannerTitle = 1001,
    }

    /// <summary>
    /// OBAQACard component properties
    /// </summary>
    public enum OBAQACardProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.HelpText", (126)
        /// </summary>
        HelpText = 2,
    }

    /// <summary>
    /// OBAQASourceLink component properties
    /// </summary>
    public enum OBAQASourceLinkProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.SourceComponentID", (1000)
        /// </summary>
        SourceComponentId = 1000
    }

    #endregion

    #region Action component properties
    /// <summary>
    /// OBAActionBase component properties
    /// </summary>
    public enum OBAActionBaseProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.HelpText", (126)
        /// </summary>
        HelpText = 2,
        /// <summary>
        /// Format-Text "OBAApp.Property.Icon", (394)
        /// </summary>
        Icon = 4,
    }

    /// <summary>
    /// OBAActionCreateUnityForm component properties
    /// </summary>
    public enum OBAActionCreateUnityFormProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.HelpText", (126)
        /// </summary>
        HelpText = 2,
        /// <summary>
        /// Format-Text "OBAApp.Property.Icon", (394)
        /// </summary>
        Icon = 4,


        /// <summary>
        /// Format-Text "OBAApp.Property.DynamicTemplateID" (805)
        /// </summary>
        TemplateId = 1000,
    }

    /// <summary>
    /// OBAActionNavigateToSource component properties
    /// </summary>
    public enum OBAActionNavigateToSourceProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.HelpText", (126)
        /// </summary>
        HelpText = 2,
        /// <summary>
        /// Format-Text "OBAApp.Property.Icon", (394)
        /// </summary>
        Icon = 4,
        /// <summary>
        /// Format-Text "OBAApp.Property.SourceComponentID", (806)
        /// </summary>
        SourceComponentId = 1000,
    }
    
    /// <summary>
    /// OBAActionOpenUrl component properties
    /// </summary>
    public enum OBAActionOpenUrlProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.HelpText", (126)
        /// </summary>
        HelpText = 2,
        /// <summary>
        /// Format-Text "OBAApp.Property.Icon", (394)
        /// </summary>
        Icon = 4,


        /// <summary>
        /// Format-Text "OBAApp.Property.Url" (806)
        /// </summary>
        Url = 1000,
    }

    /// <summary>
    /// OBAActionUploadDocument component properties
    /// </summary>
    public enum OBAActionUploadDocumentProperties
    {
        /// <summary>
        /// Format-Text "OBAApp.Property.DisplayName", (125)
        /// </summary>
        DisplayName = 1,
        /// <summary>
        /// Format-Text "OBAApp.Property.HelpText", (126)
        /// </summary>
        HelpText = 2,
        /// <summary>
        /// Format-Text "OBAApp.Property.Icon", (394)
        /// </summary>
        Icon = 4,


        /// <summary>
        /// Format-Text "OBAApp.Property.DocumentTypeId" (806)
        /// </summary>
        DocumentTypeId = 1000,
    }
    #endregion

    #region Flags
    /// <summary>
    /// Flag type for OBA GenericDatas
    /// </summary>
    [Flags]
    public enum ComponentPropertyFlags
    {
        /// <summary>
        ///  component property does not require a resource
        /// </summary>
        NoResource = 0,
        /// <summary>
        ///  component property requires a resource
        /// </summary>
        RequiresResource = 1,
        // The names 120's configuration items give these values.
        RESOURCE = RequiresResource,
        // The configuration repository's OnBase Apps component handler (017) marks a property whose
        // value is kept as a resource so.
        ValueIsResource = RequiresResource,
    }
    #endregion
}
