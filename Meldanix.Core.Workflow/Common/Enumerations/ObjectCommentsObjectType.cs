namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// The object types of the ObjectComments table (its ObjectCommentsObjectType column); the numbers are those the table holds.
    /// </summary>
    public enum ObjectCommentsObjectType : long
    {
        WF_Transition = 31,
        WF_TaskEvent = 50,
        Action = 51,
        CcaClassificationModel = 52,
        CcaClassificationRuleSet = 53,
        CcaConfigurationSettings = 54,
        CcaExtractionModel = 55,
        CcaFlattenedDocument = 56,
        CcaSourceDocument = 57,
        DocSetDoc = 58,
        EsigState = 59,
        Group = 60,
        HsUser = 61,
        Process = 62,
        Queue = 63,
        // The WorkView items whose comments the configuration repository (017) deletes with them; no
        // code or data gives their numbers, so they take unused ones.
        Operation = 97,
        MobileSubMenuItem = 98,
        mobilecomponent = 99,
        WVMobileApp = 96,
    }
}
