/*
 * Builds a list of keyword records in a session from a keyword type container and a set of
 * keywords.
 */
using System.Collections.Generic;
using Meldanix.Keywords;

namespace Meldanix.ContentComposer
{
	public interface ICoreAbsKeywordRecordProvider
	{
		ICoreObjectList<IKeywordRecord> CreateRecordListFromKeywordListFillRecordsWithBlankKeywords( ISession session, IKeywordTypeContainer keywordTypeContainer, IEnumerable<IKeyword> keywords );
	}
}
