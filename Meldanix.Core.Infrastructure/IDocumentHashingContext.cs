/*
 * Declares insert, update and lookup of dochash records by item, revision and file type.
 * SustainedConnection returns an IDisposable that the caller disposes.
 */
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IDocumentHashingContext
    {
        bool Insert(dochash dh);
        long UpdateHash(long itemNum, long revNum, long fileTypeNum, long userNum, DateTime date, string hash);
        IEnumerable<dochash> GetHash(long itemNum, long revNum, long fileTypeNum);
        IDisposable SustainedConnection(); 
    }
}
