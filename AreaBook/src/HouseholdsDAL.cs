/*
 * Stores households in the local database, and the static constructor creates the table before any
 * query runs. Reads look a household up by Id or list all of them, and RefreshAll replaces the
 * whole table with a new list.
 */
using System.Collections.Generic;
using System.Linq;

namespace AreaBook
{
    public static class HouseholdsDAL
    {
        static HouseholdsDAL()
        {
            var db = SharedDAL.GetDb();
            db.CreateTable<Household>();
        }

        public static Household Get(string headOfHouseholdId)
        {
            ISecureDatabase db = SharedDAL.GetDb();
            return (from h in db.Query<Household>()
                    where h.Id == headOfHouseholdId
                    select h).FirstOrDefault();
        }

        public static List<Household> GetAll()
        {
            ISecureDatabase db = SharedDAL.GetDb();
            return (from h in db.Query<Household>() select h).ToList();
        }

        /// <summary>
        /// Returns the first stored household whose Id is any of the given ids, or null when none
        /// match.
        /// </summary>
        public static Household Get(List<string> individualIds)
        {
            ISecureDatabase db = SharedDAL.GetDb();
            return (from h in db.Query<Household>()
                    where individualIds.Contains(h.Id)
                    select h).FirstOrDefault();
        }

        public static List<Household> RefreshAll(List<Household> households)
        {
            ISecureDatabase db = SharedDAL.GetDb();
            db.DeleteAll<Household>();
            db.InsertOrReplaceAll(households);
            return GetAll();
        }
    }
}
