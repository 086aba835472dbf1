/*
 * Holds a fixed set of string values for user option categories as static fields on one static
 * class, with no methods or shared logic; callers just read a field to get its category's value.
 */
namespace Meldanix.Core.Canvas
{
    /// <summary>
    /// These fields are plain static, not const or readonly, so any code can reassign one at
    /// runtime, and every later reader in the process sees the new value.
    /// </summary>
    public static class UserOptionCategories
    {
        public static string GeneralSettings = "STR_RC_GENERAL_OPTIONS"; 
        public static string DocumentUpload = "STR_UC_DOCUMENTIMPORTOPTIONS";
        public static string RetrievalDate = "STR_UC_DEFAULTRETRIEVALDATEOPTIONS"; 
        public static string Document = "STR_RC_DOCUMENT"; 
        public static string RevisionControl = "STR_UC_REVISIONCONTROL_HEADER";  
        /// <summary>
        /// Unlike the upper-case, underscore-joined tokens around it, this value is plain text with
        /// spaces, as are the values of Centricity and PlanReviewViewer below.
        /// </summary>
        public static string RacAdministration = "RAC Administration"; 
        public static string MedicalRecords = "STR_UC_MEDICAL_RECORDS"; 
        public static string Workflow = "STR_RC_WORKFLOW"; 
        public static string Printing = "STR_UC_EPPRINTING"; 
        public static string Workview = "STR_UC_WV_USER_OPTIONS"; 
        public static string DocumentSeparation = "STR_UC_DOCSEPARATION"; 
        public static string Signatures = "STR_UC_SIGNATURES"; 
        public static string Afrm = "AFRM";  
        public static string Roi = "ROI";  
        public static string ReportServices = "STR_PROD_PT_REPORTING_TOOL"; 
        public static string Imaging = "STR_UC_IMAGING";  
        public static string Forms = "STR_PROD_PT_HTML_FORM";  
        public static string DocumentTemplates = "STR_RC_DOCUMENTTEMPLATES";  
        public static string Centricity = "GE Centricity";
        public static string RCM = "RCM";
        public static string PlanReviewViewer = "Plan Review Viewer"; 
    }
}
