namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Category of object an operation targets; the values are stored numbers.
    /// </summary>
    public enum EISCategory : long
    {
        None = 0,
        AutoFill = 1,
        Document = 2,
        EForm = 3,
        CustomQuery = 4,
        UnityForm = 5,
        Workflow = 6,
        WorkView = 7,
        UnityScript = 8,
        DocumentComposition = 9,
        MedicalRecords = 10,
        MessageBroker = 11,
        EISMessageItemType = 12,
        OnRampForExternalAutofillKeyset = 13,
        AutofillKeyset = OnRampForExternalAutofillKeyset,
        // The web services publishing's (061) names of the categories its handlers serve.
        Autofill = AutoFill,
        ElectronicForm = EForm,
        Shortcut = UnityForm,
        WorkviewQuery = WorkView,
        WorkflowMessaging = EISMessageItemType,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        EISMessageItem = 14,
        ExternalSystemPointers = 15,
        OnBaseDocument = 16,
        WorkViewObject = 17,
        WorkviewODBCObject = 18,
        WorkviewPointers = 19,
        Annotation = 20,
    }
}
