/*
 * Reads and writes Calling rows through the database from SharedDAL.GetDb. The static constructor
 * creates the Calling table before any member first runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace AreaBook
{
    public static class CallingsDAL
    {
        static CallingsDAL()
        {
            SharedDAL.GetDb().CreateTable<Calling>();
        }

        public static Calling Get(string individualId)
        {
            var db = SharedDAL.GetDb();
            return db.Query<Calling>()
                .Where(c => c.IndividualId == individualId).FirstOrDefault();
        }

        public static List<Calling> Get(object[] positionIds)
        {
            ISecureDatabase db = SharedDAL.GetDb();

            // Every stored Id must parse as an int, or int.Parse throws; the parsed value is
            // compared with the boxed ints in positionIds.
            return db.Query<Calling>().Where(c => positionIds.Contains(int.Parse(c.Id))).ToList();
        }

        public static List<Calling> GetAll()
        {
            ISecureDatabase db = SharedDAL.GetDb();
            return db.Query<Calling>().ToList();
        }

        public static List<Calling> RefreshAll(List<Calling> callings)
        {
            ISecureDatabase db = SharedDAL.GetDb();
            // The table is emptied before the insert, so afterwards it holds only the given
            // callings, which are then re-read.
            db.DeleteAll<Calling>();
            db.InsertOrReplaceAll(callings);
            return GetAll();
        }
    }
}
