/*
 * Declares a source that returns every item of type T in one call.
 */
using System.Collections.Generic;

namespace ManagedServiceIntegrator.Framework.Interfaces
{
    public interface IDataRepository<T>
    {
        IEnumerable<T> GetAll();
    }
}
