/*
 * Local store for Record rows in the shared database. The static constructor creates the table the
 * first time the class is used. Both GetAll overloads read the current unit's rows, filter them in
 * memory by viewer and exclusion ids, sort them newest first, and return an empty list when the
 * user has no stored calling. RefreshAll swaps the whole table for a new list and reads it back
 * through the filtered GetAll.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AreaBook
{
    public static class RecordsDAL
    {
        static RecordsDAL()
        {
            var db = SharedDAL.GetDb();
            db.CreateTable<Record>();
        }

        public static List<Record> GetAll(Household household)
        {
            // The user and unit are read synchronously from the local store, unlike the async
            // overload below.
            var user = UserDAL.Get();
            var unit = UnitDAL.Get();
            var memberIds = household.FamilyMembers.Select(h => h.IndividualId).ToList();


            var calling = CallingsDAL.Get(user.Id);

            if (calling != null)
            {
                var viewerIds = new List<string> { user.Id, calling.Id };
                var excludeIds = new List<string> { user.Id };

                var db = SharedDAL.GetDb();

                // The unit filter comes before ToList. The id-list checks after it run in memory
                // over the rows loaded for that unit.
                var records = db.Query<Record>()
                .Where(r => r.UnitNumber.Equals(unit.Id))
                .ToList()
                .Where(r =>
                    r.ViewerIds.Any(s => viewerIds.Contains(s)) &&
                    !r.ExcludeIds.Any(s => excludeIds.Contains(s)) &&
                    r.MemberIds.Any(s => memberIds.Contains(s)))
                .OrderByDescending(r => r.CreatedAt)
                .ToList();

                    return records;
                }
                else
                {
                    return new List<Record>();
                }
            }

			/// <summary>
			/// Same filter as the household overload but without the member check, so all of the
			/// unit's visible records are returned.
			/// </summary>
			public static async Task<List<Record>> GetAll()
			{
                var user = await UserBL.GetCurrentUser();
                var unit = await UnitBL.GetCurrentUnit();
                var calling = CallingsDAL.Get(user.Id);
                if (calling != null)
                {
				    var viewerIds = new List<string> { user.Id, calling.Id };
				    var excludeIds = new List<string> { user.Id };

				    var db = SharedDAL.GetDb();
				    try
				    {
				        var records = db.Query<Record>()
				        .Where(r => r.UnitNumber.Equals(unit.Id))
				        .ToList()
				        .Where(r =>
				            r.ViewerIds.Any(s => viewerIds.Contains(s)) &&
				            !r.ExcludeIds.Any(s => excludeIds.Contains(s)))
				        .OrderByDescending(r => r.CreatedAt)
				        .ToList();

				        return records;
				    }
				    catch (Exception e)
				    {
				        throw e;
				    }
                }
                else
                {
                    return new List<Record>();
                }
            }

			public static int Delete(Record record)
			{
				var db = SharedDAL.GetDb();
				return db.Delete(record);
			}

        public static Record InsertOrReplace(Record record)
        {
            var db = SharedDAL.GetDb();
            db.InsertOrReplace(record);

            // Read from db
            return db.Query<Record>().Where(r => r.Id == record.Id).FirstOrDefault();
        }

        /// <summary>
        /// Returns the list that was passed in, not rows read back from the database.
        /// </summary>
        public static List<Record> InsertOrReplaceAll(List<Record> records)
        {
            var db = SharedDAL.GetDb();
            db.InsertOrReplaceAll(records);

            return records;
        }

		/// <summary>
		/// Refreshs all records for current user.
		/// </summary>
		/// <returns>List of records</returns>
		public async static Task<List<Record>> RefreshAll(List<Record> records)
        {
            var db = SharedDAL.GetDb();

            // Every stored record is deleted, whatever its unit, before the new list is inserted.
            db.DeleteAll<Record>();

            db.InsertOrReplaceAll(records);
            // The returned list is filtered, so it can be shorter than the input. With no stored
            // calling it is empty, even though the input rows were saved.
            records = await RecordsDAL.GetAll();
            return records;
        }
	}
}
