using System;

namespace ManagedServiceIntegrator.Framework.Messages
{
    /// <summary>
    /// This class is created to hold the data sections of a Message.
    /// the data sections may or may not exist depending on what type of message it is
    /// </summary>
    public class TaskData : Message
    {
        /// <summary>
        /// Nullable, so a message without an extract date keeps null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? ExtractDate { get; set; }
        public string Etc { get; set; }
        public string QueryOverride { get; set; }

        public TaskData() : base( 0 ) 
        {
            // Deserialized by Newtonsoft.Json
            ExtractDate = null;
            Etc = null;
            QueryOverride = null;
        }
    }
}
