/*
 * Supplies households from a local store and fetches them from the service for the current unit
 * only when the store is empty or a sync is forced. GetAllAsCollection reads the store and falls
 * back to GetAll to sync. It then splits the households by the favorites list and an optional name
 * filter into display groups. ContainsCurrentUser compares a household's member ids with the
 * locally stored user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AreaBook
{
    public static class HouseholdsBL
    {
        /// <summary>
        /// Returns the locally stored households; only when the store is empty, or a sync is forced,
        /// does it fetch them from the service for the unit and replace the store with the result.
        /// </summary>
        public static async Task<List<Household>> GetAll(string unitNumber, bool forceSync = false)
        {
            List<Household> households = HouseholdsDAL.GetAll();
            if (forceSync || households == null || households.Count == 0)
            {
                try
                {
                    households = await HouseholdsSAL.GetAll(unitNumber);
                    households = HouseholdsDAL.RefreshAll(households);
                }
                catch (SALException ex)
                {
                    throw new BLException(AreaBook.Strings.InternetConnectionError, ex);
                }
            }
            return households;
        }

        /// <summary>
        /// Forcing a sync fetches the households from the service even when the store holds some.
        /// </summary>
        public static async Task<HouseholdOuterCollection> GetAllAsCollection(bool forceSync, string filterText = "")
        {
            List<Household> households = HouseholdsDAL.GetAll();
            // The unit is looked up on every call, even when no sync follows.
            Unit unit = await UnitBL.GetCurrentUnit();

            if (forceSync || households == null || households.Count == 0)
            {
                // GetAll re-reads the store itself, so its result replaces the list read above.
                households = await GetAll(unit.Id, forceSync);
            }

            HouseholdOuterCollection coll = new HouseholdOuterCollection();
            var favorites = FavoritesDAL.GetAll();
            // A household is starred when any favorite has the same Id, so the two lists split the
            // households between them with none lost or repeated.
            var starred = households.Where(h => favorites.Where(f => f.Id == h.Id).FirstOrDefault() != null).ToList();
            var notStarred = households.Where(h => favorites.Where(f => f.Id == h.Id).FirstOrDefault() == null).ToList();

            if(!string.IsNullOrWhiteSpace(filterText))
            {
                // The filter is a case-insensitive substring match on CoupleName, so the filter
                // "OL" keeps any couple name containing "ol".
                starred = starred.Where(h => h.CoupleName.ToLower().Contains(filterText.ToLower())).ToList();
                notStarred = notStarred.Where(h => h.CoupleName.ToLower().Contains(filterText.ToLower())).ToList();
            }

            // Empty groups are left out, so the collection has zero, one or two groups, with
            // Starred first.
            if (starred == null || starred.Count != 0)
            {
                coll.Add(new HouseholdInnerCollection("Starred Households", starred));
            }

            if (notStarred == null || notStarred.Count != 0)
            {
                coll.Add(new HouseholdInnerCollection("All Households", notStarred));
            }
            return coll;
        }

        public static List<string> GetFamilyMemberIds(Household household)
        {
            return household.FamilyMembers.Select(m => m.IndividualId).ToList();
        }

        public static bool ContainsCurrentUser(Household household)
        {
            // Reads only the local store, so a user must already be stored; no service call is
            // made.
            User currentUser = UserDAL.Get();
            List<string> familyMemberIds = GetFamilyMemberIds(household);
            return familyMemberIds.Contains(currentUser.Id);
        }
    }
}
