/*
 * Holds the app's fixed user-facing texts, the keys under which values are stored in
 * Application.Current.Properties, and the theme colors. FromList builds the inside of a JSON array
 * from a list of strings.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace AreaBook
{
    /// <summary>
    /// The app's texts, and the keys it stores under in Application.Current.Properties.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// These are keys into Application.Current.Properties. Renaming one leaves any value saved
        /// under the old key unread, because the stored dictionary is looked up by key.
        /// </summary>
        public const string PinKey = "Pin";
        public const string UsernameKey = "Username";
        public const string LastLoginDateKey = "LastLoginDate";

        /// <summary>
        /// The compiler copies each const into the code that uses it, so a changed text reaches
        /// other assemblies only when they are rebuilt.
        /// </summary>
        public const string About = "About";
        public const string AddRecord = "Add Record";
        public const string AllAuxilliaryPresidencies = "All Ward Council Presidencies";
        public const string AnErrorOccurred = "An Error Occurred";
        public const string AreYouSure = "Are you sure you want to delete this record?";
        public const string Bishopric = "Bishopric";
        public const string Cancel = "Cancel";
        public const string CannotViewOwnRecord = "You cannot view the records of your own household.";
        public const string ConfirmPin = "Confirm PIN";
        public const string ContactUs = "Contact Us";
        public const string ContactWCToRemoveTheRecord = "Please contact a ward council member to remove this record.";
        public const string CreatePin = "Create PIN";
        public const string Delete = "Delete";
        public const string Directory = "Directory";
        public const string Enter = "Enter";
        public const string EnterPin = "Enter PIN";
        public const string FetchingRecords = "Fetching records";
        public const string History = "History";
        public const string Incorrect = "Incorrect";
        public const string InternetConnectionError = "Could not reach the service. Please check your internet connection.";
        public const string InvalidCredentials = "The username or password is incorrect.";
        public const string InvalidRecord = "Invalid Record";
        public const string JustMe = "Just Me";
        public const string LockoutDuration = "Too many incorrect PINs. Please sign in with your password.";
        public const string Menu = "Menu";
        public const string MustAddText = "Please enter the record's text.";
        public const string MustConfirmPin = "Please confirm your PIN.";
        public const string MustCreatePin = "Please create a PIN.";
        public const string NoRecords = "No Records";
        public const string Ok = "OK";
        public const string OnlyWCMembersAllowed = "Only Ward Council Members Allowed";
        public const string Password = "Password";
        public const string Visibility = "Who may see this record";
        public const string PinsDontMatch = "The PIN is incorrect.";
        public const string PinsMustBeOfLength = "PINs must be 4 digits long.";
        public const string PinsMustMatch = "The PINs must match.";
        public const string ReadyToSync = "Ready to Sync?";
        public const string Record = "Record";
        public const string RecordNotCreated = "The record could not be created. Please try again.";
        public const string RecordNotDeleted = "The record could not be deleted. Please try again.";
        public const string Refresh = "Refresh";
        public const string RemovingRecord = "Removing record";
        public const string RememberUsername = "Remember Username";
        public const string ResetPin = "Reset PIN";
        public const string Save = "Save";
        public const string SavingRecord = "Saving record";
        public const string Search = "Search by name";
        public const string SignIn = "Sign In";
        public const string SignOut = "Sign Out";
        public const string SigningIn = "Signing in";
        public const string Sync = "Sync";
        public const string Syncing = "Syncing";
        public const string ThisMayTakeAwhile = "... this may take a while";
        public const string ThisWillRequireResigningIn = "Syncing the directory requires signing in again.";
        public const string Username = "Username";
        public const string WardCouncil = "Ward Council";
        public const string YouMustEnterAValueInEveryField = "You must enter a value in every field.";

        /// <summary>
        /// Quotes each item for a JSON array: a, b gives "a","b".
        /// </summary>
        public static string FromList(List<string> list)
        {
            // No item is escaped, so items must hold no quote or backslash. Example: a and b give
            // "a","b", and the caller adds the brackets. An empty list gives an empty string, and
            // a null list throws ArgumentNullException from Select.
            return string.Join(",", list.Select(s => "\"" + s + "\""));
        }
    }

    public static class Colors
    {
        /// <summary>
        /// These are static readonly rather than const, because Color is a struct, which cannot be
        /// a constant. Each value is built once, when the type is first used.
        /// </summary>
        public static readonly Color ThemePrimary = Color.FromHex("#1E88E5");
        public static readonly Color ThemeSecondary = Color.Gray;
    }
}
