namespace Meldanix
{
    public enum CryptoContext
    {
        /// <summary>
        /// Each name pairs a table with a column; values are implicit, so reordering the members
        /// changes the stored numbers.
        /// </summary>
        useraccount_HashedPassword,
        useraccount_PIN,
        licensetable_CustomerInformation,
        passwordhistory_Password,
        secdomain_Credentials,
        ldapsettings_Password,
        gisMapConfiglayer_Password,
        cicconfigsettings_Password,
        sapintegration_Password,
        stmtrecipient_PdfPassword,
        distributionhistory_PdfPassword,
        itemtypegroup_DMAUserPassword,
        lminfo_UbbInfo,
        lmlog_UbbInfo,
        rmapplication_Password,
        rmclass_Password,
        rmexternaldatasetsinfo_Password,
        rmwsdlinfo_Password,
        eisexternalauth_Password,
        obsystemkey_keycheckstring,
        keywordset_connectstring,
        keyworddataset_connectstring,
        s3provider_accesskey,
        s3provider_secretkey,
        webintegrations_mailpassword,
        webintegrations_clientsecret,
        tpcfpluginparam_value,
        rmattribute_Data,
        unityscript_configvalue,
        rmPCAPIPassword_value,
        changecontrol_environment_value,
        parsefiledesc_ftppassword,
        dcodbcinput_Password,
        adobewebintegrations_clientsecret,
        sharebaseprofile_authtoken,
        webintegrations_privatekey,
        /// <summary>
        /// New contexts should be appended here so the existing implicit values stay unchanged.
        /// </summary>
        approvalrole_connectionstring
    }
}
