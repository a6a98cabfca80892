/*
 * Declares a runnable unit of work taking task data, connection string, client name and an obscure
 * flag.
 */
using ManagedServiceIntegrator.Framework.Messages;

namespace ManagedServiceIntegrator.Framework.Interfaces
{
    public interface IModule
    {
        void Run(TaskData taskData, string connString, string clientName, bool obscure);
    }
}
