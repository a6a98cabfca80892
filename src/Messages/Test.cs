/*
 * A Message subclass with Name and Email properties, both preset to fixed test values that
 * deserialized JSON can overwrite.
 */
namespace ManagedServiceIntegrator.Framework.Messages
{
    public class Test : Message
    {
        public string Name { get; set; }
        public string Email { get; set; }

        public Test() :
            base(0)
        {
            // Deserialized by Newtonsoft.Json
            Name = "testing";
            Email = "testing@testme.example";
        }
    }
}
