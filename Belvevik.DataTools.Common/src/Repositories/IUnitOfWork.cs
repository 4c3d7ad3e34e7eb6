/*
 * Transaction control: begin a transaction, check whether one is open, commit or roll back. The
 * unit of work is also disposable.
 */
using System;

namespace Belvevik.DataTools.Common.Repositories
{
    public interface IUnitOfWork : IDisposable
    {
        void BeginTransaction();
        bool HasTransaction();
        void Commit();
        void Rollback();
    }
}
