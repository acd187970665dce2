/*
 * Handles the signed-in user: signing in through the service, caching the user locally, clearing
 * local data, and checking whether a stored login is still recent. After the service accepts the
 * credentials, SignIn loads the user, unit, households, callings and history in turn, filling the
 * local store. GetCurrentUser and Validate depend on the stored user. Validate also depends on a
 * last-login date kept in the application properties.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvivik.Analytics.Portable;
using Xamarin.Forms;

namespace AreaBook
{
    public static class UserBL
    {
        public static void ClearDatabase()
        {
            SharedDAL.TruncateAll();
            SharedSAL.ClearCookies();
            if (Application.Current.Properties.ContainsKey(Strings.LastLoginDateKey))
            {
                Application.Current.Properties.Remove(Strings.LastLoginDateKey);
            }

            if (Application.Current.Properties.ContainsKey(Strings.UsernameKey))
            {
                Application.Current.Properties.Remove(Strings.UsernameKey);
            }
        }

        public static async Task<bool> SignIn(string username, string password, bool persistUserName)
        {
            var timedEvent = new TimedEvent("SignIn");
            try
            {
                bool success = await UserSAL.SignIn(username, password);
                if (!success)
                {
                    // A rejected sign-in throws before the username is saved or anything is
                    // loaded, and the finally block still ends the timed event.
                    throw new BLException(Strings.InvalidCredentials);
                }

                if (persistUserName)
                {
                    Application.Current.Properties[Strings.UsernameKey] = username;
                }
                else
                {
                    // Choosing not to persist also removes any username saved by an earlier
                    // sign-in.
                    Application.Current.Properties.Remove(Strings.UsernameKey);
                }

                // These run in order once the service has accepted the credentials.
                User user = await UserBL.GetCurrentUser();
                Unit unit = await UnitBL.GetCurrentUnit();
                await HouseholdsBL.GetAll(unit.Id);
                await CallingsBL.GetAll(unit.Id);
                await RecordsBL.GetHistory(user);

                // The Talvivik timed event is finished in the finally block, so it ends even when a
                // step throws.
                return success;
            }
            finally
            {
                timedEvent.EndEvent();
            }
        }

        /// <summary>
        /// Returns the stored user. When the store is empty, it fetches the details from the
        /// service, keeps only IndividualId as the user's Id, stores that through UserDAL.Refresh
        /// and returns what Refresh gives back. A service failure becomes a BLException with the
        /// invalid-credentials message.
        /// </summary>
        public static async Task<User> GetCurrentUser()
        {
            User user = UserDAL.Get();
            if (user == null)
            {
                try
                {
                    var userDetailsDto = await UserSAL.GetCurrentUser();
                    user = new User();
                    user.Id = userDetailsDto.IndividualId;
                    user = UserDAL.Refresh(user);
                }
                catch (SALException ex)
                {
                    throw new BLException(AreaBook.Strings.InvalidCredentials, ex);
                }
            }
            return user;
        }

        public static User GetLocalUser()
        {
            return UserDAL.Get();
        }

        /// <summary>
        /// True only when a user is stored and the last-login date is no more than three months
        /// old; a missing user or date gives false. The stored value must be a string that
        /// DateTime.Parse accepts, or it throws. AddMonths keeps the day unless the target month is
        /// shorter, so a login on the 31st stays valid until the 30th of a 30-day month three
        /// months later.
        /// </summary>
        public static bool Validate()
        {
            bool auth = false;
            User user = GetLocalUser();
            if (user != null)
            {
                if (Application.Current.Properties.ContainsKey(Strings.LastLoginDateKey))
                {
                    string dateStr = Application.Current.Properties[Strings.LastLoginDateKey] as string;
                    DateTime date = DateTime.Parse(dateStr);
                    DateTime now = DateTime.Now;
                    auth = (date.AddMonths(3) >= now);
                }
            }
            return auth;
        }
    }
}
