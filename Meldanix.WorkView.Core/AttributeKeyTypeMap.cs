using System;
using Guard = Meldanix.Common.Guard;
using System.Collections.Generic;
using System.Threading;

using Meldanix.Common.Core;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core;

/// <summary>
/// Represents an object that consists of multiple components that make up a Key Type map.
/// </summary>
public class AttributeKeyTypeMap : BasicDataObjectContainer<rmattributekeytypemap>, IAttributeKeyTypeMap {
	/// <summary>
	/// Loaded on first read of KeyTypes and then reused for the life of this map. PublicationOnly
	/// lets racing threads each run the query, and the first result to finish is the one kept.
	/// </summary>
	private Lazy<ICoreObjectList<IAttributeKeyType>> _keyTypes;

	/// <summary>
	/// Creates an AttributeKeyTypeMap object.
	/// </summary>
	/// <param name="dataSourceName">The datasource name.</param>
	/// <param name="dataObject">An active database row that is specific to a given object.</param>
	/// <param name="dataObjectHelper">A factory and link to many core methods needed by various data objects.</param>
	public AttributeKeyTypeMap(string dataSourceName, rmattributekeytypemap dataObject, IDataObjectHelper dataObjectHelper)
		: base(dataObject) {

		Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
		Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));

		DataSourceName = dataSourceName;
		// The factory reads ID, and DataSourceName is set just above, so it must run after the
		// base constructor has stored the data row. That holds because the lambda only runs on
		// first access.
		_keyTypes = new Lazy<ICoreObjectList<IAttributeKeyType>>(() => {
			return AttributeKeyTypeProvider.GetAttributeKeyTypesForKeyTypeMap(
				DataSourceName, ID);
		}, LazyThreadSafetyMode.PublicationOnly);

		DataObjectHelper = dataObjectHelper;
	}

	private IDataObjectHelper DataObjectHelper { get; }
	private IAttributeKeyTypeProvider AttributeKeyTypeProvider =>
		DataObjectHelper.ProviderAccess.AttributeKeyTypeProvider;
	private Meldanix.Providers.IDocumentProvider DocumentProvider =>
		DataObjectHelper.CoreProviderAccess.DocumentProvider;
	private Meldanix.Providers.IKeywordTypeProvider KeywordTypeProvider =>
		DataObjectHelper.CoreProviderAccess.KeywordTypeProvider;

	/// <summary>
	/// Gets the name of a datasource that is associated with the data.
	/// </summary>
	public string DataSourceName { get; private set; }

	/// <summary>
	/// Gets the unique identifier.
	/// </summary>
	public long ID {
		get { return DataObject.keymapid; }
	}

	/// <summary>
	/// Gets the key type map name.
	/// </summary>
	public string Name {
		get { return DataObject.rmname; }
	}


	/// <summary>
	/// Gets the class identifier that belongs to this key attribute map.
	/// </summary>
	public long ClassID {
		get { return DataObject.classid; }
	}

	/// <summary>
	/// Gets the flags.
	/// </summary>
	public long Flags {
		get { return DataObject.flags; }
	}

	/// <summary>
	/// Gets a collection of IAttributeKeyType objects related to this key attribute map.
	/// </summary>
	public ICoreObjectList<IAttributeKeyType> KeyTypes {
		get {
			return _keyTypes.Value;
		}
	}

	/// <summary>
	/// Resolves an IObject as if it were to be filed directly under an EParameter.
	/// </summary>
	/// <param name="session">The ISession.</param>
	/// <param name="wvObject">IObject to resolve</param>
	public virtual ICoreObjectList<IKeyTypeMapValue> ResolveObjectData(
		ISession session, IObject wvObject) {

		CoreObjectList<IKeyTypeMapValue> results = new CoreObjectList<IKeyTypeMapValue>();
		IWorkViewUtility workViewUtility = DataObjectHelper.WorkViewUtility;
		// This list is fetched fresh for the session's data source, unlike the cached KeyTypes, so
		// ResolveObjectData does not share the lazily loaded list.
		ICoreObjectList<IAttributeKeyType> attributeKeyTypes =
			AttributeKeyTypeProvider.GetAttributeKeyTypesForKeyTypeMap(session.DataSourceName, ID);
		IAttributeProvider attributeProvider = DataObjectHelper.ProviderAccess.AttributeProvider;
		IObjectProvider objectProvider = DataObjectHelper.ProviderAccess.ObjectProvider;

		foreach (IAttributeKeyType akt in attributeKeyTypes) {
			string val = string.Empty;
			string dataAddress = akt.DataAddress;
			// An empty DataAddress means the value comes from UseValue. A non-empty one is an
			// attribute id path such as "12.34", where each segment before a dot points at a
			// related record.
			if (dataAddress.Length == 0) {
				// This is the "Simple" value type
				// (as opposed to the data address value type - which always has a DataAddress)
				if (wvObject != null) {
					// When there is no object, the UseValue is resolved against the session alone.
					val = workViewUtility.ResolveStringValue(wvObject, akt.UseValue, true);

				}
				else {
					val = workViewUtility.ResolveStringValue(session, akt.UseValue, false);
				}
			}
			else {
				// assume that val = attribute id, separate multi-level attribute id by '.'
				long attrId = 0;
				int dotPos = dataAddress.IndexOf('.');
				if (dotPos > 0) {
					// For a path "12.34", only "12" is read here. That first attribute on wvObject
					// must hold the id of the related record. A segment that is not numeric makes
					// Convert.ToInt64 throw.
					attrId = Convert.ToInt64(dataAddress.Substring(0, dotPos));
				}
				else {
					attrId = Convert.ToInt64(dataAddress);
				}
				// wvObject is dereferenced without a null check on this branch, so a data address
				// needs an object.
				string attrValue = wvObject.GetAttributeValueBy(attrId);

				IAttribute attributeData = attributeProvider.FromID(session.DataSourceName, attrId);
				// Ids above 100 are treated as custom attributes. Only these must exist, and only
				// these get boolean and mask adjustment at the first level.
				if (attrId > 100) // custom attribute
				{
					if (attributeData == null) {
						throw new Exception("Attribute with ID: " + attrId.ToString() + " not found.");
					}
					attrValue = adjustAttrValueForBooleansAndMasks(session, wvObject, attributeData, attrValue);
				}

				if (dotPos < 0) {
					val = attrValue;
				}
				else {
					attributeData = attributeProvider.FromID(session.DataSourceName, attrId);

					long lookupID = 0;
					// An empty link value leaves lookupID at 0, so the loop is skipped and val
					// stays empty.
					if (!string.IsNullOrEmpty(attrValue)) {
						lookupID = Convert.ToInt64(attrValue);
					}
					// Each pass follows one link. For "12.34.56", record 12 leads to a related
					// record, its attribute 34 leads to another, and attribute 56 of that one is
					// the value. If a link is 0 partway along, the walk stops and val stays empty.
					while (lookupID != 0 && dotPos > 0) {
						IObject lookupObject = objectProvider.GetObject(
							session, attributeData.RelatedClass, lookupID, GetObjectFlags.GetObjectDetailsOnly);
						// This drops the segment just used, so "12.34.56" becomes "34.56".
						dataAddress = dataAddress.Remove(0, dotPos + 1);
						dotPos = dataAddress.IndexOf('.');
						if (dotPos > 0) {
							attrId = Convert.ToInt64(dataAddress.Substring(0, dotPos));
						}
						else {
							attrId = Convert.ToInt64(dataAddress);
						}
						// This reads the next segment's attribute from the related record and not
						// from wvObject.
						string tempVal = Convert.ToString(lookupObject.GetAttributeValueBy(attrId));
						attributeData = attributeProvider.FromID(session.DataSourceName, attrId);

						if (dotPos < 0) {
							//adjust for mask or if boolean then need to convert from number to 1 instead of?
							val = adjustAttrValueForBooleansAndMasks(session, lookupObject, attributeData, tempVal);
							break; // end loop
						}
						else {
							lookupID = string.IsNullOrEmpty(tempVal) ? 0 : Convert.ToInt64(tempVal);
						}
					}
				}
			}

			// The operator enum is cast through int, so the two enums must keep the same numeric
			// values.
			results.Add(new KeyTypeMapValue(akt.KeyTypeNum, (wvOperator)(int)akt.Operator, val));
		}

		return results;
	}

	/// <summary>
	/// Adjusts the attribute value for booleans and masks.
	/// </summary>
	/// <param name="session">The current ISession</param>
	/// <param name="wvObject">The IObject.</param>
	/// <param name="attributeData">The attribute data.</param>
	/// <param name="attrValueIn">The attribute value in.</param>
	/// <returns>System.String.</returns>
	private string adjustAttrValueForBooleansAndMasks(
		ISession session, IObject wvObject, IAttribute attributeData, string attrValueIn) {

		string attrOut = attrValueIn;
		// Boolean attributes become "1" or "0" from the typed raw value. If the object has no
		// value for the attribute, the incoming string is kept.
		if (attributeData.Type == AttributeType.Boolean) {
			IAttributeValue lookupValue = wvObject.GetAttributeValue(attributeData.ID);
			if (lookupValue != null) {
				// This cast assumes RawValue is a boxed bool for boolean attributes, and throws
				// otherwise.
				if ((bool)(lookupValue.RawValue)) {
					attrOut = "1";
				}
				else {
					attrOut = "0";
				}
			}
		}
		// The mask is applied after the boolean conversion, so a masked boolean sees "1" or "0". A
		// mask id of 0 or less means there is no mask.
		if (attributeData.AttributeMaskId > 0) {
			attrOut = DataObjectHelper.ProviderAccess.AttributeMaskProvider
				.FromID(session.DataSourceName, attributeData.AttributeMaskId)
				.ApplyAttributeMaskToValue(session, attrOut);
		}
		return attrOut;
	}

	/// <summary>
	/// Resolves document keywords.
	/// </summary>
	/// <param name="session">The session.</param>
	/// <param name="documentId">The document id.</param>
	/// <param name="assignMultipleKeywordsToUniqueAttributes">if set to <c>true</c> [assign multiple keywords to unique attributes].</param>
	/// <param name="keyRecord">The key record.</param>
	/// <returns>ICoreObjectList&lt;IKeyTypeKeywordValue&gt;.</returns>
	public ICoreObjectList<IKeyTypeKeywordValue> ResolveDocumentKeywords(
		ISession session, long documentId, bool assignMultipleKeywordsToUniqueAttributes = false, IKeywordRecord keyRecord = null) {

		IDocument doc = DocumentProvider.GetDocument(session, documentId);
		return ResolveDocumentKeywords(session, doc, assignMultipleKeywordsToUniqueAttributes, keyRecord);
	}

	/// <summary>
	/// Resolves document keywords.
	/// </summary>
	/// <param name="session">The session.</param>
	/// <param name="document">The document object.</param>
	/// <param name="assignMultipleKeywordsToUniqueAttributes">if set to <c>true</c> [assign multiple keywords to unique attributes].</param>
	/// <param name="keyRecord">The key record.</param>
	/// <returns>ICoreObjectList&lt;IKeyTypeKeywordValue&gt;.</returns>
	public ICoreObjectList<IKeyTypeKeywordValue> ResolveDocumentKeywords(
		ISession session, IDocument document, bool assignMultipleKeywordsToUniqueAttributes = false, IKeywordRecord keyRecord = null) {

		IWorkViewUtility workViewUtility = DataObjectHelper.WorkViewUtility;
		var resolvedPrimaryKeywordTypes = new List<IAttributeKeyType>();
		CoreObjectList<IKeyTypeKeywordValue> results = new CoreObjectList<IKeyTypeKeywordValue>();

		ICoreObjectList<IAttributeKeyType> attributeKeyTypes = KeyTypes;

		//resolve the existing ParentKeyRecord first
		if (keyRecord != null) {
			// Keywords from the supplied record take priority. Any key type they match is recorded
			// so the document pass below skips it.
			foreach (Meldanix.Common.Core.Keywords.Keyword kwVal in keyRecord.Keywords) {
				foreach (IAttributeKeyType attributeKeyType in attributeKeyTypes) {
					// Every record keyword that matches adds a result, so duplicate keywords of
					// one type give several results.
					if (attributeKeyType.KeyTypeNum == kwVal.KeywordType.ID) { // its a match
						resolvedPrimaryKeywordTypes.Add(attributeKeyType);
						string val = WorkViewUtility.NormalizeKeywordValue(kwVal);
						results.Add(new KeyTypeKeywordValue(
							attributeKeyType.DataAddress, (wvOperator)(int)attributeKeyType.Operator, val, attributeKeyType.KeyTypeNum));
					}
				}
			}
		}
		Dictionary<long, List<string>> assignMultipleKeywordsToUniqueAttributesDict = null;
		// The dictionary exists only in this mode. Extra values of a keyword type queue up here
		// and are handed out one per later key type with the same KeyTypeNum.
		if (assignMultipleKeywordsToUniqueAttributes) {
			assignMultipleKeywordsToUniqueAttributesDict = new Dictionary<long, List<string>>();
		}
		foreach (IAttributeKeyType attributeKeyType in attributeKeyTypes) {
			if (!resolvedPrimaryKeywordTypes.Contains(attributeKeyType)) {//if it was already resolved above skip it
				string val = string.Empty;
				long keyTypeNum = attributeKeyType.KeyTypeNum;
				if (keyTypeNum > 0) {
					//get keyword values on document that match kw type
					//possible to have more than one value
					bool valueResolved = false;
					if (assignMultipleKeywordsToUniqueAttributes) {
						// This is a later key type with an already seen KeyTypeNum. It takes the
						// next queued extra value, or an empty string once the queue is used up.
						if (assignMultipleKeywordsToUniqueAttributesDict.TryGetValue(keyTypeNum, out List<string> kwDataList)) {
							if (kwDataList.Count == 0) {
								val = "";
							}
							else {
								val = kwDataList[0];
								kwDataList.RemoveAt(0);
							}
							valueResolved = true;
						}
					}
					if (!valueResolved) {
						//get keyword values on document that match kw type
						//possible to have more than one value
						List<string> secondryKeywordValueList = null;
						if (assignMultipleKeywordsToUniqueAttributes) {
							secondryKeywordValueList = new List<string>();
							// Add runs only the first time a KeyTypeNum appears, since later hits
							// take the TryGetValue path above.
							assignMultipleKeywordsToUniqueAttributesDict.Add(keyTypeNum, secondryKeywordValueList);
						}
						int i = 0;//ignore first value of multiples;no key types that expect multiple values
						foreach (Meldanix.Keywords.IKeyword docKeyWord in document.GetKeywordsOfType(KeywordTypeProvider.GetKeywordType(session.DataSourceName, keyTypeNum))) {
							string tmp = WorkViewUtility.NormalizeKeywordValue(docKeyWord);
							// The first value always goes to this key type. Extra values are
							// either queued for later key types or, outside that mode, joined with
							// tabs: "A", "B", "C" gives "A\tB\tC".
							if (i++ == 0) {
								val += tmp;
							}
							else { //multivalue 
								if (assignMultipleKeywordsToUniqueAttributes) {
									secondryKeywordValueList.Add(tmp);
								}
								else {
									val += '\t' + tmp;
								}
							}
						}
					}
				}
				else {
					// 0 means a simple UseValue. A negative number selects a built-in document
					// property resolved from the document.
					if (keyTypeNum == 0) {//simple value
						val = workViewUtility.ResolveStringValue(session, attributeKeyType.UseValue, false);
					}
					else {//possbile docid, user/group/role, docclass, docname, document
						val = WorkViewUtility.ResolveStringValueFromDefaultKeywordType(session, document, keyTypeNum);
					}
				}

				results.Add(new KeyTypeKeywordValue(attributeKeyType.DataAddress,
					(wvOperator)(int)attributeKeyType.Operator, val, attributeKeyType.KeyTypeNum));
			}
		}
		return results;
	}

	/// <summary>
	/// Creates the doc keyword data.
	/// </summary>
	/// <param name="session">The ISession.</param>
	/// <param name="wvObject">The IObject.</param>
	/// <returns>ICoreObjectList&lt;EFormData&gt;.</returns>
	public ICoreObjectList<EFormData> CreateDocKeywordData(ISession session, IObject wvObject) {
		ICoreObjectList<Meldanix.Keywords.IKeywordType> kwTypes = KeywordTypeProvider.GetKeywordTypes(session.DataSourceName);
		CoreObjectList<EFormData> dataList = new CoreObjectList<EFormData>();
		foreach (IKeyTypeMapValue akv in ResolveObjectData(session, wvObject)) {
			// Only equality mappings with a non-empty value become form data. Other operators and
			// empty values are dropped.
			if ((akv.Value.Length > 0) && (akv.Operator == wvOperator.OPERATOR_EQ)) {//must have a value
				Meldanix.Keywords.IKeywordType kwType = kwTypes.Find(akv.KeytypeNum);//get kw's display name
				if (kwType == null) {
					throw new System.Exception(string.Format("KeywordType (ID:{0}) could not be found.", akv.KeytypeNum));
				}
				dataList.Add(new EFormData(akv.KeytypeNum, kwType.Name, akv.Value));
			}
		}
		return dataList;
	}
}
