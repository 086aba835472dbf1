/*
 * Holds the settings of a REST call workflow action and moves them to and from the task
 * configuration store. ReadOverride copies each stored key into its property only when the key is
 * present. WriteOverride writes the settings back, turning null strings into empty ones and
 * skipping message item type IDs that are zero. The bad status code text is kept as entered, and
 * getErrorStatusCodeList turns it into a list of integers on the first read of BadStatusCodesList.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using TaskConfigurationBase = Meldanix.Workflow.Tasks.TaskConfigurationBase;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;




namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallRESTService;

public class Configuration : TaskConfigurationBase
{
    /// <summary>
    /// Accepts one or more integers joined by commas or hyphens, with spaces allowed around each
    /// separator, so "500-503, 404" passes. The lookahead rejects text whose first comma-free
    /// segment holds two hyphens, such as "500-503-510".
    /// </summary>
    private const string RegexForBadStatusCodes = "^(?!([ \\d]*-){2})\\d+(?: *[-,] *\\d+)*$";
    /// <summary>
    /// Parsed status code list, built on the first access to BadStatusCodesList and replaced by
    /// that property's setter.
    /// </summary>
    private Lazy<List<int>> _errorStatusCodes;
    public Configuration() 
    {
        // Lazy caches its result, so the list reflects the BadStatusCodes text present at the
        // first read. Later changes to that text leave an already built list unchanged.
        _errorStatusCodes = new Lazy<List<int>>(getErrorStatusCodeList);
    }

    private bool _useTimeout;
    private bool _breakOnException;
    private bool _breakOnStatusCode;
    private bool _setResponseItemActive;
    private string _httpStatusPropertyName;
    private string _messageStatusPropertyName;
    private string _errorMessagePropertyName;
    private string _responseMessagePropertyName;
    private string _responseContainerName;
    private string _operationName;
    /// <summary>
    /// Raw code list as entered, such as "500-503, 404". WriteOverride persists this text, not the
    /// parsed list.
    /// </summary>
    private string _badStatusCodes;
    private long _offRampID;
    private long _requestMessageItemTypeID;
    private long _responseMessageItemTypeID;
    private long _requestTimeoutSeconds;
    private long _retryCount;

    public string OperationName
    {
        set
        {
            SetField(ref _operationName, value);
        }
        get { return _operationName; }
    }

    public long OffRampID
    {
        set
        {
            SetField(ref _offRampID, value);
        }
        get { return _offRampID; }
    }

    public long RequestMessageItemTypeID
    {
        set
        {
            SetField(ref _requestMessageItemTypeID, value);
        }
        get { return _requestMessageItemTypeID; }
    }

    public long ResponseMessageItemTypeID
    {
        set
        {
            SetField(ref _responseMessageItemTypeID, value);
        }
        get { return _responseMessageItemTypeID; }
    }

    public long RetryCount
    {
        set
        {
            SetField(ref _retryCount, value);
        }
        get { return _retryCount; }
    }

    /// <summary>
    /// Backed by _responseContainerName and persisted under the ResponseContainerItemName key.
    /// </summary>
    public string ReceiveContainerName
    {
        set
        {
            SetField(ref _responseContainerName, value);
        }
        get { return _responseContainerName; }
    }

    public bool SetResponseMessageActive
    {
        set
        {
            SetField(ref _setResponseItemActive, value);
        }
        get { return _setResponseItemActive; }
    }

    public string ErrorMessageProperty
    {
        set
        {
            SetField(ref _errorMessagePropertyName, value);
        }
        get { return _errorMessagePropertyName; }
    }

    public string MessageStatusProperty
    {
        set
        {
            SetField(ref _messageStatusPropertyName, value);
        }
        get { return _messageStatusPropertyName; }
    }

    public string HTTPStatusProperty
    {
        set
        {
            SetField(ref _httpStatusPropertyName, value);
        }
        get { return _httpStatusPropertyName; }
    }

    public bool BreakOnException
    {
        set
        {
            SetField(ref _breakOnException, value);
        }
        get { return _breakOnException; }
    }

    public bool BreakOnStatusCode
    {
        set
        {
            SetField(ref _breakOnStatusCode, value);
        }
        get { return _breakOnStatusCode; }
    }

    public List<int> BadStatusCodesList
    {
        set
        {
            // Reading Value here forces the parse of the current text before the list is replaced.
            List<int> statusCodes = _errorStatusCodes.Value;
            SetField(ref statusCodes, value);
            // Wrapping the assigned list in a new Lazy makes later reads return it instead of
            // parsing BadStatusCodes. The text itself is not updated, and only the text is written
            // out.
            _errorStatusCodes = new Lazy<List<int>>(() => statusCodes);
        }
        get { return _errorStatusCodes.Value; }
    }

    public string BadStatusCodes
    {
        set
        {
            SetField(ref _badStatusCodes, value);
        }
        get { return _badStatusCodes; }
    }

    public bool UseTimeout
    {
        set
        {
            SetField(ref _useTimeout, value);
        }
        get { return _useTimeout; }
    }

    public long RequestTimeoutSeconds
    {
        set
        {
            SetField(ref _requestTimeoutSeconds, value);
        }
        get { return _requestTimeoutSeconds; }
    }

    public string ResponseMessageProperty
    {
        set
        {
            SetField(ref _responseMessagePropertyName, value);
        }
        get { return _responseMessagePropertyName; }
    }

    protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
    {
        // Each block below sets its property only if the reader holds the key, so a missing key
        // leaves the current value untouched.
        Guard.VerifyArgumentNotNull(reader, nameof(reader));

        //OFFRamp
        if (reader.TryGetValue(PropertyNames.OffRampID, out IItemID OffRampItemID))
        {
            // Item IDs come back as IItemID values, and only the numeric ID is kept.
            OffRampID = OffRampItemID.ID;
        }

        //Request Message Item.
        if (reader.TryGetValue(PropertyNames.RequestMessageItemTypeID, out IItemID reqMsgTypeID))
        {
            RequestMessageItemTypeID = reqMsgTypeID.ID;
        }

        //Response Message Item.
        if (reader.TryGetValue(PropertyNames.ResponseMessageItemTypeID, out IItemID resMsgTypeID))
        {
            ResponseMessageItemTypeID = resMsgTypeID.ID;
        }
        //Try retry count.
        if (reader.TryGetValue<long>(PropertyNames.RetryCount, out long retryWait))
        {
            RetryCount = retryWait;
        }

        //Try timeout seconds.
        if (reader.TryGetValue<long>(PropertyNames.RequestTimeout, out long timeoutSeconds))
        {
            RequestTimeoutSeconds = timeoutSeconds;
        }

        //TryOut the HTTPStatus Property.
        if (reader.TryGetValue<string>(PropertyNames.HTTPStatusProperty, out string httpStatus))
        {
            HTTPStatusProperty = httpStatus;
        }

        //Try Message Status
        if (reader.TryGetValue<string>(PropertyNames.StatusProperty, out string messageStatus))
        {
            MessageStatusProperty = messageStatus;
        }

        //Try Message
       if (reader.TryGetValue<string>(PropertyNames.ErrorMessageProperty, out string message))
        {
            ErrorMessageProperty = message;
        }

        //Try response container item name.
        if (reader.TryGetValue<string>(PropertyNames.ResponseContainerItemName, out string containerItem))
        {
            ReceiveContainerName = containerItem;
        }


       //Try operation Name
        if (reader.TryGetValue<string>(PropertyNames.OperationName, out string oint))
        {
            OperationName = oint;
        }

       //Try Bad Status Code
        if (reader.TryGetValue<string>(PropertyNames.BadStatusCode, out string badCode))
        {
            // Only the text is stored here; it is parsed on the first read of BadStatusCodesList.
            BadStatusCodes = badCode;
        }

        //UseTimeout
        if (reader.TryGetValue<bool>(PropertyNames.UseRequestTimeout, out bool hasTimeout))
        {
            UseTimeout = hasTimeout;
        }

        //BreakprocessingonException.
        if (reader.TryGetValue<bool>(PropertyNames.BreakProcessingOnException, out bool breakOnException))
        {
            BreakOnException = breakOnException;
        }

        //Break processing on Status Code
        if (reader.TryGetValue<bool>(PropertyNames.BreakProcessingOnStatusCode, out bool breakOnScreenCode))
        {
            BreakOnStatusCode = breakOnScreenCode;
        }

         //Set Active
        // ReceiveContainerItemActive
        if (reader.TryGetValue<bool>(PropertyNames.SetContainerActive, out bool SetActiveFlag))
        {
            SetResponseMessageActive = SetActiveFlag;
        }

         //Response Message Property Name
        if (reader.TryGetValue<string>(PropertyNames.ResponseMessageProperty, out string responseMsgPropName))
        {
            ResponseMessageProperty = responseMsgPropName;
        }

    }

    protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
    {
        Guard.VerifyArgumentNotNull(writer, nameof(writer));

        // The off-ramp ID is written even when it is zero. The two message item type IDs below are
        // skipped when zero, so an unset type leaves no key behind.
        writer.Set(PropertyNames.OffRampID, IDType.EisOffRamp, OffRampID);
        if (RequestMessageItemTypeID != 0)
        {
            writer.Set(PropertyNames.RequestMessageItemTypeID, IDType.EISMessageItemType, RequestMessageItemTypeID);
        }
        if (ResponseMessageItemTypeID != 0)
        {
            writer.Set(PropertyNames.ResponseMessageItemTypeID, IDType.EISMessageItemType, ResponseMessageItemTypeID);
        }
        //pass all the serivce fields
        writer.Set(PropertyNames.RetryCount, RetryCount);
        writer.Set(PropertyNames.RequestTimeout, RequestTimeoutSeconds);
        // Null strings are written as empty strings, so a later ReadOverride finds the key with an
        // empty value rather than no key.
        writer.Set(PropertyNames.HTTPStatusProperty, HTTPStatusProperty ?? string.Empty);
        writer.Set(PropertyNames.StatusProperty, MessageStatusProperty ?? string.Empty);
        writer.Set(PropertyNames.ErrorMessageProperty, ErrorMessageProperty ?? string.Empty);
        writer.Set(PropertyNames.ResponseContainerItemName, ReceiveContainerName ?? string.Empty);
        writer.Set(PropertyNames.OperationName, OperationName ?? string.Empty);
        // Only the raw text is persisted; a list assigned through BadStatusCodesList is not
        // written.
        writer.Set(PropertyNames.BadStatusCode, BadStatusCodes ?? string.Empty);
        writer.Set(PropertyNames.UseRequestTimeout, UseTimeout);
        writer.Set(PropertyNames.BreakProcessingOnException, BreakOnException);
        writer.Set(PropertyNames.BreakProcessingOnStatusCode, BreakOnStatusCode);
        writer.Set(PropertyNames.SetContainerActive, SetResponseMessageActive);
        writer.Set(PropertyNames.ResponseMessageProperty, ResponseMessageProperty ?? string.Empty);
    }

    /// <summary>
    /// Checks the whole text against the pattern, then splits it on commas. Each piece with a
    /// hyphen becomes an inclusive range, and each other piece becomes a single code. Null, empty
    /// or non-matching text yields an empty list. For example, "500-502, 404" gives 500, 501, 502,
    /// 404.
    /// </summary>
    private List<int> getErrorStatusCodeList()
    {
        var test = new List<int>();
        // created a regex to strictly match "555-555" or "555, 555" or "555"
        // single - will not match
        var regexPatt = new Regex(RegexForBadStatusCodes); 
        if (!string.IsNullOrEmpty(_badStatusCodes) && regexPatt.IsMatch(_badStatusCodes))
        {
            foreach (var status in _badStatusCodes.Split(','))
            {
                if (status.Contains("-"))
                {
                    String[] range = status.Split('-');
                    // A piece with two hyphens is skipped here. The pattern still lets such a
                    // piece through after the first comma, as in "1,2-3-4", and splitting it gives
                    // three parts.
                    if(range.Length == 2) { 
                        // Convert.ToInt32 tolerates the spaces the pattern permits around
                        // separators, so " 503" parses as 503.
                        int start = Convert.ToInt32(range[0]);
                        int end = Convert.ToInt32(range[1]);
                        // A reversed range such as "503-500" adds nothing. Enumerable.Range takes
                        // a start and a count, so 500-503 gives start 500 and count 4.
                        if (end >= start) {
                        test.AddRange(Enumerable.Range(start, end - start + 1));
                        }
                    }
                }
                else
                {
                    test.Add(Convert.ToInt32(status));
                }
            }
        }
        return test;
    }


}
