using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace AreaBook
{
    /// <summary>
    /// A household of the unit; its Id is the head of household's individual id.
    /// </summary>
    public class Household : IIdentifiable
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string Name { get; set; }
        public string CoupleName { get; set; }

        /// <summary>
        /// Stored through SerializedFamilyMembers, as Record stores its lists.
        /// </summary>
        [Ignore]
        public List<FamilyMember> FamilyMembers { get; set; }

        public string SerializedFamilyMembers {
            get {
                if (FamilyMembers != null) {
                    return JsonConvert.SerializeObject(FamilyMembers);
                }

                return String.Empty;
            }
            set {
                if (!String.IsNullOrEmpty(value)) {
                    FamilyMembers = JsonConvert.DeserializeObject<List<FamilyMember>>(value);
                }
                else {
                    FamilyMembers = new List<FamilyMember>();
                }
            }
        }
    }

    public class FamilyMember
    {
        public string IndividualId { get; set; }
    }
}
