/*
 * Signs in to Cognito with the command-line user name and passphrase, stores one Extract task for
 * client 1 under tasks, then posts messages for clients 1 and 2 to that resource. It prints each
 * answer, appends it to the log, and finally prints the whole log.
 */
using ManagedServiceIntegrator.Framework.Messages;
using System;
using System.Threading.Tasks;

namespace ManagedServiceIntegrator.Framework.Example
{
    public static class Program
    {
        // Usage: dotnet run --project example -- USERNAME PASSPHRASE (MSI_API_URL points at the MSI API)
        public static async Task Main(string[] args)
        {
            await Aws.SetCognitoToken(args[0], args[1]);

            var task = new TaskData { ClientId = 1, TaskId = 1, TaskType = "Extract", ExtractDate = DateTime.Today };
            // Array initializers run in order, so the Put completes before either Post.
            string[] results =
            {
                Aws.Put("tasks", "1", task.ToJSON()),
                Aws.Post("tasks", new Message(1).ToJSON()),
                Aws.Post("tasks", new Message(2).ToJSON())
            };

            foreach (string result in results)
            {
                Console.WriteLine(result);
                Log.Write(result + Environment.NewLine);
            }

            Console.WriteLine(Log.GetText());
        }
    }
}
