/*
 * Runs Aws against the in-process MSI API stub server and the Cognito stub. The static constructor
 * starts the server on a free loopback port and points MSI_API_URL at it before any test runs.
 * Each test then signs in and checks the answers and error messages of sign-in, Put and Post.
 */
using Amazon.CognitoIdentityProvider;
using ManagedServiceIntegrator.Framework.Messages;
using MsiApi;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace ManagedServiceIntegrator.Framework.Tests
{
    // Every test that touches Aws stays here: Aws reads MSI_API_URL once a process.
    public class AwsTests
    {
        static AwsTests()
        {
            // Binding port 0 makes the OS pick a free port, which is read back and released so the
            // stub server can take it; MSI_API_URL gets the same address without the trailing
            // slash.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            MsiApiServer.Start($"http://127.0.0.1:{port}/msi/");
            Environment.SetEnvironmentVariable("MSI_API_URL", $"http://127.0.0.1:{port}/msi");
        }

        [Fact]
        public async Task SetCognitoTokenSetsTheNewUsersPasswordThenChecksIt()
        {
            // The first call finds no password for new-user, so the stub sets this one; the second
            // passes only if it was kept, and a different password must then fail.
            await Aws.SetCognitoToken("new-user", "first-pass");
            await Aws.SetCognitoToken("new-user", "first-pass");

            await Assert.ThrowsAsync<NotAuthorizedException>(() => Aws.SetCognitoToken("new-user", "wrong-pass"));
        }

        [Fact]
        public async Task PutStoresTheMessageAndAnswersItsETag()
        {
            await Aws.SetCognitoToken("putter", "s3cret");
            string body = new TaskData { ClientId = 11, TaskType = "Extract" }.ToJSON();
            string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(body))).ToLowerInvariant();

            Assert.Equal($"{{\"ETag\":\"{md5}\"}}", Aws.Put("tasks", "11", body));
            // An empty file name leaves the stub server's last path part empty, so it answers 404,
            // expected here as NotFound.
            Assert.Equal("Put Failed: NotFound", Assert.Throws<Exception>(() => Aws.Put("tasks", "", body)).Message);
        }

        [Fact]
        public async Task PostAnswersTheStoredTaskNullOrTheLambdasError()
        {
            await Aws.SetCognitoToken("poster", "s3cret");
            var task = new TaskData { ClientId = 12, TaskId = 3, TaskType = "Extract", ExtractDate = new DateTime(2026, 12, 1), QueryOverride = "select 1" };
            Aws.Put("tasks", "12", task.ToJSON());

            var read = JsonConvert.DeserializeObject<TaskData>(Aws.Post("tasks", new Message(12).ToJSON()));
            Assert.Equal((12, 3, "Extract", task.ExtractDate, "select 1"), (read.ClientId, read.TaskId, read.TaskType, read.ExtractDate, read.QueryOverride));
            Assert.Equal("null", Aws.Post("tasks", new Message(13).ToJSON()));
            // The stub server answers errorType and errorMessage whenever it can't read ClientId
            // from the body, and an empty resource gets 404.
            Assert.StartsWith("Lambda Error: ", Aws.Post("tasks"));
            Assert.Equal("Post Failed: NotFound", Assert.Throws<Exception>(() => Aws.Post("")).Message);
        }
    }
}
