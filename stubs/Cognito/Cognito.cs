// Stand-in for the AWS Cognito SDK (AWSSDK.CognitoIdentityProvider and Amazon.Extensions.CognitoAuthentication),
// which no package registry serves here: an in-process user pool, with no network and no SRP arithmetic.
using Amazon;
using Amazon.CognitoIdentityProvider;
using Amazon.Runtime;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Amazon.CognitoIdentityProvider
{
    public class AmazonCognitoIdentityProviderClient
    {
        // user name -> password, and session -> user name
        internal readonly Dictionary<string, string> Passwords = new Dictionary<string, string>();
        internal readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();

        /// <summary>
        /// Credentials and region are ignored in this stub; the real client uses them to sign and
        /// route its calls to Cognito.
        /// </summary>
        public AmazonCognitoIdentityProviderClient(AWSCredentials credentials, RegionEndpoint region)
        {
        }
    }

    public static class ChallengeNameType
    {
        public const string NEW_PASSWORD_REQUIRED = "NEW_PASSWORD_REQUIRED";
    }

    public class AuthenticationResultType
    {
        public string IdToken { get; set; }
    }

    public class NotAuthorizedException : AmazonServiceException
    {
        public NotAuthorizedException(string message) : base(message)
        {
        }
    }
}

namespace Amazon.Extensions.CognitoAuthentication
{
    public class CognitoUserPool
    {
        public CognitoUserPool(string poolID, string clientID, AmazonCognitoIdentityProviderClient provider)
        {
        }
    }

    public class InitiateSrpAuthRequest
    {
        public string Password { get; set; }
    }

    public class RespondToNewPasswordRequiredRequest
    {
        public string NewPassword { get; set; }
        public string SessionID { get; set; }
    }

    public class AuthFlowResponse
    {
        public string SessionID { get; set; }
        public string ChallengeName { get; set; }
        public AuthenticationResultType AuthenticationResult { get; set; }
    }

    public class CognitoUser
    {
        private readonly string _userID;
        private readonly AmazonCognitoIdentityProviderClient _provider;

        public CognitoUser(string userID, string clientID, CognitoUserPool pool, AmazonCognitoIdentityProviderClient provider)
        {
            _userID = userID;
            _provider = provider;
        }

        /// <summary>
        /// The real method runs the SRP exchange with Cognito, which refuses an unknown user name;
        /// this stub starts a new-password challenge for an unknown name and checks a known one by
        /// plain string comparison.
        /// </summary>
        public Task<AuthFlowResponse> StartWithSrpAuthAsync(InitiateSrpAuthRequest request)
        {
            if (!_provider.Passwords.TryGetValue(_userID, out string password))
            {
                // A user the pool has not seen was just created by an administrator: it must set its password.
                string session = Guid.NewGuid().ToString("N");
                _provider.Sessions[session] = _userID;
                return Task.FromResult(new AuthFlowResponse
                {
                    SessionID = session,
                    ChallengeName = ChallengeNameType.NEW_PASSWORD_REQUIRED
                });
            }

            if (password != request.Password)
                throw new NotAuthorizedException("Incorrect username or password.");

            return Task.FromResult(Authenticated());
        }

        public Task<AuthFlowResponse> RespondToNewPasswordRequiredAsync(RespondToNewPasswordRequiredRequest request)
        {
            if (request.SessionID == null || !_provider.Sessions.TryGetValue(request.SessionID, out string user) || user != _userID)
                throw new NotAuthorizedException("Invalid session for the user.");

            _provider.Sessions.Remove(request.SessionID);
            _provider.Passwords[_userID] = request.NewPassword;
            return Task.FromResult(Authenticated());
        }

        /// <summary>
        /// A real IdToken is a signed JWT; this stub hands out a random hex GUID.
        /// </summary>
        private static AuthFlowResponse Authenticated()
        {
            return new AuthFlowResponse
            {
                AuthenticationResult = new AuthenticationResultType { IdToken = Guid.NewGuid().ToString("N") }
            };
        }
    }
}
