/*
 * Evaluates a workflow rule on one attribute of the WorkView object tied to the work item,
 * addressed by a data address that may contain a dot. Execute can run a current-value check, a
 * previous-value check, or both, in that order. Each check either tests emptiness or compares
 * against a constant or property-bag value, and any failed check returns False at once. Previous
 * values come from resolvePreviousValue, which can follow a dotted address into a related object,
 * and equality tests go through compareValuesForEquality. When the previous check passes and a
 * property name is set, findAndSaveChangeDelta stores the difference between previous and current
 * values, and exceptions thrown inside Execute go to HandleExecutionException.
 */
namespace Meldanix.Core.Workflow.Tasks.WorkView.Rules.CheckAttributeValue
{
    using System;

    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.WorkView;
    using Meldanix.WorkView.Enumerations;
    using Meldanix.WorkView.Extensions;
    using Meldanix.WorkView.Providers;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Tasks;

    using Config = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckAttributeValue.Configuration;

    /// <summary>
    /// Implements the execution for the Work View CheckAttributeValue rule.
    /// </summary>
    internal class Execution : WorkViewExecutionServiceBase<Config, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Used only by resolvePreviousValue to load the related object named by a dotted address.
        /// </summary>
        private readonly IObjectProvider _objectProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution"/> class.
        /// </summary>
        /// <param name="taskExecutionUtils">The wrapped Workflow properties of this <see cref="Task"/>.</param>
        /// <param name="objectProvider">The object provider</param>
        /// <param name="attributeProvider">The attribute provider</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IObjectProvider objectProvider, IAttributeProvider attributeProvider) : base(taskExecutionUtils, objectProvider, attributeProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(objectProvider, "objectProvider");
            Guard.VerifyArgumentNotNull(attributeProvider, "attributeProvider");
            _taskExecutionUtils = taskExecutionUtils;
            _objectProvider = objectProvider;
        }

        /// <summary>
        /// Validation to confirm if a specified attribute value stored in a database table meets or does not meet a
        ///         criteria.
        /// </summary>
        /// <param name="sessionIn">Session object</param>
        /// <param name="itemIn">workflow work item object</param>
        /// <param name="queue">indicates the workflow queue for which the task is executing</param>
        /// <param name="configuration">Defines how the implementation of <see cref="Execution"/> should be configured.</param>
        /// <param name="args">Information about the execution state for the running task.</param>
        /// <returns>ExecutionResult object</returns>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem itemIn, IQueue queue, Config configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(itemIn, "itemIn");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            Session session = (Session)sessionIn;
            // Created before the try block so the catch handler can pass it to
            // HandleExecutionException.
            var diagnosticHelper = GetLoggingHelper(session, "CheckAttributeValue");

            // Fetched once up front; both the current and the previous check read property-sourced
            // comparison values from this bag.
            var properties = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                args.Session,
                configuration.PropertyBagType,
                itemIn,
                args);

            try
            {
                // This value is returned only when every enabled check passes; each failing check
                // returns ExecutionResult.False directly instead.
                ExecutionResult ruleResult = GetDefaultExecutionResultForRule(args);

                // jumpOut marks an IsEmpty or IsNotEmpty operator, which needs no comparison
                // value. Despite their names, prevDataValue ends up holding the attribute's
                // current value and oldDataValue its previous value, and these feed
                // findAndSaveChangeDelta as the after and before values.
                bool jumpOut = false;
                // Starting from an empty string keeps the later ToUpper call working when no
                // source value is loaded, for example for a source type that is neither Constant
                // nor Property.
                string dataValue = "";
                string prevDataValue = "";
                string oldDataValue = "";
                AttributeType dataType = AttributeType.Unknown;

                // This throw and the other configuration errors below happen inside the try, so
                // they end in HandleExecutionException rather than reaching the caller.
                if (StringUtils.IsNullOrEmpty(configuration.DataAddress))
                {
                    throw new Exception("No data address found for the target attribute");
                }
                string dottedValue = configuration.DataAddress;
                bool useCurrent = configuration.CompareCurrentValue;
                bool usePrev = configuration.ComparePreviousValue;
                var workviewObject = GetWorkviewObject(session, itemIn);

                if (useCurrent)
                {
                    // IsEmpty and IsNotEmpty skip loading a comparison value; every other operator
                    // needs a source type other than None.
                    wvOperator compareOp = configuration.ComparisonOperator;
                    switch (compareOp)
                    {
                        case wvOperator.IsEmpty:
                        case wvOperator.IsNotEmpty:
                            {
                                jumpOut = true;
                                break;
                            }
                        default:
                            {
                                if (configuration.SourceType == SourceType.None)
                                {
                                    throw new Exception("No source type has been set");
                                }

                                switch (configuration.SourceType)
                                {
                                    case SourceType.Constant:
                                        {
                                            if (StringUtils.IsNullOrEmpty(configuration.ConstantValue))
                                            {
                                                throw new Exception("No constant value has been specified");
                                            }

                                            dataValue = configuration.ConstantValue;
                                            break;
                                        }
                                    case SourceType.Property:
                                        {
                                            if (StringUtils.IsNullOrEmpty(configuration.PropertyValue))
                                            {
                                                throw new Exception("No property name has been specified");
                                            }

                                            object objectValue = null;
                                            if (properties.TryGetValue(configuration.PropertyValue, out objectValue) == false)
                                            {
                                                WorkViewExecutionServiceBase<Config, IWorkItem>.ThrowPropertyNotFoundError(configuration.PropertyValue);
                                            }
                                            // Property-bag values are compared as text, using
                                            // whatever ToString produces for the stored object.
                                            dataValue = objectValue.ToString();
                                            break;
                                        }
                                }
                                break;
                            }
                    }

                    // Pending values in NewAttributeValues take precedence, so an attribute
                    // changed earlier in the same run is checked against its unsaved value; the
                    // object's own value is the fallback.
                    IAttributeValue attributeValue = workviewObject.NewAttributeValues.FindByAttributeName(dottedValue);
                    if (attributeValue == null)
                    {
                        attributeValue = workviewObject.GetAttributeValue(dottedValue);
                    }

                    // For emptiness operators, a missing attribute value and a null DBValue both
                    // count as empty.
                    if (jumpOut)
                    {
                        /* Determine if query is empty.
                         */
                        switch (compareOp)
                        {
                            case wvOperator.IsEmpty:
                                {
                                    if (attributeValue != null &&
                                        attributeValue.DBValue != null)
                                    {
                                        return ExecutionResult.False;
                                    }
                                    break;
                                }
                            case wvOperator.IsNotEmpty:
                                {
                                    if (attributeValue == null ||
                                        attributeValue.DBValue == null)
                                    {
                                        return ExecutionResult.False;
                                    }
                                    break;
                                }
                        }

                        // No previous value applies to an emptiness test, so the before value for
                        // a later difference is empty.
                        oldDataValue = "";
                    }
                    else
                    {
                        AttributeType attributeType = AttributeType.Unknown;
                        string dataValue2 = "";

                        // Without an attribute value, the type stays Unknown and the current value
                        // compares as an empty string.
                        if (attributeValue != null)
                        {
                            if (attributeValue.Value != null)
                            {
                                dataValue2 = attributeValue.Value;
                            }

                            attributeType = attributeValue.Attribute.Type;
                            dataType = attributeType;
                        }

                        // The %D prefix is tested before ResolveStringValue replaces dataValue,
                        // because the prefix may no longer be there once the value has been
                        // resolved.
                        var dataValueUpper = dataValue.ToUpper();
                        bool checkValue = dataValueUpper.StartsWith("%D");

                        var workViewUtility = ServiceProvider
                            .GetRequiredService<IWorkViewUtility>();
                        dataValue = workViewUtility
                            .ResolveStringValue(session, dataValue);
                        // For a %D value against a Date attribute, everything from the first space
                        // on is dropped; a space at index 0 is kept because pos must be greater
                        // than 0.
                        if (checkValue && attributeType == AttributeType.Date)
                        {
                            int pos = dataValue.IndexOf(' ');
                            if (pos > 0)
                            {
                                dataValue = dataValue.Substring(0, pos);
                            }
                        }

                        // The attribute's value is the left operand and the configured value the
                        // right, so an operator such as greater-than reads "attribute greater than
                        // configured value".
                        if (!Utility.CompareValues(attributeType, dataValue2, dataValue, compareOp))
                        {
                            return ExecutionResult.False;
                        }

                        // Saved as the after value for the difference property, so the previous
                        // check does not have to read it again.
                        prevDataValue = dataValue2;
                    }
                }

                if (usePrev)
                {
                    // Reset so an emptiness operator from the current check cannot carry over into
                    // this check.
                    jumpOut = false;
                    wvOperator compareOp = configuration.PrevComparisonOperator;
                    // An operator value of -1 means "any change": the check passes only when the
                    // previous and current values are not equal, with no configured comparison
                    // value involved.
                    if ((int)compareOp == -1)
                    {
                        IAttributeValueList previousAttributeValueList = workviewObject.PreviousAttributeValues;
                        IAttributeValue previousAttributeValue = null;

                        if (previousAttributeValueList != null)
                        {
                            previousAttributeValue = resolvePreviousValue(session, workviewObject, dottedValue);
                        }

                        // Unlike the current check, this reads the object's own value directly,
                        // without looking in NewAttributeValues first.
                        IAttributeValue attributeValue = workviewObject.GetAttributeValue(dottedValue);
                        string oldValue = "";
                        string prevValue = "";
                        AttributeType attributeType = AttributeType.Unknown;

                        if (attributeValue != null)
                        {
                            if (attributeValue.Value != null)
                            {
                                prevValue = attributeValue.Value;
                            }

                            attributeType = attributeValue.Attribute.Type;
                            dataType = attributeType;
                        }

                        if (previousAttributeValue != null)
                        {
                            if (previousAttributeValue.Value != null)
                            {
                                oldValue = previousAttributeValue.Value;
                            }

                            // The type is taken from the previous value only when no current value
                            // exists, so it can still be used for the difference.
                            if (attributeValue == null)
                            {
                                dataType = previousAttributeValue.Attribute.Type;
                            }
                        }

                        // Equal values mean no change, which fails the "any change" rule. Example:
                        // previous "10" and current "10" on an Int attribute return False, while
                        // "10" and "12" pass.
                        if (compareValuesForEquality(attributeType, oldValue, prevValue))
                        {
                            return ExecutionResult.False;
                        }

                        oldDataValue = oldValue;
                    }
                    else
                    {
                        // Loads the comparison value for the previous check exactly as the current
                        // check does, but from the Prev-prefixed configuration settings.
                        switch (compareOp)
                        {
                            case wvOperator.IsEmpty:
                            case wvOperator.IsNotEmpty:
                                {
                                    jumpOut = true;
                                    break;
                                }
                            default:
                                {
                                    if (configuration.PrevSourceType == SourceType.None)
                                    {
                                        throw new Exception("No previous source type has been set");
                                    }

                                    switch (configuration.PrevSourceType)
                                    {
                                        case SourceType.Constant:
                                            {
                                                if (StringUtils.IsNullOrEmpty(configuration.PrevConstantValue))
                                                {
                                                    throw new Exception("No previous constant value has been specified");
                                                }

                                                dataValue = configuration.PrevConstantValue;
                                                break;
                                            }
                                        case SourceType.Property:
                                            {
                                                if (StringUtils.IsNullOrEmpty(configuration.PrevPropertyValue))
                                                {
                                                    throw new Exception("No previous property name has been specified");
                                                }

                                                object objectValue = null;
                                                if (properties.TryGetValue(configuration.PrevPropertyValue, out objectValue) == false)
                                                {
                                                    WorkViewExecutionServiceBase<Config, IWorkItem>.ThrowPropertyNotFoundError(configuration.PrevPropertyValue);
                                                }                                              
                                                dataValue = objectValue.ToString();
                                                break;
                                            }
                                    }
                                    break;
                                }
                        }

                        // Previous and current values are both read here, whatever operator is
                        // configured.
                        IAttributeValue previousAttributeValue = resolvePreviousValue(session, workviewObject, dottedValue);
                        IAttributeValue attributeValue = workviewObject.GetAttributeValue(dottedValue);

                        if (jumpOut)
                        {
                            switch (compareOp)
                            {
                                case wvOperator.IsEmpty:
                                    {
                                        // Previous IsEmpty passes only when the previous value was
                                        // empty and the current value is now present with
                                        // non-empty text, so an attribute that stays empty fails.
                                        if (previousAttributeValue != null &&
                                            previousAttributeValue.DBValue != null)
                                        {
                                            return ExecutionResult.False;
                                        }

                                        if (attributeValue == null ||
                                            attributeValue.DBValue == null ||
                                            attributeValue.ToString() == "")
                                        {
                                            return ExecutionResult.False;
                                        }
                                        break;
                                    }
                                case wvOperator.IsNotEmpty:
                                    {
                                        /* Determine if query is empty.
                                         */

                                        AttributeType attributeType = AttributeType.Unknown;

                                        // Previous IsNotEmpty needs a previous value. It passes
                                        // when the current value is empty, or when the current
                                        // value is present and differs from the previous one.
                                        if (previousAttributeValue == null ||
                                            previousAttributeValue.DBValue == null)
                                        {
                                            return ExecutionResult.False;
                                        }

                                        if (attributeValue != null && attributeValue.DBValue != null &&
                                            attributeValue.Value.ToString() != "")
                                        {
                                            attributeType = previousAttributeValue.Attribute.Type;
                                            string value1 = attributeValue.Value;
                                            dataValue = previousAttributeValue.Value;

                                            if (compareValuesForEquality(attributeType, value1, dataValue))
                                            {
                                                return ExecutionResult.False;
                                            }
                                        }

                                        // Set here even when the current value is empty, so the
                                        // difference still uses the previous value's type.
                                        dataType = previousAttributeValue.Attribute.Type;

                                        break;
                                    }
                            }

                            // The before value is cleared for emptiness operators, so a difference
                            // is measured from an empty previous value.
                            oldDataValue = "";
                        }
                        else
                        {
                            // In this branch the type comes from the previous value, not the
                            // current one as in the current check.
                            AttributeType attributeType = AttributeType.Unknown;
                            string prevValue = "";

                            if (previousAttributeValue != null)
                            {
                                if (previousAttributeValue.Value != null)
                                {
                                    prevValue = previousAttributeValue.Value;
                                }

                                attributeType = previousAttributeValue.Attribute.Type;
                                dataType = attributeType;
                            }

                            string value1 = string.Empty;

                            if (attributeValue != null)
                            {
                                value1 = attributeValue.Value;
                            }

                            var dataValueUpper = dataValue.ToUpper();
                            bool checkValue = dataValueUpper.StartsWith("%D");

                            var workViewUtility = ServiceProvider
                            .GetRequiredService<IWorkViewUtility>();
                            dataValue = workViewUtility
                            .ResolveStringValue(session, dataValue);
                            if (checkValue && attributeType == AttributeType.Date)
                            {
                                int pos = dataValue.IndexOf(' ');
                                if (pos > 0)
                                {
                                    dataValue = dataValue.Substring(0, pos);
                                }
                            }

                            // Despite its name, wasSame is true when the previous and current
                            // values differ. The check passes only when the value changed and the
                            // previous value satisfies the operator against the configured value.
                            bool wasSame = !compareValuesForEquality(attributeType, prevValue, value1);
                            bool compareOk = Utility.CompareValues(attributeType, prevValue, dataValue, compareOp);

                            if (!wasSame || !compareOk)
                            {
                                return ExecutionResult.False;
                            }

                            oldDataValue = prevValue;
                        }
                    }

                    /* User wants the before/after values saved
                     */
                    if (StringUtils.IsNotNullOrEmpty(configuration.SaveDifferenceToPropertyName))
                    {
                        string propertyName = configuration.SaveDifferenceToPropertyName;

                        // When the current check was skipped, the current value was never read, so
                        // it is fetched here.
                        if (!useCurrent)
                        {
                            IAttributeValue attributeValue = workviewObject.NewAttributeValues.FindByAttributeName(dottedValue);
                            if (attributeValue == null)
                            {
                                attributeValue = workviewObject.GetAttributeValue(dottedValue);
                            }
                            if (attributeValue != null)
                            {
                                if (attributeValue.Value != null)
                                {
                                    prevDataValue = attributeValue.Value;
                                }

                                dataType = attributeValue.Attribute.Type;
                            }
                        }
                        // oldDataValue is the before value and prevDataValue the after value, so
                        // the saved difference is current minus previous.
                        findAndSaveChangeDelta(configuration, args, propertyName, oldDataValue, prevDataValue, dataType, itemIn);
                    }
                }

                return ruleResult;
            }
            catch (Exception ex)
            {
                return HandleExecutionException(
                    "CheckAttributeValue execution failed",
                    queue,
                    args,
                    ex,
                    diagnosticHelper);            }
        }

        /// <summary>
        /// String-type attributes compare case-insensitively, so "Open" and "OPEN" count as equal;
        /// every other type goes to Utility.CompareValues without an operator.
        /// </summary>
        private bool compareValuesForEquality(AttributeType at, string prevDataValue, string currDataValue)
        {
            if (at.IsStringType())
            {
                return String.Compare(prevDataValue, currDataValue, true) == 0;
            }
            else
            {
                return Utility.CompareValues(at, prevDataValue, currDataValue);
            }
        }

        /// <summary>
        /// Writes current minus previous to the property bag as text. Integer, float and decimal
        /// types subtract numerically, currency is handled through whole cents, and date and time
        /// types give the difference in days. Any other type stores "0", and an empty string counts
        /// as zero, or DateTime.MinValue for dates.
        /// </summary>
        private void findAndSaveChangeDelta(
            Config configuration,
            ITaskExecutionArgs args,
            string propertyName,
            string previousAttributeValue,
            string currentAttributeValue,
            AttributeType dataType,
            IWorkItem content)
        {
            string valueOfDifference = "0"; // first see if this attribute type is a numeric type

            switch (dataType)
            {
                case AttributeType.SmallInt:
                case AttributeType.Int:
                    {
                        /* Compute the difference of the INTEGER values.
                         */
                        long previousLongValue = previousAttributeValue.Length == 0 ? 0 : Convert.ToInt64(previousAttributeValue);
                        // Example: previous "" and current "7" give 0 and 7, so the stored value
                        // is "7".
                        long currentLongValue = currentAttributeValue.Length == 0 ? 0 : Convert.ToInt64(currentAttributeValue);

                        valueOfDifference = (currentLongValue - previousLongValue).ToString();
                        break;
                    }
                case AttributeType.Float:
                    {
                        /* Compute the difference of the FLOAT values.
                         */
                        double previousFloatValue = previousAttributeValue.Length == 0 ? 0 : Convert.ToDouble(previousAttributeValue);
                        double currentFloatValue = currentAttributeValue.Length == 0 ? 0 : Convert.ToDouble(currentAttributeValue);
                        double differenceFloatValue = currentFloatValue - previousFloatValue;

                        valueOfDifference = differenceFloatValue.ToString();
                        break;
                    }
                case AttributeType.Decimal:
                    {
                        /* Compute the difference of the DECIMAL values.
                         */
                        decimal previousDecimalValue = previousAttributeValue.Length == 0 ? 0.0M : Convert.ToDecimal(previousAttributeValue);
                        decimal currentDecimalValue = currentAttributeValue.Length == 0 ? 0.0M : Convert.ToDecimal(currentAttributeValue);
                        decimal differenceDecimalValue = currentDecimalValue - previousDecimalValue;

                        valueOfDifference = differenceDecimalValue.ToString();
                        break;
                    }
                case AttributeType.Currency:
                    {
                        /* Compute the difference of the MONEY values.
                         * NOTE: there is one special detail about the MONEY format. The format is
                         * <dollars>.<cents> where <cents> is always two digits. For example, two dollars
                         * is actually stored as 2.00 or in Cache as 200 (hides the decimal point) and then
                         * divide by 100.
                         */
                        string oldValueString = previousAttributeValue.Replace(".", "");
                        string newValueString = currentAttributeValue.Replace(".", "");
                        // Removing the dot turns the two-digit cents format into whole cents.
                        // Example: previous "1.50" and current "3.25" become 150 and 325, whose
                        // difference of 175 prints as "1.75".
                        long previousMoneyValue = oldValueString.Length == 0 ? 0L : Convert.ToInt64(oldValueString);
                        long currentMoneyValue = newValueString.Length == 0 ? 0L : Convert.ToInt64(newValueString);
                        long differenceMoneyValue = currentMoneyValue - previousMoneyValue;

                        // Integer division and remainder both keep the sign, so -105 gives -1 and
                        // -5. The sign is written once and both parts as absolute values, so -105
                        // prints "-1.05" and -5 prints "-0.05".
                        long dollars = differenceMoneyValue / 100;
                        long cents = differenceMoneyValue % 100;

                        valueOfDifference = string.Format("{0}{1}.{2:D2}", differenceMoneyValue < 0 ? "-" : "", Math.Abs(dollars), Math.Abs(cents));
                        break;
                    }
                case AttributeType.Date:
                case AttributeType.Time:
                    {
                        // An empty side becomes DateTime.MinValue, so a value with no previous
                        // date yields a very large day count.
                        DateTime previousDateTime = previousAttributeValue.Length == 0 ? DateTime.MinValue : Convert.ToDateTime(previousAttributeValue);
                        DateTime currentDateTime = currentAttributeValue.Length == 0 ? DateTime.MinValue : Convert.ToDateTime(currentAttributeValue);
                        TimeSpan timeSpan = currentDateTime - previousDateTime;

                        // TotalDays keeps fractions, so a twelve-hour difference stores "0.5".
                        valueOfDifference = timeSpan.TotalDays.ToString();
                        break;
                    }
            }

            // Fetched again rather than reusing Execute's bag; this bag receives only the
            // difference value.
            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                args.Session,
                configuration.PropertyBagType,
                content,
                args);
            propertyBag.Set(propertyName, valueOfDifference);
        }

        /// <summary>
        /// Finds the previous value for an address. A plain name is looked up in
        /// PreviousAttributeValues with a "_" prefix. For a dotted address, the previous value of
        /// the part before the dot is read as a related object ID, and the part after the dot is
        /// read from that object's current values. Null, missing previous values or an empty
        /// address return null.
        /// </summary>
        private IAttributeValue resolvePreviousValue(Session session, IObject wvObject, string dottedAddress)
        {

            if (wvObject == null || wvObject.PreviousAttributeValues == null ||
               string.IsNullOrEmpty(dottedAddress))
            {
                return null;
            }

            IObject relatedObject;
            IAttributeValue attributeVal = null;

            // search for a dotted address
            int pos = dottedAddress.IndexOf('.');
            // Only the first dot splits the address, so any further dots stay in the related
            // attribute name.
            if (pos >= 0)
            {
                /* Split based on the dot. example: FILITEMREF.ITEMDATAACTIVE. The first item
                    * is the attribute name and the second is the attribute name of a linked/related object.
                    */
                string relatedAttributeDisplayName = dottedAddress.Substring(0, pos);
                string relatedItemAttributeNameIn = dottedAddress.Substring(pos + 1);
                attributeVal = wvObject.PreviousAttributeValues.FindBy("_" + relatedAttributeDisplayName);

                // A missing link attribute returns null, which the callers treat as no previous
                // value.
                if (attributeVal == null) { return null; }

                /* if there is a value */
                if (StringUtils.IsNotNullOrEmpty(attributeVal.Value))
                {

                    // The link value must be numeric, since Convert.ToInt64 throws FormatException
                    // otherwise, and the catch in Execute then handles the error.
                    long relatedObjectID = Convert.ToInt64(attributeVal.Value);

                    relatedObject = null;

                    /* if there is a value */
                    if (relatedObjectID < 0)
                    {
                        /* Since this attribute holds an UNQUAL-type of attribute, the object ID of -3
                        * represents a document type. We need to compare this document type with
                        * the document type of with workObject.
                        *
                        * If they are the same, then we act on the workObject itself.  If they are not
                        * the same, then we need to lookup the unqualified related object using the
                        * unqualified attribute on the workObject and the value found there identifies the id of the
                        * unqualified related object.
                        */
                        long unqualAttributeId = Convert.ToInt64(relatedAttributeDisplayName);
                        // For a negative ID, the part before the dot must itself be a numeric
                        // attribute ID, and only an Unqualified attribute with that ID on the
                        // object's class supplies the related class used for the lookup.
                        foreach (var attribute in wvObject.Class.Attributes)
                        {
                            if (attribute.Type == AttributeType.Unqualified &&
                                unqualAttributeId == attribute.ID)
                            {
                                relatedObject = _objectProvider.GetObject(
                                    session,
                                    attribute.RelatedClass,
                                    relatedObjectID,
                                    GetObjectFlags.NotLocked);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A non-negative ID is loaded directly by ID without a class; both lookups
                        // ask for an unlocked object.
                        relatedObject = _objectProvider.GetObject(session, relatedObjectID, GetObjectFlags.NotLocked);
                    }

                    // The related value is read from the related object's current attributes, not
                    // from its previous values.
                    attributeVal = relatedObject.GetAttributeValue(relatedItemAttributeNameIn);

                }

            }
            else
            {
                attributeVal = wvObject.PreviousAttributeValues.FindBy("_" + dottedAddress);

            }

            return attributeVal;
        }
    }
}
