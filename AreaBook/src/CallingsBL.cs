/*
 * Groups ward callings by organization and leadership level, and answers questions about a user's
 * calling. Each group method casts a fixed set of Position values to int and lets CallingsDAL.Get
 * pick the stored callings whose Id matches one of them. PEC, WardCouncil and AllAuxilliaries each
 * append the next smaller group, so each level contains the ones below it. The user queries take
 * the first stored calling whose IndividualId equals the user's Id and compare its position Id
 * with a group. Until GetAll(unitNumber) has filled the store, every query sees no callings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace AreaBook
{
    public static class CallingsBL
    {
        public static List<Calling> Bishopric()
        {
            // Ids are boxed ints in an object array because CallingsDAL.Get takes object[] and
            // compares each one with the int parsed from a calling's Id.
            object[] ids =
            {
                (int)Position.Bishop, (int)Position.BishopFirst, (int)Position.BishopSecond,
                (int)Position.WardClerk, (int)Position.ExecutiveSecretary
            };
            return CallingsDAL.Get(ids);
        }

        public static List<Calling> PEC()
        {
            object[] ids = { (int)Position.HPGroupLeader, (int)Position.EQPresident, (int)Position.YMPresident, (int)Position.MissionLeader };
            List<Calling> callings = CallingsDAL.Get(ids);
            // Appending Bishopric gives the 4 listed positions plus the 5 bishopric ones, 9
            // positions in all.
            callings.AddRange(Bishopric());
            return callings;
        }

        public static List<Calling> WardCouncil()
        {
            object[] ids = { (int)Position.RSPresident, (int)Position.PMPresident, (int)Position.SSPresident, (int)Position.YWPresident };
            List<Calling> callings = CallingsDAL.Get(ids);
            // With PEC appended, WardCouncil spans 13 positions: its 4 presidents plus PEC's 9.
            callings.AddRange(PEC());
            return callings;
        }

        public static List<Calling> AllAuxilliaries()
        {
            object[] ids =
            {
                (int)Position.HPGroupFirst, (int)Position.HPGroupSecond, (int)Position.HPGroupSecretary,
                (int)Position.EQPresFirst, (int)Position.EQPresSecond, (int)Position.EQPresSecretary,
                (int)Position.RSPresFirst, (int)Position.RSPresSecond, (int)Position.RSPresSecretary,
                (int)Position.PMPresFirst, (int)Position.PMPresSecond, (int)Position.PMPresSecretary,
                (int)Position.SSPresFirst, (int)Position.SSPresSecond, (int)Position.SSPresSecretary,
                (int)Position.YMPresFirst, (int)Position.YMPresSecond, (int)Position.YMPresSecretary,
                (int)Position.YWPresFirst, (int)Position.YWPresSecond, (int)Position.YWPresSecretary,
                (int)Position.MembershipClerk
            };
            List<Calling> callings = CallingsDAL.Get(ids);
            // The 22 listed positions plus WardCouncil's 13 make 35, so this list holds every
            // calling of the lower levels as well.
            callings.AddRange(WardCouncil());
            return callings;
        }

        public static List<Calling> EldersQuorum()
        {
            object[] ids = { (int)Position.EQPresident, (int)Position.EQPresFirst, (int)Position.EQPresSecond, (int)Position.EQPresSecretary };
            return CallingsDAL.Get(ids);
        }

        public static List<Calling> HighPriestsGroup()
        {
            object[] ids = { (int)Position.HPGroupLeader, (int)Position.HPGroupFirst, (int)Position.HPGroupSecond, (int)Position.HPGroupSecretary };
            return CallingsDAL.Get(ids);
        }

        public static List<Calling> ReliefSociety()
        {
            object[] ids = { (int)Position.RSPresident, (int)Position.RSPresFirst, (int)Position.RSPresSecond, (int)Position.RSPresSecretary };
            return CallingsDAL.Get(ids);
        }

        public static List<Calling> Primary()
        {
            object[] ids = { (int)Position.PMPresident, (int)Position.PMPresFirst, (int)Position.PMPresSecond, (int)Position.PMPresSecretary };
            return CallingsDAL.Get(ids);
        }

        public static List<Calling> YoungMen()
        {
            object[] ids = { (int)Position.YMPresident, (int)Position.YMPresFirst, (int)Position.YMPresSecond, (int)Position.YMPresSecretary };
            return CallingsDAL.Get(ids);
        }

        public static List<Calling> YoungWomen()
        {
            object[] ids = { (int)Position.YWPresident, (int)Position.YWPresFirst, (int)Position.YWPresSecond, (int)Position.YWPresSecretary };
            return CallingsDAL.Get(ids);
        }

        public static List<Calling> SundaySchool()
        {
            object[] ids = { (int)Position.SSPresident, (int)Position.SSPresFirst, (int)Position.SSPresSecond, (int)Position.SSPresSecretary };
            return CallingsDAL.Get(ids);
        }

        public static List<Calling> WardMissionary()
        {
            // Only one position is asked for, so the list is empty when no stored calling has it.
            object[] ids = { (int)Position.MissionLeader };
            return CallingsDAL.Get(ids);
        }

        /// <summary>
        /// Picks a summary string from the count alone: exactly 1 gives JustMe, more than 30 gives
        /// AllAuxilliaryPresidencies, 11 to 30 gives WardCouncil, and anything else, including 0
        /// and 2 to 10, gives Bishopric. With one calling per position the thresholds fall between
        /// the group sizes above (5, 13 and 35), so 13 ids give WardCouncil and 35 give
        /// AllAuxilliaryPresidencies.
        /// </summary>
        public static string IdsToSummaryString(List<string> ids)
        {
            var summary = Strings.Bishopric;
            if (ids.Count == 1)
            {
                summary = Strings.JustMe;
            }
            else if (ids.Count > 30)
            {
                summary = Strings.AllAuxilliaryPresidencies;
            }
            else if (ids.Count > 10)
            {
                summary = Strings.WardCouncil;
            }
            return summary;
        }

        /// <summary>
        /// Returns the stored callings and calls the service only when the store is empty. Unlike
        /// HouseholdsBL.GetAll there is no forced sync, so this method never refetches while any
        /// calling is stored. RefreshAll replaces the stored callings with the fetched list and
        /// re-reads it. A service failure surfaces as a BLException with the connection-error
        /// message and the SALException as its inner exception.
        /// </summary>
        public static async Task<List<Calling>> GetAll(string unitNumber)
        {
            List<Calling> callings = CallingsDAL.GetAll();
            if (callings == null || callings.Count == 0)
            {
                try
                {
                    callings = await CallingsSAL.GetAll(unitNumber);
                    callings = CallingsDAL.RefreshAll(callings);
                }
                catch (SALException ex)
                {
                    throw new BLException(AreaBook.Strings.InternetConnectionError, ex);
                }
            }
            return callings;
        }

        /// <summary>
        /// When a user holds several callings, only the first row the store returns counts; the
        /// result is null when none matches.
        /// </summary>
        public static Calling GetUserCalling(User user)
        {
            return CallingsDAL.GetAll().Where(c => c.IndividualId == user.Id).FirstOrDefault();
        }

        /// <summary>
        /// Membership is decided by position: the result is true when the organization list has a
        /// calling with the same Id as the user's first calling. A user with no calling gets false.
        /// </summary>
        public static bool IsUserMemberOfOrganization(User user, List<Calling> organization)
        {
            var userCalling = CallingsDAL.GetAll().Where(c => c.IndividualId.Equals(user.Id)).FirstOrDefault();
            Calling callingInOrganization = null;
            if (userCalling != null)
            {
                callingInOrganization = organization.Where(c => c.Id.Equals(userCalling.Id)).FirstOrDefault();
            }

            return callingInOrganization != null;
        }

        /// <summary>
        /// True only when the user's first calling is one of the 12 Relief Society, Young Women or
        /// Primary presidency positions listed. A user with no calling, or with any other calling,
        /// gets false.
        /// </summary>
        public static bool IsUserFemale(User user)
        {
            object[] auxIds =
            {
                (int)Position.RSPresident, (int)Position.RSPresFirst, (int)Position.RSPresSecond, (int)Position.RSPresSecretary,
                (int)Position.YWPresident, (int)Position.YWPresFirst, (int)Position.YWPresSecond, (int)Position.YWPresSecretary,
                (int)Position.PMPresident, (int)Position.PMPresFirst, (int)Position.PMPresSecond, (int)Position.PMPresSecretary
            };
            List<Calling> femaleCalling = CallingsDAL.Get(auxIds);

            var userCalling = CallingsDAL.GetAll().Where(c => c.IndividualId.Equals(user.Id)).FirstOrDefault();
            Calling organization = null;

            if (userCalling != null)
            {
                organization = femaleCalling.Where(c => c.Id.Equals(userCalling.Id)).FirstOrDefault();
            }

            return organization != null;
        }

        /// <summary>
        /// Maps a permission level to its calling group. The higher levels reuse the nested group
        /// methods above.
        /// </summary>
        public static List<Calling> GetAll(PermissionLevel level)
        {
            List<Calling> levelGroup = new List<Calling>();

            switch (level)
            {
                case PermissionLevel.JustMe:
                    // .Result blocks the caller until GetCurrentUser finishes, and the single item
                    // is null when the user holds no calling.
                    levelGroup = new List<Calling>{ GetUserCalling(UserBL.GetCurrentUser().Result) };                
                    break;
                case PermissionLevel.Bishopric:
                    levelGroup = CallingsBL.Bishopric();                
                    break;
                case PermissionLevel.WardCouncil:
                    levelGroup = CallingsBL.WardCouncil();
                    break;
                case PermissionLevel.AllWardCouncilPresidencies:
                    levelGroup = CallingsBL.AllAuxilliaries();
                    break;
                // Any other level returns the empty list created above.
                default:
                    break;
            }
            return levelGroup;
        }

        /// <summary>
        /// Tests the groups in the written order and returns the first name that matches, or
        /// "Unknown". These nine groups share no position, so the user's calling can match at most
        /// one of them. Each test reads the store twice: once for the group and once for the user's
        /// calling.
        /// </summary>
        public static string GetOrganization(User user, Calling calling)
        {
            string org = "Unknown";
            if (IsUserMemberOfOrganization(user, Bishopric()))
            {
                org = "Bishopric";
            }
            else if (IsUserMemberOfOrganization(user, HighPriestsGroup()))
            {
                org = "High Priests";
            }
            else if (IsUserMemberOfOrganization(user, EldersQuorum()))
            {
                org = "Elders Quorum";
            }
            else if (IsUserMemberOfOrganization(user, ReliefSociety()))
            {
                org = "Relief Society";
            }
            else if (IsUserMemberOfOrganization(user, Primary()))
            {
                org = "Primary";
            }
            else if (IsUserMemberOfOrganization(user, YoungWomen()))
            {
                org = "Young Women";
            }
            else if (IsUserMemberOfOrganization(user, YoungMen()))
            {
                org = "Young Men";
            }
            else if (IsUserMemberOfOrganization(user, SundaySchool()))
            {
                org = "Sunday School";
            }
            else if (IsUserMemberOfOrganization(user, WardMissionary()))
            {
                org = "Ward Missionary";
            }
            return org;
        }
    }
}
