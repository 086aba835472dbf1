/*
 * Ties a report-capture channel to the MeditechMAT external system of the session's data source.
 * The constructor sets the three SendCancellationStates. ExternalSystem then loads the system from
 * the data source's ExternalSystemManager on first read and keeps it until the setter assigns
 * another.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.ReportCapture;

namespace Meldanix.Core.ReportCapture.ExternalSystemChannels
{
	public class MeditechMATChannel : ReportCaptureChannelBase
	{
		#region private members

		private ExternalSystem _externalSystem;

		#endregion

		#region Constructor

		public MeditechMATChannel()
		{
			this.SendCancellationStates = new List<ReportCaptureState>
			{
				ReportCaptureState.WaitingForResponse,
				ReportCaptureState.Complete,
				ReportCaptureState.Canceled
			};
		}
		#endregion


		#region Public Properties

		public override string ChannelType { get { return "Meditech M-AT"; } }
		public override ExternalSystem ExternalSystem
		{
			get
			{
				// The manager lookup uses Session.DataSourceName, so Session must be set before
				// this property is read.
				if (this.Session == null)
					throw new Exception("Session should not be null here");

				if (_externalSystem == null)
				{
					var manager = ExternalSystemManager.GetExternalSystemManager(this.Session.DataSourceName);
					if (manager == null)
						throw new Exception("Cannot create ExternalSystemManager");

					_externalSystem = manager.GetExternalSystem(ExternalSystemType.MeditechMAT);
				}

				return _externalSystem;
			}
			set
			{
				// A null value is allowed and empties the cache, making the next read look the
				// system up again.
				if (value != null && value.SystemType != ExternalSystemType.MeditechMAT)
					throw new ArgumentException("ExternalSystem.SystemType must be ExternalSystemType.MeditechMAT");

				_externalSystem = value;
			}
		}
		#endregion

	}
}
