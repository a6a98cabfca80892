/*
 * Abstract base for repositories: it meets IDataRepository through an abstract GetAll and gives
 * subclasses a stopwatch and a PreviousExecutionTime that only they can set.
 */
using ManagedServiceIntegrator.Framework.Messages;
using System.Collections.Generic;
using ManagedServiceIntegrator.Framework.Interfaces;
using System.Diagnostics;

namespace ManagedServiceIntegrator.Framework.Repositories
{
    public abstract class BaseRepository<T> : IDataRepository<T>
    {
        protected Stopwatch timer { get; set; }

       public abstract IEnumerable<T> GetAll();
       
        public int PreviousExecutionTime { get; protected set; }

        public BaseRepository()
        {
            timer = new Stopwatch();
        }
    }
}
