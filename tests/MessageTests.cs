/*
 * Checks the JSON shape of the message classes with Newtonsoft.Json. A service message's Name
 * field fills TaskData.TaskType, and ToJSON writes TaskType back as Name beside ClientId. Test
 * serializes fixed Name and Email values.
 */
using ManagedServiceIntegrator.Framework.Messages;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using Xunit;

namespace ManagedServiceIntegrator.Framework.Tests
{
    public class MessageTests
    {
        [Fact]
        public void TaskDataReadsTheServicesMessage()
        {
            var task = JsonConvert.DeserializeObject<TaskData>(
                "{\"ClientId\":5,\"TaskId\":9,\"Name\":\"Extract\",\"ExtractDate\":\"2026-12-01T00:00:00\",\"QueryOverride\":\"select 1\"}");

            // ExtractDate is nullable, so .Value compares the DateTime itself; all five fields go
            // in one tuple so a failure shows them together.
            Assert.Equal((5, 9, "Extract", new DateTime(2026, 12, 1), "select 1"),
                         (task.ClientId, task.TaskId, task.TaskType, task.ExtractDate.Value, task.QueryOverride));
        }

        [Fact]
        public void ToJSONWritesTaskTypeAsNameAndTheTestsFields()
        {
            var message = JObject.Parse(new Message(5) { TaskType = "Extract" }.ToJSON());
            var test = JObject.Parse(new Test().ToJSON());

            Assert.Equal(("Extract", 5), ((string)message["Name"], (int)message["ClientId"]));
            Assert.Equal(("testing", "testing@testme.example"), ((string)test["Name"], (string)test["Email"]));
        }
    }
}
