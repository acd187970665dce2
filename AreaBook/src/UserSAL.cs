using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace AreaBook
{
    public static class UserSAL
    {
        /// <summary>
        /// False when the service refuses the credentials or can't be reached; the service keeps the session in a cookie.
        /// </summary>
        public static async Task<bool> SignIn(string username, string password)
        {
            try
            {
                var response = await SharedSAL.Post<JObject>(SharedSAL.EndpointSignIn, new { username, password });
                return response.Value<bool>("good");
            }
            catch (SALException)
            {
                return false;
            }
        }

        public static Task<UserDetailDTO> GetCurrentUser()
        {
            return SharedSAL.Get<UserDetailDTO>(SharedSAL.EndpointCurrentUser);
        }
    }
}
