namespace Meldanix.Unity.CodeAnalysis
{
    //*** BEGIN GENERATED CODE - ENUMS ***

    public enum RuleNames
    {
        /// <summary>
        /// Rule:  OB2001_LOCK_DOCUMENT_BEFORE_MAKING_MODIFICATIONS
        /// </summary>
        OB2001_LOCK_DOCUMENT_BEFORE_MAKING_MODIFICATIONS = 0,

        /// <summary>
        /// Rule:  OB2002_LOCK_SCANBATCH_BEFORE_INDEXING
        /// </summary>
        OB2002_LOCK_SCANBATCH_BEFORE_INDEXING = 1,

        /// <summary>
        /// Rule:  OB2003_RELEASE_LOCK_BEFORE_LOSING_SCOPE
        /// </summary>
        OB2003_RELEASE_LOCK_BEFORE_LOSING_SCOPE = 2,

        /// <summary>
        /// Rule:  OB2004_EDITABLE_OBJECT_NEVER_PASSED_INTO_MODIFIER
        /// </summary>
        OB2004_EDITABLE_OBJECT_NEVER_PASSED_INTO_MODIFIER = 3,

        /// <summary>
        /// Rule:  OB2005_ASSEMBLIES_SHOULD_NOT_GENERATED
        /// </summary>
        OB2005_ASSEMBLIES_SHOULD_NOT_GENERATED = 4,

        /// <summary>
        /// Rule:  OB2006_PASS_EXCEPTION_OBJECT_TO_DIAGNOSTICS_WRITE_METHODS
        /// </summary>
        OB2006_PASS_EXCEPTION_OBJECT_TO_DIAGNOSTICS_WRITE_METHODS = 5,

        /// <summary>
        /// Rule:  OB2007_ASYNC_ONEXECUTE_METHOD
        /// </summary>
        OB2007_ASYNC_ONEXECUTE_METHOD = 6,

        /// <summary>
        /// Rule:  OB2008_TRANSITIONING_BATCH_NOT_ALLOWED
        /// </summary>
        OB2008_TRANSITIONING_BATCH_NOT_ALLOWED = 7,

        /// <summary>
        /// Rule IDs containing ALL should not be specified individually
        /// </summary>
        ALL = 8,
        CommitObjectBeforeLosingScope = 9,
        ConsumeActionResultAndHandleExceptions = 10,
        GetValueQueryResultCorrectly = 11,
        LoadVariableDataOnlyOnRequiredRecords = 12,
        ManageNavigationWhenUsingFilterList = 13,
        None = 14,
        ReleaseObjectBeforeLosingScope = 15,
        RollbackOnlyModifiedObjects = 16,
        UsingTransactionObjectWhenCrud = 17,
    }
    //*** END GENERATED CODE - ENUMS ***
}
