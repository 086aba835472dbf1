/*
 * Defines session-bound wrappers over signing-related data rows, plus typed list containers for
 * them. Nearly every property reads and writes one column of the wrapped dataObject with no
 * conversion, sometimes under a different name, so setting a property only changes the row held in
 * memory. The login password is the exception: its getter decrypts the stored value using the
 * algorithm ID and initialization data held in the same row, and it has no setter. The list
 * classes add nothing beyond empty constructors.
 */
using System;

using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.CIC
{
    /// <summary>
    /// Package history row holding the status, uploading user, dates and name of one package, keyed
    /// by cicpkghistnum; CICItemXPackage finds it through cicpackageid.
    /// </summary>
    public class CICPackageHist : CoreDataObjectContainerSessionBased<cicpackagehist>
    {
        public long cicpkghistnum { get { return dataObject.cicpkghistnum; } set { dataObject.cicpkghistnum = value; } }
        /// <summary>
        /// Raw long with no range check; any value is stored as given.
        /// </summary>
        public long cicpackagestatus { get { return dataObject.cicpackagestatus; } set { dataObject.cicpackagestatus = value; } }
        public long itemnum { get { return dataObject.itemnum; } set { dataObject.itemnum = value; } }
        public long usernum { get { return dataObject.usernum; } set { dataObject.usernum = value; } }
        public string cicpackageid { get { return dataObject.cicpackageid; } set { dataObject.cicpackageid = value; } }
        public DateTime uploaddate { get { return dataObject.uploaddate; } set { dataObject.uploaddate = value; } }
        public DateTime downloaddate { get { return dataObject.downloaddate; } set { dataObject.downloaddate = value; } }
        public DateTime expdate { get { return dataObject.expdate; } set { dataObject.expdate = value; } }
        public string cicpackagename { get { return dataObject.cicpackagename; } set { dataObject.cicpackagename = value; } }
        public long versionid { get { return dataObject.versionid; } set { dataObject.versionid = value; } }
    }

    /// <summary>
    /// Per document type settings: ItemTypeNum maps to column itemtypenum, and the other properties
    /// map to columns of the same name.
    /// </summary>
    public class CICDocTypeConfig : CoreDataObjectContainerSessionBased<cicdoctypeconfig>
    {
        public long ItemTypeNum { get { return dataObject.itemtypenum; } set { dataObject.itemtypenum = value; } }
        public long cicaction { get { return dataObject.cicaction; } set { dataObject.cicaction = value; } }
        public string cicdocname { get { return dataObject.cicdocname; } set { dataObject.cicdocname = value; } }
        public long flags { get { return dataObject.flags; } set { dataObject.flags = value; } }
    }

    /// <summary>
    /// Connection and credential settings; unlike the other wrappers, three properties here are
    /// read-only.
    /// </summary>
    public class CICConfigSettings : CoreDataObjectContainerSessionBased<cicconfigsettings>
    {
        public string cicurl { get { return dataObject.cicurl; } set { dataObject.cicurl = value; } }
        /// <summary>
        /// Exposes column initvectordata under another name; it is the same value passed as Entropy
        /// when the password is decrypted.
        /// </summary>
        public string passwordiv { get { return dataObject.initvectordata; } }
        /// <summary>
        /// Column cryptotype, which is also handed to the decryptor as AlgorithmID.
        /// </summary>
        public long algorithmid { get { return dataObject.cryptotype; } }
        public string cicloginemail { get { return dataObject.cicloginemail; } set { dataObject.cicloginemail = value; } }
        /// <summary>
        /// Decrypts on every read and caches nothing, so each access repeats the crypto call; the
        /// returned string is the decrypted value.
        /// </summary>
        public string cicloginpassword
        {
            get
            {
                // All three inputs come from this same row, so the encrypted value, algorithm ID
                // and initialization data must have been stored together to decrypt correctly.
                Meldanix.Core.Security.CryptoFactory.CryptoProperties cryptoProp = new Meldanix.Core.Security.CryptoFactory.CryptoProperties();
                cryptoProp.EncryptedValue = this.dataObject.cicloginpassword;
                cryptoProp.AlgorithmID = this.dataObject.cryptotype;
                cryptoProp.Entropy = this.dataObject.initvectordata;
                // The helper is created from the session's DataSourceName, cast to
                // CryptoDataAccessProvider, together with the OnBaseCIC19CiC2C crypto context.
                string protectedPassword = Meldanix.Core.Security.CryptoFactory.CryptoHelper.CreateCryptoHelper(
                    (Meldanix.Core.Data.CryptoDataAccessProvider)Session.DataSourceName,
                    Meldanix.CryptoContext.OnBaseCIC19CiC2C).Decrypt(cryptoProp);
                return protectedPassword;
            }
        }
        public string cicorgid { get { return dataObject.cicorgid; } set { dataObject.cicorgid = value; } }
        public string dsaccountid { get { return dataObject.dsaccountid; } set { dataObject.dsaccountid = value; } }
        public long versionid { get { return dataObject.versionid; } set { dataObject.versionid = value; } }
        public long flags { get { return dataObject.flags; } set { dataObject.flags = value; } }
        public long authmethod { get { return dataObject.authmethod; } set { dataObject.authmethod = value; } }
        public long itemtypenum { get { return dataObject.itemtypenum; } set { dataObject.itemtypenum = value; } }
        public long templatekeytypenum { get { return dataObject.templatekeytypenum; } set { dataObject.templatekeytypenum = value; } }
    }

    /// <summary>
    /// Typed list for CICConfigSettings rows; the other list classes below follow the same pattern.
    /// </summary>
    public class CICConfigSettingsList : DataObjectList<CICConfigSettings>
    {
        public CICConfigSettingsList()
        { 
        }
    }

    /// <summary>
    /// Import settings holding an item type, a key type and an institution, each a column of the
    /// same name.
    /// </summary>
    public class DSImporterSettings : CoreDataObjectContainerSessionBased<dsimportersettings>
    {
        public long itemtypenum { get { return dataObject.itemtypenum; } set { dataObject.itemtypenum = value; } }
        public long keytypenum { get { return dataObject.keytypenum; } set { dataObject.keytypenum = value; } }
        public long institution { get { return dataObject.institution; } set { dataObject.institution = value; } }
    }

    /// <summary>
    /// Row tying a template ID and role name to two key type numbers, namekeytypenum and
    /// emailkeytypenum.
    /// </summary>
    public class DSTemplateRole : CoreDataObjectContainerSessionBased<dstemplaterole>
    {
        public long dstemplaterolenum { get { return dataObject.dstemplaterolenum; } set { dataObject.dstemplaterolenum = value; } }
        public string dstemplateid { get { return dataObject.dstemplateid; } set { dataObject.dstemplateid = value; } }
        public string dsrolename { get { return dataObject.dsrolename; } set { dataObject.dsrolename = value; } }
        public long namekeytypenum { get { return dataObject.namekeytypenum; } set { dataObject.namekeytypenum = value; } }
        public long emailkeytypenum { get { return dataObject.emailkeytypenum; } set { dataObject.emailkeytypenum = value; } }
    }
    /// <summary>
    /// Row tying a template ID to a tab label, keyed by dsfieldmappingnum.
    /// </summary>
    public class DSFieldMapping : CoreDataObjectContainerSessionBased<dsfieldmapping>
    {
        public long dsfieldmappingnum { get { return dataObject.dsfieldmappingnum; } set { dataObject.dsfieldmappingnum = value; } }
        public string dstemplateid { get { return dataObject.dstemplateid; } set { dataObject.dstemplateid = value; } }
        public string dstablabel { get { return dataObject.dstablabel; } set { dataObject.dstablabel = value; } }
    }

    /// <summary>
    /// Placement of one signature field for a document type: page, position, size and signature
    /// method.
    /// </summary>
    public class CICSigConfig : CoreDataObjectContainerSessionBased<cicsigconfig>
    {
        public long ItemTypeNum { get { return dataObject.itemtypenum; } set { dataObject.itemtypenum = value; } }
        /// <summary>
        /// Coordinates and size are raw longs with no unit or range check here.
        /// </summary>
        public long xpos { get { return dataObject.xpos; } set { dataObject.xpos = value; } }
        public long ypos { get { return dataObject.ypos; } set { dataObject.ypos = value; } }
        public long cicsignaturenum { get { return dataObject.cicsignaturenum; } set { dataObject.cicsignaturenum = value; } }
        public long width { get { return dataObject.width; } set { dataObject.width = value; } }
        public long height { get { return dataObject.height; } set { dataObject.height = value; } }
        public long signaturemethod { get { return dataObject.signaturemethod; } set { dataObject.signaturemethod = value; } }
        public long itempagenum { get { return dataObject.itempagenum; } set { dataObject.itempagenum = value; } }
        public long cicnamekeytype { get { return dataObject.cicnamekeytype; } set { dataObject.cicnamekeytype = value; } }
        public long cicemailkeytype { get { return dataObject.cicemailkeytype; } set { dataObject.cicemailkeytype = value; } }
        public string cicfieldname { get { return dataObject.cicfieldname; } set { dataObject.cicfieldname = value; } }
        /// <summary>
        /// Named version here but reads and writes column versionid, as versionid does in the other
        /// wrappers.
        /// </summary>
        public long version { get { return dataObject.versionid; } set { dataObject.versionid = value; } }
    }

    public class DSTemplateRoleList : DataObjectList<DSTemplateRole>
    {
        public DSTemplateRoleList()
        {
        }
    }
    public class DSFieldMappingList : DataObjectList<DSFieldMapping>
    {
        public DSFieldMappingList()
        {
        }
    }
    public class CICSigConfigList : DataObjectList<CICSigConfig>
    {
        public CICSigConfigList()
        {
        }
    }
    public class CICPackageHistList : DataObjectList<CICPackageHist>
    {
        public CICPackageHistList()
        {
        }
    }
    public class CICItemXPackageList : DataObjectList<CICItemXPackage>
    {
        public CICItemXPackageList()
        {
        }
    }
}
