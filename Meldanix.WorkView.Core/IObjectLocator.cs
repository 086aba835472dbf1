using System;

namespace Meldanix.WorkView.Core;

/// <summary>
/// Responsible for locating an object based upon the lookup mapping in context.
/// </summary>
public interface IObjectLocator
{
    /// <summary>
    /// Attempts to retrieve an object that fits the lookup mapping criteria.<br/>
    /// Criteria for location depends on the mapping set up.<br/>
    /// Locating an object is a two step process.<br/>
    /// 1. The first is to check the ImportResult to see if the object has already been created.<br/>
    /// 2. If the object does not exist, or the caller wishes, a search of the datasource can be done (if specified) to see if the object
    /// meets the criteria for matching.  If a match is not found, then a new object can be created. <br/>
    /// If more than one object can be located, an exception is thrown.
    /// </summary>
    /// <param name="lookupMapping">Lookup mapping object that contains information about how to locate an object</param>
    /// <param name="context">Context containing an implementation of IImportResult</param>
    /// <param name="createNew">If the result contains an object that matches the search criteria, and the caller wants to reuse it, this value should be true.<br/>
    /// Othwerwise, a new object always gets created.
    /// </param>
    /// <returns>An IObject model used in support of SDK style calls</returns>
    ITransientObjectInstance GetObjectInstance(IAttributeLookupMapping lookupMapping, IImportContext context, bool createNew);

    /// <summary>
    /// Attempts to retrieve an object that fits the Instance mapping criteria.<br/>
    /// Criteria for location depends on the mapping set up.<br/>
    /// Locating an object is a two step process.<br/>
    /// 1. The first is to check the ImportResult to see if the object has already been created.<br/>
    /// 2. If the object does not exist, or the caller wishes, a search of the current XML document can be done (if specified) to see if the object
    /// meets the criteria for matching.  If a match is not found, only then should a new object to be created. <br/>
    /// If more than one object can be located, an exception is thrown.
    /// </summary>
    /// <param name="instanceMapping">Current instance mapping</param>
    /// <param name="context">Transfer context implementation of IQATransferContext</param>
    /// <param name="createNew">If the result contains an object that matches the search criteria, and the caller wants to reuse it, this value should be true.<br/>
    /// Otherwise, a new object always gets created.
    /// </param>
    /// <returns>An IObject model used in support of SDK style calls</returns>
    ITransientObjectInstance GetObjectInstance(IInstanceMapping instanceMapping, IImportContext context, bool createNew);

    /// <summary>
    /// Determines whether or not an object with matching unique mappings already exists.
    /// </summary>
    /// <param name="cls"></param>
    /// <param name="mappings"></param>
    /// <param name="context"></param>
    /// <param name="objectToUpdate"></param>
    /// <returns>
    /// bool - Whether or not the value already exists,
    /// string - The attribute name that is duplicate,
    /// object - The value that is duplicate
    /// </returns>
    Tuple<bool, string, object> HasExistingObjectWithUniqueValue(IClass cls, ICoreObjectList<IAttributeMapping> mappings, IImportContext context, ITransientObjectInstance objectToUpdate);
}
