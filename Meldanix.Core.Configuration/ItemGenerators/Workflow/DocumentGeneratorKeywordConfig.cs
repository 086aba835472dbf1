/*
 * Presents one stored keyword setting of a document generator as read-only properties over the row
 * in dataObject, plus a typed list for several. Besides the constant, range and prefix values it
 * carries the keyword type and currency format IDs.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Flags;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.ItemGenerators.Workflow
{
	internal class DocumentGeneratorKeywordConfig : CoreDataObjectContainerDataSourceBased<wfgendocxkeywordconfig>, IItemGenenratorConfig
	{
		/// <summary>
		/// Direct calls fail to compile because the error argument is true; this constructor leaves
		/// DataSourceName and dataObject unset.
		/// </summary>
		[Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
		public DocumentGeneratorKeywordConfig()
		{
		}

		internal DocumentGeneratorKeywordConfig(string dsn, wfgendocxkeywordconfig generator)
		{
			DataSourceName = dsn;

			dataObject = generator;
		}

		public long KeywordTypeID
		{
			get { return dataObject.keytypenum; }
		}

		public long CurrencyFormatID
		{
			get { return dataObject.currencyformatnum; }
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
			// Flags are tested in a fixed order, so a row with both Code and DateRange set reads
			// as Code. Keyword needs its own KeywordType flag here, and a row with none of the
			// five flags gives Undefined.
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
				else if (dataObject.flags.IsFlagSet(WFGenDocXKeywordConfigFlags.KeywordType))
				{
					return GeneratorValueTypes.Keyword;
				}
				return GeneratorValueTypes.Undefined;
			}
		}

		public bool PrefixSet
		{
			get { return dataObject.flags.IsFlagSet(WFGenDocXKeywordConfigFlags.PrefixSet); }
		}

		public bool UseTime
		{
			get { return dataObject.flags.IsFlagSet(WFGenDocXFieldConfigFlags.UseTime); }
		}

		internal void AdjustPrefix()
		{
			// The prefix is padded in place with trailing spaces up to genkeyprefixlen only if
			// shorter, so "X" with length 3 becomes "X  "; longer prefixes stay whole.
			if (PrefixSet && dataObject.genkeyprefixlen > dataObject.genkeyprefix.Length)
			{
				dataObject.genkeyprefix = dataObject.genkeyprefix.PadRight((int)dataObject.genkeyprefixlen);
			}
		}
	}

	internal class DocumentGeneratorKeywordConfigList : DataObjectList<DocumentGeneratorKeywordConfig>
	{
		public DocumentGeneratorKeywordConfigList()
		{
		}
	}
}
