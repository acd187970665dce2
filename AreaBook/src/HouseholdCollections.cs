/*
 * Two-level household grouping: an outer list of inner lists, each holding the households shown
 * under one title.
 */
using System.Collections.Generic;
using SQLite;
using Xamarin.Forms;

namespace AreaBook
{
    public class HouseholdOuterCollection : List<HouseholdInnerCollection> {
        
    }

    public class HouseholdInnerCollection : List<Household> {
        public HouseholdInnerCollection(string title, List<Household> households) {
            Title = title;
            AddRange(households);
        }

        public string Title { get; set; }
    }
}
