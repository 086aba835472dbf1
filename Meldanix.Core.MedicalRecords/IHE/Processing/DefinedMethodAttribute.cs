/*
 * Attaches a method name string to a class, at most once per class and not inherited by
 * subclasses. The constructor stores the name as given, without validation, and MethodName returns
 * it for code that reads the attribute through reflection.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	internal sealed class DefinedMethodAttribute : Attribute
	{
		private readonly string _methodName;

		public DefinedMethodAttribute(string methodName)
		{
			_methodName = methodName;			
		}

		public string MethodName
		{
			get { return _methodName; }
		}
	}
}
