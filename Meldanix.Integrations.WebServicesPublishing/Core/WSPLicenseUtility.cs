/*
 * Looks up the license meter for the session's data source. ConsumeTick records one usage tick on
 * it, and InitializeWSPLicenseMeter throws when no meter is ticking.
 */
using System;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.License;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
	public static class WSPLicenseUtility
	{
		public static void ConsumeTick(Meldanix.Core.Session session)
		{
			LicenseMeterBase licMeter = WebServicePublishingLicenseMeter.GetMeter(session.DataSourceName) as LicenseMeterBase;
			if(licMeter != null && licMeter.IsTicking == true)
			{
				WebServicePublishingLicenseMeter wsLicMeter = (WebServicePublishingLicenseMeter)licMeter;
				wsLicMeter.Tick(session);
			}
		}

		public static void InitializeWSPLicenseMeter(Meldanix.Core.Session session)
		{
			bool ticking = false;
			LicenseMeterBase licMeter = WebServicePublishingLicenseMeter.GetMeter(session.DataSourceName) as LicenseMeterBase;
			if (licMeter != null && licMeter.IsTicking == true)
			{
				ticking = true;
			}
			// A missing meter, a meter that is not a LicenseMeterBase, and a meter that is not
			// ticking all end here with the same exception.
			if (!ticking)
			{
				throw new Exception("Appserver could not establish a connection to GCS endpoint.");
			}
		}
	}
}
