using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView
{
    /// <summary>
    /// This interface must remain on WorkView objects (e.g. WV.Internal) as it is used in the WorkView OPAPI.
    /// </summary>
    public interface IPostProcessedXmlObject
    {
        /// <summary>Provides attribute IDs to their value</summary>
        ReadOnlyDictionary<long, object> AttributeIDToValue { get; }

        /// <summary>Gets a list of this object's attribute values. Normally, null values are ommited entirely (so as not to bloat
        /// the object with a lot of empty memos, text fields, strings, and other such attributes. However passing in True 
        /// to includeNullValues will include them, which is necessary for workflow coding.
        /// </summary>
        IAttributeValueList GetAttributeValues(ISession session, bool includeNullValues);

        /// <summary>Returns this object as a SQL rows</summary>
        /// <param name="session">Session</param>
        /// <param name="cls">Class</param>
        /// <param name="forceIdResolution">Use the base ID field instead of R-number field</param>
        /// <remarks>Fields that are of type list, memo, text, hist memo, document, object document, and desktop
        /// use a different (NON-UNicode) data encoding and therefore are not present in this list. Also, this will not
        /// add any extra fields or do per-class modifcations (such as replacing null dates with <see cref="BusinessConstants.InterpretNullDatesAs"/></remarks>
        Dictionary<string, object> GetColumns(ISession session, IClass cls, bool forceIdResolution);

        /// <summary>
        /// Determines if this object completely passes the constraints in the constraint list
        /// </summary>
        /// <param name="session"></param>
        /// <param name="cls"></param>
        /// <param name="constraints"></param>
        /// <remarks>This method is diffrent from FilterQuery.EvaluateNode (or its replacement in FilterExecutionContext) because of the <see cref="IItemListEntryBase.IsEmptyOption"/> flag. 
        /// This was taken from the object resolution service and can be inthe future replaced with a EvaluateNode style solution.
        /// </remarks>
        bool PassesConstraints(ISession session, IClass cls, ICoreObjectList<IFilterConstraint> constraints);

        /// <summary>
        /// Set a value into the AttributeIDValPairs, only if there is not a value already
        /// </summary>
        /// <param name="attributesToSet">A collection of attribute Ids and their default values</param>
        /// <param name="overrideIfAlreadySet">If there is already a value for this attribute, update it with the new value</param>
        bool SetTemporaryAttributeValue(IReadOnlyDictionary<long, object> attributesToSet, bool overrideIfAlreadySet);

        /// <summary>
        /// Set a value into the AttributeIDValPairs, only if there is not a value already.
        /// </summary>
        bool SetTemporaryAttributeValue(long attributeID, object value, bool overrideIfAlreadySet);

        /// <summary>
        /// Sets the value into the temporary values from the temporary values of another IPostProcessedXmlObject.
        /// </summary>
        /// <remarks>Typically used for loading values like clobs, which epxress a zero-length value as a blob ID of 0.</remarks>
        bool SetTemporaryAttributeValue(IPostProcessedXmlObject objectToMerge, bool overrideIfAlreadySet);

    }

}
