/*
 * Builds the history list by pairing each stored record with its household, then groups the result
 * into date-titled sections for display. GetAll reads records from the local store and, when a
 * sync is forced, fetches the current user's history and refreshes the local store with it.
 * GetAllAsCollection calls GetAll and then splits and filters its output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AreaBook {
    public static class HistoryBL {
        public static async Task<List<History>> GetAll(bool forceSync) {
            var user = await UserBL.GetCurrentUser();
            var historyList = new List<History>();

            // The local read happens even on a forced sync; its result is then discarded.
            var historyRecords = await RecordsDAL.GetAll();

            if (forceSync) {
                historyRecords = await RecordsBL.GetHistory(user);
                // The refreshed records, not the fetched ones, are what get turned into history
                // entries.
                historyRecords = await RecordsDAL.RefreshAll(historyRecords);
            }

            foreach (var record in historyRecords) {
                var household = RecordsBL.GetHouseholdInRecord(record);

                // Records whose household cannot be resolved are dropped rather than shown without
                // one.
                if (household != null) {
                    var history = new History(household, record);

                    historyList.Add(history);
                }
            }

            return historyList;
        }

        public static async Task<HistoryOuterCollection> GetAllAsCollection(bool forceSync, string filterText = "") {
            var historyCollection = new HistoryOuterCollection();
            var historyList = await HistoryBL.GetAll(forceSync);
            // Each distinct formatted date becomes one section, and entries sharing that string
            // land in the same section.
            var dates = historyList.Select(h => h.Record.FormattedDate).Distinct();

            foreach (var date in dates) {
                var historyInCollection = historyList.Where(h => h.Record.FormattedDate.Equals(date)).ToList();

                if (!string.IsNullOrWhiteSpace(filterText)) {
                    // The filter is a case-insensitive substring match on the couple name.
                    historyInCollection = historyInCollection.Where(h => h.Household != null && h.Household.CoupleName.ToLower().Contains(filterText.ToLower())).ToList();
                }

                // Sections left empty by the filter are omitted. For example, with entries dated
                // A, A and B and a filter matching only B's couple, the result holds one section
                // titled B.
                if (historyInCollection.Count > 0) {
                    historyCollection.Add(new HistoryInnerCollection(date, historyInCollection));
                }
            }

            return historyCollection;
        }
    }

    public class HistoryOuterCollection : List<HistoryInnerCollection> {

    }

    public class HistoryInnerCollection : List<History> {
        public HistoryInnerCollection(string date, List<History> history) {
            // The date string serves as the section header.
            Title = date;
            AddRange(history);
        }

        public string Title { get; set; }
    }
}
