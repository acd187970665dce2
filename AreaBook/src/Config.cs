/*
 * Holds app-wide static settings that can be reassigned: the password passed to every
 * Device.Crypto call shown here, a salt, API keys and the service URL.
 */
namespace AreaBook
{
  public static class Config
  {
    public static string Salt = "YOUR_SALT";
    public static string EncryptionPassword = "YOUR_ENCRYPTION_PASSWORD";
    public static string ParseRestAPIKey = "YOUR_PARSE_REST_API_KEY";
    public static string ParseApplicationId = "YOUR_PARSE_APPLICATION_ID";
    public static string TalvivikAPIKey = "YOUR_TALVIVIK_API_KEY";
    public static string BugSnagAPIKey = "YOUR_BUGSNAG_API_KEY";
    public static string ServiceUrl = "YOUR_SERVICE_URL";
  }
}
