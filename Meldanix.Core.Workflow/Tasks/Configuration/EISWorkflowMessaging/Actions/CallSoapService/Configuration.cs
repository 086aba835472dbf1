/*
 * Holds the settings of the SOAP call action as typed properties and converts them to and from the
 * task's stored key/value configuration. ReadOverride copies each stored key it finds onto a
 * property, and WriteOverride stores the values back. The report, dependency and validation
 * services each build one of these from persisted or edited configuration so they can read typed
 * values. Every property setter goes through the base class SetField. A property whose key is
 * missing on read keeps its current value, which on a fresh instance is zero, null or false.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Integrations;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallSoapService
{
	public class Configuration : TaskConfigurationBase
	{
		#region ctor


		public Configuration()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Validation warns when this is blank while a service name is set, and the report lists it
		/// only when it is not blank.
		/// </summary>
		public String OperationName
		{
			get { return _operationName; }
			set { SetField(ref _operationName, value); }
		}

		/// <summary>
		/// A non-blank service name is what turns on the validation checks for the service, port
		/// and operation names.
		/// </summary>
		public string ServiceName
		{
			get { return _serviceName; }
			set { SetField(ref _serviceName, value); }
		}

		public string PortName
		{
			get { return _portName; }
			set { SetField(ref _portName, value); }
		}

		/// <summary>
		/// Holds only the numeric part of an item ID, and WriteOverride writes it on every call,
		/// even when it is zero.
		/// </summary>
		public long OffRampID
		{
			get { return _offRampID; }
			set { SetField(ref _offRampID, value); }
		}

		/// <summary>
		/// Zero means no type was chosen: WriteOverride then leaves the key out, so a later read
		/// keeps the default zero.
		/// </summary>
		public long RequestMessageItemTypeID
		{
			get { return _requestMessageItemTypeID; }
			set { SetField(ref _requestMessageItemTypeID, value); }
		}

		public long ResponseMessageItemTypeID
		{
			get { return _responseMessageItemTypeID; }
			set { SetField(ref _responseMessageItemTypeID, value); }
		}

		public long RetryCount
		{
			get { return _retryCount; }
			set { SetField(ref _retryCount, value); }
		}
		/// <summary>
		/// Backed by _responseContainerName and stored under the ResponseContainerItemName key; the
		/// report lists it only while SetResponseMessageActive is true.
		/// </summary>
		public string ReceiveContainerName
		{
			get { return _responseContainerName; }
			set { SetField(ref _responseContainerName, value); }
		}

		/// <summary>
		/// Stored under the SetContainerActive key.
		/// </summary>
		public bool SetResponseMessageActive
		{
			get { return _setResponseItemActive; }
			set { SetField(ref _setResponseItemActive, value); }
		}

		public string ErrorMessageProperty
		{
			get { return _errorMessagePropertyName; }
			set { SetField(ref _errorMessagePropertyName, value); }
		}

		/// <summary>
		/// Stored under the StatusProperty key.
		/// </summary>
		public string MessageStatusProperty
		{
			get { return _messageStatusPropertyName; }
			set { SetField(ref _messageStatusPropertyName, value); }
		}

		public string HTTPStatusProperty
		{
			get { return _httpStatusPropertyName; }
			set { SetField(ref _httpStatusPropertyName, value); }
		}

		public bool BreakOnException
		{
			get { return _breakOnException; }
			set { SetField(ref _breakOnException, value); }
		}

		public bool BreakOnFault
		{
			get { return _breakOnFault; }
			set { SetField(ref _breakOnFault, value); }
		}

		public bool UseTimeout
		{
			get { return _useTimeout; }
			set { SetField(ref _useTimeout, value); }
		}

		/// <summary>
		/// Stored under the RequestTimeout key and written whether or not UseTimeout is set, so the
		/// two values are kept independently.
		/// </summary>
		public long RequestTimeoutSeconds
		{
			get { return _requestTimeoutSeconds; }
			set { SetField(ref _requestTimeoutSeconds, value); }
		}

		#endregion
		#region TaskConfigurationBase Overrides

		/// <summary>
		/// A TryGetValue that fails leaves its property untouched, so a partial configuration only
		/// overwrites the keys it holds. The three ID keys are read as IItemID, and only their ID
		/// number is kept.
		/// </summary>
		protected override void ReadOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader, "reader");

			if (reader.TryGetValue(PropertyNames.OffRampID, out IItemID offRampID))
			{
				OffRampID = offRampID.ID;
			}
			if (reader.TryGetValue(PropertyNames.RequestMessageItemTypeID, out IItemID requestMessageItemTypeID))
			{
				RequestMessageItemTypeID = requestMessageItemTypeID.ID;
			}
			if (reader.TryGetValue(PropertyNames.ResponseMessageItemTypeID, out IItemID responseMessageItemTypeID))
			{
				ResponseMessageItemTypeID = responseMessageItemTypeID.ID;
			}
			if (reader.TryGetValue(PropertyNames.RetryCount, out long retryCount))
			{
				RetryCount = retryCount;
			}
			if (reader.TryGetValue(PropertyNames.RequestTimeout, out long requestTimeout))
			{
				RequestTimeoutSeconds = requestTimeout;
			}
			if (reader.TryGetValue(PropertyNames.StatusProperty, out string messageStatus))
			{
				MessageStatusProperty = messageStatus;
			}
			if (reader.TryGetValue(PropertyNames.ErrorMessageProperty, out string errorMessage))
			{
				ErrorMessageProperty = errorMessage;
			}
			if (reader.TryGetValue(PropertyNames.ResponseContainerItemName, out string responseContainerItemName))
			{
				ReceiveContainerName = responseContainerItemName;
			}
			if (reader.TryGetValue(PropertyNames.OperationName, out string operationName))
			{
				OperationName = operationName;
			}
			if (reader.TryGetValue(PropertyNames.ServiceName, out string serviceName))
			{
				ServiceName = serviceName;
			}
			if (reader.TryGetValue(PropertyNames.PortName, out string portName))
			{
				PortName = portName;
			}
			if (reader.TryGetValue(PropertyNames.UseRequestTimeout, out bool useRequestTimeout))
			{
				UseTimeout = useRequestTimeout;
			}
			if (reader.TryGetValue(PropertyNames.BreakProcessingOnException, out bool breakProcessingOnException))
			{
				BreakOnException = breakProcessingOnException;
			}
			if (reader.TryGetValue(PropertyNames.BreakProcessingOnServiceFault, out bool breakProcessingOnServiceFault))
			{
				BreakOnFault = breakProcessingOnServiceFault;
			}
			if (reader.TryGetValue(PropertyNames.SetContainerActive, out bool setResponseItemActive))
			{
				SetResponseMessageActive = setResponseItemActive;
			}
		}

		/// <summary>
		/// Writes the same keys ReadOverride reads, key for key, so the two methods must be changed
		/// together when a setting is added or renamed.
		/// </summary>
		protected override void WriteOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, "writer");

			// The off-ramp ID is tagged IDType.CaptureBase and written unconditionally, while the
			// message type IDs below use IDType.User and are skipped when zero.
			writer.Set(PropertyNames.OffRampID, IDType.CaptureBase, OffRampID);
			if (RequestMessageItemTypeID != 0)
			{
				writer.Set(PropertyNames.RequestMessageItemTypeID, IDType.User, RequestMessageItemTypeID);
			}
			if (ResponseMessageItemTypeID != 0)
			{
				writer.Set(PropertyNames.ResponseMessageItemTypeID, IDType.User, ResponseMessageItemTypeID);
			}
			writer.Set(PropertyNames.RetryCount, RetryCount);
			writer.Set(PropertyNames.RequestTimeout, RequestTimeoutSeconds);
			// Null strings are written as empty strings, so the writer never receives null, and a
			// later read yields an empty string instead of null.
			writer.Set(PropertyNames.StatusProperty, MessageStatusProperty ?? String.Empty);
			writer.Set(PropertyNames.ErrorMessageProperty, ErrorMessageProperty ?? String.Empty);
			writer.Set(PropertyNames.ResponseContainerItemName, ReceiveContainerName ?? string.Empty);
			writer.Set(PropertyNames.OperationName, OperationName ?? string.Empty);
			writer.Set(PropertyNames.ServiceName, ServiceName ?? string.Empty);
			writer.Set(PropertyNames.PortName, PortName ?? string.Empty);
			writer.Set(PropertyNames.UseRequestTimeout, UseTimeout);
			writer.Set(PropertyNames.BreakProcessingOnException, BreakOnException);
			writer.Set(PropertyNames.BreakProcessingOnServiceFault, BreakOnFault);
			writer.Set(PropertyNames.SetContainerActive, SetResponseMessageActive);
		}

		#endregion
		/// <summary>
		/// Backing fields default to false, null and zero, which are the values a property keeps
		/// when ReadOverride finds no key for it.
		/// </summary>
		private bool _useTimeout;
		private bool _breakOnException;
		private bool _breakOnFault;
		private bool _setResponseItemActive;

		private string _httpStatusPropertyName;
		private string _messageStatusPropertyName;
		private string _errorMessagePropertyName;
		private string _responseContainerName;
		private string _operationName;
		private string _serviceName;
		private string _portName;

		private long _offRampID;
		private long _requestMessageItemTypeID;
		private long _responseMessageItemTypeID;
		private long _requestTimeoutSeconds;
		private long _retryCount;
	}
}
