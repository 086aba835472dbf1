/*
 * A disposable scope that can be committed and hands out a DataOperation for work inside it.
 */
using Meldanix.Data.Legacy;
using System;

namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    public interface ITransactionScope : IDisposable
    {
        void Commit();
        DataOperation GetScopedDataOperation();

    }
}
