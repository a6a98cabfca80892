using Newtonsoft.Json;
using ManagedServiceIntegrator.Framework.Interfaces;

namespace ManagedServiceIntegrator.Framework.Messages
{
    /// <summary>
    /// This class is used to serialize and deserialize a JSON message that tells the service what it should do.
    /// </summary>
    public class Message : IMessage
    {
        public int ClientId { get; set; }

        public int TaskId { get; set; }

        public int ExecutionTime { get; set; }

        /// <summary>
        /// Written and read under the JSON key "Name", not "TaskType".
        /// </summary>
        [JsonProperty("Name")]
        public string TaskType { get; set; }

        /// <summary>
        /// ClientId defaults to 0; TaskType starts null, TaskId and ExecutionTime 0.
        /// </summary>
        public Message(int clientId = 0)
        {
            ClientId = clientId;
            TaskType = null;
            TaskId = 0;
            ExecutionTime = 0;
        }

        /// <summary>
        /// Null properties are written too, since no null handling is set.
        /// </summary>
        public string ToJSON() { return JsonConvert.SerializeObject(this); }
    }
}
