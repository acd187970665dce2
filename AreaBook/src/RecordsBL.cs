/*
 * Business logic for household records, sitting between pages, the server layer RecordsSAL and the
 * local store RecordsDAL. Server failures arrive as SALException and are rethrown as BLException
 * with a user-facing string, which is what AddRecordForm catches. Create, delete and fetch build
 * the same visibility lists: viewers are the current user plus their stored calling if one exists,
 * and exclusions hold only the user. A forced household sync replaces that household's visible
 * local rows, while GetHistory replaces the whole local table. Fetch and delete are wrapped in
 * timed analytics events.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace AreaBook
{
    /// <summary>
    /// Static class for Records Business Logic
    /// </summary>
	public static class RecordsBL
	{
        /// <summary>
        /// Method to get a list of locally stored records for household
        /// </summary>
        /// <returns>List of records for household</returns>
        /// <param name="household">Household</param>
        public static List<Record> GetRecordsForHousehold(Household household)
        {            
            return RecordsDAL.GetAll(household);
        }

        /// <summary>
        /// With forceSync false this reads only the local store. With forceSync true it fetches
        /// from the server for every family member and writes the result locally.
        /// </summary>
        public static async Task<List<Record>> GetRecordsForHousehold(Household household, bool forceSync)
        {
            var timedEvent = Analytics.StartTimedEvent("RecordsBL-GetRecordsByHousehold", new Dictionary<string, string>() { { "HouseholdId", household.Id }, { "Name", household.Name } });
            try
            {
                var records = new List<Record>();

                if (forceSync)
                {
                    var currentUser = await UserBL.GetCurrentUser();
                    var memberIds = household.FamilyMembers.Select(m => m.IndividualId).ToList();

                    // Server-side fetch covers every member of the household; the result then
                    // replaces this household's local rows, and other households' rows stay.
                    records = await GetAll(currentUser, memberIds);
                    // Only rows returned by the filtered local query are deleted. When the user
                    // has no stored calling, that query returns an empty list, so nothing is
                    // removed before the insert.
                    RecordsDAL.GetAll(household).ForEach(r => RecordsDAL.Delete(r));
                    RecordsDAL.InsertOrReplaceAll(records);
                }
                else
                {
                    records = RecordsDAL.GetAll(household);
                }
   
                // The count is logged as text. For 3 records it is "3".
                Analytics.EndTimedEvent(timedEvent, new Dictionary<string, string>() { { "RecordCount", records.Count.ToString() } });
                return records;
            } 
            catch (Exception e)
            {
                // On any failure the error is logged and the event is ended without a count. The
                // same exception is then thrown again to the caller.
                Analytics.LogError(e);
                Analytics.EndTimedEvent(timedEvent);
                throw e;
            }
        }

        private static async Task<List<Record>> GetAll(User user, List<string> memberIds)
        {
            try
            {
                // The calling is optional. Without one, only the user's own id is sent as a
                // viewer.
                var calling = CallingsDAL.Get(user.Id);

                var viewerIds = new List<string> { user.Id };
                if (calling != null)
                {
                    viewerIds.Add(calling.Id);
                }

                var excludeIds = new List<string> { user.Id };
                // The unit is read synchronously from the local store here. CreateAndSave and
                // Delete get it through UnitBL instead.
                var unitId = UnitDAL.Get().Id;

                return await RecordsSAL.GetAll(memberIds, viewerIds, excludeIds, unitId);
            }
            catch (SALException e)
            {
                throw new BLException(Strings.InternetConnectionError, e);
            }
        }

        /// <summary>
        /// With no stored calling, no server call is made and an empty list is returned. Otherwise
        /// both the user id and the calling id are always sent as viewers.
        /// </summary>
        public static async Task<List<Record>> GetHistory(User user)
        {

            var calling = CallingsDAL.Get(user.Id);

            if (calling != null)
            {
                try
                {
                    var viewerIds = new List<string> { user.Id, calling.Id };
                    var unitId = UnitDAL.Get().Id;
                    var records = await RecordsSAL.GetHistory(viewerIds, unitId);

                    // Save records to local db
                    records = await RecordsDAL.RefreshAll(records);

                    // The list returned here is read back from the database by RefreshAll, so it
                    // holds only rows passing the viewer and exclusion filter, not the raw server
                    // list.
                    return records;
                }
                catch (SALException e)
                {
                    throw new BLException(Strings.InternetConnectionError, e);
                }
            }
            else
            {
                return new List<Record>();
            }
        }

        /// <summary>
        /// Returns the server's response string from SendCreate. Empty-text checks are done by the
        /// form before this is called.
        /// </summary>
        public static async Task<string> CreateAndSave(PermissionLevel level, string message, Household household)
        {
            try
            {
                var user = await UserBL.GetCurrentUser();
                var unit = await UnitBL.GetCurrentUnit();
                var memberIds = household.FamilyMembers.Select(h => h.IndividualId).ToList();

                var calling = CallingsDAL.Get(user.Id);

                var viewerIds = new List<string> { user.Id };
                if (calling != null)
                {
                    viewerIds.Add(calling.Id);
                }

                // The creator's own id is excluded, which matches the local filter in RecordsDAL
                // that hides records excluding the user.
                var excludeIds = new List<string> { user.Id };

                var req = new RecordRequestDTO
                {
                    MemberIds = memberIds,
                    Message = message,
                    Level = level,
                    ViewerIds = viewerIds,
                    ExcludeIds = excludeIds
                };

                return await RecordsSAL.SendCreate(req, unit.Id);
            }
            catch (SALException e)
            {
                throw new BLException(Strings.RecordNotCreated, e);
            }
        }

        public static Household GetHouseholdInRecord(Record record)
        {
            // The household is looked up by the record's member id list as a whole.
            return HouseholdsDAL.Get(record.MemberIds);
        }

        public static List<Household> GetHouseholdsInRecords(List<Record> records)
        {
            // One entry per record, in the same order as the input list.
            var households = new List<Household>();
            foreach (var record in records)
            {
                households.Add(GetHouseholdInRecord(record));
            }
            return households;
        }

        public static async Task<string> Delete(Record record)
        {
            var timedEvent = Analytics.StartTimedEvent("RecordsBL-Delete", new Dictionary<string, object>() { { "RecordId", record.Id } });
            try
            {
                var user = await UserBL.GetCurrentUser();
                var unit = await UnitBL.GetCurrentUnit();
                var memberIds = record.MemberIds;
                var calling = CallingsDAL.Get(user.Id);
                var viewerIds = new List<string> { user.Id };
                if (calling != null)
                {
                    viewerIds.Add(calling.Id);
                }

                var excludeIds = new List<string> { user.Id };

                // No Message is set for a delete. The member ids and level are copied from the
                // record being deleted.
                var req = new RecordRequestDTO
                {
                    MemberIds = memberIds,
                    Level = record.Level,
                    ViewerIds = viewerIds,
                    ExcludeIds = excludeIds
                };

                var responseJson = await RecordsSAL.SendDelete(req, unit.Id, record.Id);
                try
                {
                    // The response is expected to be a JSON object whose "response" key maps to a
                    // ResponseDTO.
                    var responseDictionary = JsonConvert.DeserializeObject<Dictionary<string, ResponseDTO>>(responseJson);
                    // A body without a "response" key makes the indexer throw. The catch below
                    // turns that, a JSON parse error and the BLException thrown for a FailMessage
                    // into the same RecordNotDeleted error.
                    if (responseDictionary != null && responseDictionary["response"] != null)
                    {
                        var response = responseDictionary["response"];
                        if (response.FailMessage != null)
                        {
                            Analytics.EndTimedEvent(timedEvent, new Dictionary<string, object>() { { "Error", response.FailMessage } });
                            throw new BLException(Strings.RecordNotDeleted);
                        }
                    }
                }
                catch (Exception e)
                {
                    throw new BLException(Strings.RecordNotDeleted);
                }

                // Reached only when the response has no FailMessage or is null; the local copy of
                // the record goes too.
                RecordsDAL.Delete(record);
                Analytics.EndTimedEvent(timedEvent);
                return responseJson;
            }
            catch (SALException e)
            {
                Analytics.LogError(e);
                Analytics.EndTimedEvent(timedEvent);
                throw new BLException(Strings.RecordNotDeleted, e);
            }
        }
	}
}
