/*
 * Signs a user in to a Cognito user pool with SRP and keeps the resulting ID token in a static
 * field. That token and an API key then go as headers on the PUT and POST requests sent to an HTTP
 * API. SetCognitoToken must finish before Put or Post, or their Authorization header is an empty
 * string. Put returns the raw response body. Post returns a JSON-decoded string, or a Lambda error
 * message when decoding throws.
 */
using Amazon.CognitoIdentityProvider;
using Amazon.Extensions.CognitoAuthentication;
using Amazon.Runtime;
using ManagedServiceIntegrator.Framework.Messages;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Security.Authentication;
using System.Threading.Tasks;

namespace ManagedServiceIntegrator.Framework
{
    public static class Aws
    {
        /// <summary>
        /// Base address of the API, taken from MSI_API_URL when that variable is set.
        /// </summary>
        private static readonly string Url = Environment.GetEnvironmentVariable("MSI_API_URL") ?? "https://msi-api.dev.example/msi";

        /// <summary>
        /// Values are read by name; looking up any other name throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, string> Key = new Dictionary<string, string>
        {
            {"PoolId", "YOUR_POOL_ID"},
            {"AppClientId", "YOUR_APP_CLIENT_ID"},
            {"ApiKey", "YOUR_API_KEY"}
        };

        /// <summary>
        /// One client, fixed to the us-east-2 region and built with anonymous credentials, is
        /// shared by every sign-in.
        /// </summary>
        private static readonly AmazonCognitoIdentityProviderClient Provider
                           = new AmazonCognitoIdentityProviderClient(new AnonymousAWSCredentials(),
                                                                     Amazon.RegionEndpoint.USEast2);

        /// <summary>
        /// ID token of the last successful sign-in, shared by all callers.
        /// </summary>
        private static string _idToken = "";

        #region Public Methods

        public static async Task SetCognitoToken(string username, string passphrase)
        {
            var userPool = new CognitoUserPool(Key["PoolId"], Key["AppClientId"], Provider);
            var user = new CognitoUser(username, Key["AppClientId"], userPool, Provider);

            var authRequest = new InitiateSrpAuthRequest
            {
                Password = passphrase
            };

            var authResponse = await user.StartWithSrpAuthAsync(authRequest).ConfigureAwait(false);

            // A user signing in with a temporary password gets this challenge; the same passphrase
            // is set as the permanent password, and the session ID ties the reply to the
            // challenge.
            if (authResponse.ChallengeName == ChallengeNameType.NEW_PASSWORD_REQUIRED)
            {
                authResponse = await user.RespondToNewPasswordRequiredAsync(
                                        new RespondToNewPasswordRequiredRequest
                                        {
                                            NewPassword = passphrase,
                                            SessionID = authResponse.SessionID
                                        });
            }

            // If any other challenge comes back, AuthenticationResult is null, this line throws,
            // and the previous token stays in place.
            _idToken = authResponse.AuthenticationResult.IdToken;
        }

        public static string Put(string resource, string fileName, string message = "")
        {
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("x-api-key", Key["ApiKey"]);
            client.DefaultRequestHeaders.Add("Authorization", _idToken);

            // For example, resource "reports" and file "a.csv" give {Url}/s3/reports/a.csv.
            Task<HttpResponseMessage> httpResponse = client.PutAsync($"{Url}/s3/{resource}/{fileName}", new StringContent(message));
            httpResponse.Wait();

            Task<string> jsonResult = httpResponse.Result.Content.ReadAsStringAsync();
            jsonResult.Wait();

            // The body is read before disposal, and the status is checked afterwards.
            client.Dispose();

            // Any status but 200, other 2xx codes included, throws with only the status code.
            if (httpResponse.Result.StatusCode != HttpStatusCode.OK)
                throw new Exception($"Put Failed: {httpResponse.Result.StatusCode}");

            return jsonResult.Result;
        }

        public static string Post(string resource, string message = "")
        {
            var client = new HttpClient
            {
                DefaultRequestHeaders =
                {
                    {"x-api-key", Key["ApiKey"]},
                    {"Authorization", _idToken}
                }
            };
            
            Task<HttpResponseMessage> httpResponse = client.PostAsync($"{Url}/{resource}", new StringContent(message));
            httpResponse.Wait();

            if (httpResponse.Result.StatusCode != HttpStatusCode.OK)
                throw new Exception($"Post Failed: {httpResponse.Result.StatusCode}");

            Task<string> jsonResult = httpResponse.Result.Content.ReadAsStringAsync();
            jsonResult.Wait();

            client.Dispose();

            try
            {
                // The body must be a JSON string literal; for example, "{}" decodes to {}, and the
                // replace below turns it into null.
                string response = JsonConvert.DeserializeObject<string>(jsonResult.Result);

                return response.Replace("{}", "null");
            }
            catch (Exception)
            {
                // Reached when the body is not a JSON string, such as an object with errorType and
                // errorMessage.
                var json = JsonConvert.DeserializeObject<AWSErrorMessage>(jsonResult.Result);
                return "Lambda Error: " + json.errorMessage;
            }
        }

        #endregion
    }
}
