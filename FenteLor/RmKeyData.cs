/*
 * Registers the default rows of the rmkey table on an OnBaseDataBuilder: a literal set of key
 * names, each paired with keyvalue 1000, followed by rows from
 * migrateto2021084532.AddrmdisplayobjpropsKey and migrateto2022084612.AddtemplateresnumKey. All
 * three batches go through OnBaseDataBuilder.SetDefaultData, so every object has its empty Char
 * and VarChar columns padded to a single space before it is handed to the wrapped DataBuilder's
 * table. The class keeps no state of its own; the builder passed in carries all results.
 */
using FenteLor.Migrations;

namespace FenteLor
{
	/// <summary>
	/// Class for interacting with the OnBase data within this
	/// assembly.
	/// </summary>
	internal class RmKeyData
	{
        /// <summary>
        /// Works only by side effect on the given builder and returns nothing, so its rows are seen
        /// only by code that reads that builder's tables afterwards. The builder argument is
        /// dereferenced directly, so a null builder throws a NullReferenceException at the first
        /// SetDefaultData call. Nothing here checks key names for repeats or against the migration
        /// rows; any such rule lies with the table's SetData. A key name left null or empty would,
        /// if its column is Char or VarChar, be stored as a single space rather than null, because
        /// of the padding step inside SetDefaultData.
        /// </summary>
        internal static void GetRmKeyData(OnBaseDataBuilder dataBuilder)
        {
			// The three SetDefaultData calls run in order on the same builder, since each returns
			// the instance it was called on: first the literal array, with T inferred as rmkey,
			// then the two migration helpers, whose T is inferred from what they return and must
			// meet the DataObject, new() constraint. Each call pads and sends its own batch to
			// Table<T>().SetData separately, so the migration rows are never merged into the array
			// before padding. To add a key, append another initializer with its keyname; every
			// entry in the array uses keyvalue 1000, and the value returned at the end of the
			// chain is discarded.
			dataBuilder
				.SetDefaultData(
					new rmkey[] {
						new rmkey() { keyname = "RESOURCE_FILENAME", keyvalue = 1000 },
						new rmkey() { keyname = "rmaction", keyvalue = 1000 },
						new rmkey() { keyname = "rmappclasspositions", keyvalue = 1000 },
						new rmkey() { keyname = "rmapplication", keyvalue = 1000 },
						new rmkey() { keyname = "rmapplicationclasses", keyvalue = 1000 },
						new rmkey() { keyname = "rmapplicationfilterbars", keyvalue = 1000 },
						new rmkey() { keyname = "rmattribute", keyvalue = 1000 },
						new rmkey() { keyname = "rmattributekeytype", keyvalue = 1000 },
						new rmkey() { keyname = "rmattributekeytypemap", keyvalue = 1000 },
						new rmkey() { keyname = "rmattributemapping", keyvalue = 1000 },
						new rmkey() { keyname = "rmcalendarview", keyvalue = 1000 },
						new rmkey() { keyname = "rmcalendarxfilter", keyvalue = 1000 },
						new rmkey() { keyname = "rmclass", keyvalue = 1000 },
						new rmkey() { keyname = "rmclassattributes", keyvalue = 1000 },
						new rmkey() { keyname = "rmclassdoctype", keyvalue = 1000 },
						new rmkey() { keyname = "rmclasssecurityattribute", keyvalue = 1000 },
						new rmkey() { keyname = "rmclassuserposition", keyvalue = 1000 },
						new rmkey() { keyname = "rmclassxfolder", keyvalue = 1000 },
						new rmkey() { keyname = "rmclientscript", keyvalue = 1000 },
						new rmkey() { keyname = "rmdataset", keyvalue = 1000 },
						new rmkey() { keyname = "rmdatasetvalue", keyvalue = 1000 },
						new rmkey() { keyname = "rmdocfolder", keyvalue = 1000 },
						new rmkey() { keyname = "rmdocfolderdoctype", keyvalue = 1000 },
						new rmkey() { keyname = "rmdoctypeassociation", keyvalue = 1000 },
						new rmkey() { keyname = "rmeventlog", keyvalue = 1000 },
						new rmkey() { keyname = "rmeventtype", keyvalue = 1000 },
						new rmkey() { keyname = "rmexternaldatasetinfo", keyvalue = 1000 },
						new rmkey() { keyname = "rmfilter", keyvalue = 1000 },
						new rmkey() { keyname = "rmfilterbar", keyvalue = 1000 },
						new rmkey() { keyname = "rmfilterbaraction", keyvalue = 1000 },
						new rmkey() { keyname = "rmfilterbaritem", keyvalue = 1000 },
						new rmkey() { keyname = "rmfilterbaritemaction", keyvalue = 1000 },
						new rmkey() { keyname = "rmfilterbarsubfilters", keyvalue = 1000 },
						new rmkey() { keyname = "rmfilterbaritemusersettings", keyvalue = 1000 },
						new rmkey() { keyname = "rmfilterconstraint", keyvalue = 1000 },
						new rmkey() { keyname = "rmfilterentryattribute", keyvalue = 1000 },
						new rmkey() { keyname = "rmfiltersort", keyvalue = 1000 },
						new rmkey() { keyname = "rmfilteruseroverrides", keyvalue = 1000 },
						new rmkey() { keyname = "rmfilterviewattribute", keyvalue = 1000 },
						new rmkey() { keyname = "rmfoldertypeassociation", keyvalue = 1000 },
						new rmkey() { keyname = "rmformatlesstext", keyvalue = 1000 },
						new rmkey() { keyname = "rmformattedtext", keyvalue = 1000 },
						new rmkey() { keyname = "rmfulltextattribute", keyvalue = 1000 },
						new rmkey() { keyname = "rmglobalstyles", keyvalue = 1000 },
						new rmkey() { keyname = "rmhistmemo", keyvalue = 1000 },
						new rmkey() { keyname = "rminstancemapping", keyvalue = 1000 },
						new rmkey() { keyname = "rmitemeventxwftask", keyvalue = 1000 },
						new rmkey() { keyname = "rmitemlistentry", keyvalue = 1000 },
						new rmkey() { keyname = "rmmemo", keyvalue = 1000 },
						new rmkey() { keyname = "rmnotification", keyvalue = 1000 },
						new rmkey() { keyname = "rmnotificationbaritem", keyvalue = 1000 },
						new rmkey() { keyname = "rmobject", keyvalue = 1000 },
						new rmkey() { keyname = "rmobjectdocuments", keyvalue = 1000 },
						new rmkey() { keyname = "rmobjectfolder", keyvalue = 1000 },
						new rmkey() { keyname = "rmobjecthistory", keyvalue = 1000 },
						new rmkey() { keyname = "rmobjectsync", keyvalue = 1000 },
						new rmkey() { keyname = "rmobjheadfoot", keyvalue = 1000 },
						new rmkey() { keyname = "rmobjheadfootcell", keyvalue = 1000 },
						new rmkey() { keyname = "rmobsoleteitem", keyvalue = 1000 },
						new rmkey() { keyname = "rmotpsection", keyvalue = 1000 },
						new rmkey() { keyname = "rmotpsectionconstraint", keyvalue = 1000 },
						new rmkey() { keyname = "rmotpsectionuseroverrides", keyvalue = 1000 },
						new rmkey() { keyname = "rmotpsubsection", keyvalue = 1000 },
						new rmkey() { keyname = "rmresource", keyvalue = 1000 },
						new rmkey() { keyname = "rmscreen", keyvalue = 1000 },
						new rmkey() { keyname = "rmscreenaction", keyvalue = 1000 },
						new rmkey() { keyname = "rmsequences", keyvalue = 1000 },
						new rmkey() { keyname = "rmstyle", keyvalue = 1000 },
						new rmkey() { keyname = "rmsubfilter", keyvalue = 1000 },
						new rmkey() { keyname = "rmsubfilterconstraint", keyvalue = 1000 },
						new rmkey() { keyname = "rmsystemproperties", keyvalue = 1000 },
						new rmkey() { keyname = "rmtext", keyvalue = 1000 },
						new rmkey() { keyname = "rmtimeraction", keyvalue = 1000 },
						new rmkey() { keyname = "rmtransfertemplate", keyvalue = 1000 },
						new rmkey() { keyname = "rmunityscript", keyvalue = 1000 },
						new rmkey() { keyname = "rmusergexclusion", keyvalue = 1000 },
						new rmkey() { keyname = "rmusergobject", keyvalue = 1000 },
						new rmkey() { keyname = "rmusernotification", keyvalue = 1000 },
						new rmkey() { keyname = "rmusersecurityattribute", keyvalue = 1000 },
						new rmkey() { keyname = "rmuseruidefaultfilters", keyvalue = 1000 },
						new rmkey() { keyname = "rmuseruisettings", keyvalue = 1000 },
						new rmkey() { keyname = "rmview", keyvalue = 1000 },
						new rmkey() { keyname = "rmviewfields", keyvalue = 1000 },
						new rmkey() { keyname = "rmviewitem", keyvalue = 1000 },
						new rmkey() { keyname = "rmviewitemattribute", keyvalue = 1000 },
						new rmkey() { keyname = "rmviewitembutton", keyvalue = 1000 },
						new rmkey() { keyname = "rmviewitemdocument", keyvalue = 1000 },
						new rmkey() { keyname = "rmviewitemedfltcol", keyvalue = 1000 },
						new rmkey() { keyname = "rmviewitemfilter", keyvalue = 1000 },
						new rmkey() { keyname = "rmviewitemfilteraction", keyvalue = 1000 },
						new rmkey() { keyname = "rmviewitemfolder", keyvalue = 1000 },
						new rmkey() { keyname = "rmclassaggregate", keyvalue = 1000 },
						new rmkey() { keyname = "rmclassaggbucket", keyvalue = 1000 },
						new rmkey() { keyname = "rmviewitemsection", keyvalue = 1000 },
						new rmkey() { keyname = "rmviewitemrellist", keyvalue = 1000 },
						new rmkey() { keyname = "rmviewitemframe", keyvalue = 1000 },
						new rmkey() { keyname = "rmviewitemimage", keyvalue = 1000 },
						new rmkey() { keyname = "cvswvnamedlayout", keyvalue = 1000 },
						new rmkey() { keyname = "rmtheme", keyvalue = 1000 },
						new rmkey() { keyname = "rmbatch", keyvalue = 1000 },
						new rmkey() { keyname = "rmviewitemlabel", keyvalue = 1000 },
						new rmkey() { keyname = "rmmask", keyvalue = 1000 },
						new rmkey() { keyname = "rmmaskdef", keyvalue = 1000 },
						new rmkey() { keyname = "rmclasstrigger", keyvalue = 1000 },
						new rmkey() { keyname = "rmclasstrigbucket", keyvalue = 1000 },
						new rmkey() { keyname = "rmwsdlinfo", keyvalue = 1000 },
						new rmkey() { keyname = "rmlobinfo", keyvalue = 1000 },
						new rmkey() { keyname = "rmpartial", keyvalue = 1000 },
						new rmkey() { keyname = "rmpartialattribute", keyvalue = 1000 },
						new rmkey() { keyname = "rmusergattribute", keyvalue = 1000 },
						new rmkey() { keyname = "rmmobileapp", keyvalue = 1000 },
						new rmkey() { keyname = "rmmobileapppage", keyvalue = 1000 },
						new rmkey() { keyname = "rmmobileappprop", keyvalue = 1000 },
						new rmkey() { keyname = "rmmobilecomponent", keyvalue = 1000 },
						new rmkey() { keyname = "rmmobilecomponentprop", keyvalue = 1000 },
						new rmkey() { keyname = "rmoperation", keyvalue = 1000 },
						new rmkey() { keyname = "rmdescription", keyvalue = 1000 },
						new rmkey() { keyname = "rmresourcexresource", keyvalue = 1000 },
						new rmkey() { keyname = "rmmobilefab", keyvalue = 1000 },
						new rmkey() { keyname = "rmmobilefabprop", keyvalue = 1000 },
						new rmkey() { keyname = "geolocwvobj", keyvalue = 1000 },
						new rmkey() { keyname = "rmapppageposition", keyvalue = 1000 },
						new rmkey() { keyname = "rmconstraintset", keyvalue = 1000 },
						new rmkey() { keyname = "rmconstraint", keyvalue = 1000 },
						new rmkey() { keyname = "rmmoduleassociation", keyvalue = 1000 },
						new rmkey() { keyname = "rmcomponent", keyvalue = 1000 },
						new rmkey() { keyname = "rmcomponentprop", keyvalue = 1000 },
						new rmkey() { keyname = "rmcomponentstyles", keyvalue = 1000 },
						new rmkey() { keyname = "rmcomponentscript", keyvalue = 1000 },
						new rmkey() { keyname = "rmencryptedalpha", keyvalue = 1000 },
					}
				)
				.SetDefaultData(migrateto2021084532.AddrmdisplayobjpropsKey())
				.SetDefaultData(migrateto2022084612.AddtemplateresnumKey());
        }
    }
}
