/*
 * Marks an update class with the single doctor test it implements; the test is passed to the
 * constructor, and a class can carry only one such attribute.
 */
using System;
using Meldanix.Common.Core.WorkView;
using Meldanix.Data;

using Meldanix.WorkView.Data;

namespace Meldanix.WorkView.Core.Doctor.DataObjectUpdater
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	internal class DataObjectUpdateAttribute : System.Attribute
	{
		public WorkViewDoctorTests ComponentTest { get; set; }

		public DataObjectUpdateAttribute(WorkViewDoctorTests componentTest)
		{
			this.ComponentTest = componentTest;
		}
	}
}
