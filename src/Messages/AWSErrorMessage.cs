/*
 * Holds the type and message fields of an API error body.
 */
namespace ManagedServiceIntegrator.Framework.Messages
{
    internal class AWSErrorMessage
    {
        public string errorType { get; set; }
        public string errorMessage { get; set; }
    }
}
