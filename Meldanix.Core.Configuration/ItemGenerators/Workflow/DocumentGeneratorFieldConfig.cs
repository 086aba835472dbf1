/*
 * Presents one stored field setting of a document generator as read-only properties over the row
 * in dataObject, plus a typed list for several. The value type is worked out from the row's flag
 * bits, and AdjustPrefix pads the stored prefix in place.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Flags;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.ItemGenerators.Workflow
{
	internal class DocumentGeneratorFieldConfig : CoreDataObjectContainerDataSourceBased<wfgendocxfieldconfig>, IItemGenenratorConfig
	{
		/// <summary>
		/// With the error argument true, code that calls this directly fails to compile; it sets
		/// neither DataSourceName nor dataObject.
		/// </summary>
		[Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
		public DocumentGeneratorFieldConfig()
		{
		}

		public DocumentGeneratorFieldConfig(string dsn, wfgendocxfieldconfig generator)
		{
			DataSourceName = dsn;

			dataObject = generator;
		}

		public string FieldName
		{
			get { return dataObject.wffieldname; }
		}

		public string ConstantValue
		{
			get { return dataObject.genkeyconstant; }
		}

		public long RangeStart
		{
			get { return dataObject.genkeystartrange; }
		}

		public long RangeEnd
		{
			get { return dataObject.genkeyendrange; }
		}

		public DateTime DateRangeStart
		{
			get { return dataObject.genkeystartdaterange; }
		}

		public DateTime DateRangeEnd
		{
			get { return dataObject.genkeyenddaterange; }
		}

		public string Prefix
		{
			get { return dataObject.genkeyprefix; }
		}

		public GeneratorValueTypes ValueType
		{
			// The first matching flag wins, so a row with both Constant and Range set reads as
			// Constant; with none of the four set the result is Keyword.
			get
			{
				if (dataObject.flags.IsFlagSet(WFGenDocXKeywordConfigFlags.Constant))
				{
					return GeneratorValueTypes.Constant;
				}
				else if (dataObject.flags.IsFlagSet(WFGenDocXKeywordConfigFlags.Range))
				{
					return GeneratorValueTypes.Range;
				}
				else if (dataObject.flags.IsFlagSet(WFGenDocXKeywordConfigFlags.Code))
				{
					return GeneratorValueTypes.Code;
				}
				else if (dataObject.flags.IsFlagSet(WFGenDocXKeywordConfigFlags.DateRange))
				{
					return GeneratorValueTypes.DateRange;
				}
				return GeneratorValueTypes.Keyword;
			}
		}

		public bool PrefixSet
		{
			get { return dataObject.flags.IsFlagSet(WFGenDocXFieldConfigFlags.PrefixSet); }
		}

		public bool UseTime
		{
			get { return dataObject.flags.IsFlagSet(WFGenDocXFieldConfigFlags.UseTime); }
		}

		internal void AdjustPrefix()
		{
			// Pads with spaces on the right only when shorter: prefix "AB" with length 5 becomes
			// "AB   ", while a longer prefix is left uncut.
			if (PrefixSet && dataObject.genkeyprefixlen > dataObject.genkeyprefix.Length)
			{
				dataObject.genkeyprefix = dataObject.genkeyprefix.PadRight((int)dataObject.genkeyprefixlen);
			}
		}
	}

	internal class DocumentGeneratorFieldConfigList : DataObjectList<DocumentGeneratorFieldConfig>
	{
		public DocumentGeneratorFieldConfigList()
		{
		}
	}
}
