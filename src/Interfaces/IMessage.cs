/*
 * Declares a message that can render itself as a JSON string.
 */
namespace ManagedServiceIntegrator.Framework.Interfaces
{
    public interface IMessage
    {
        string ToJSON();
    }
}
