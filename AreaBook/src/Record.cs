/*
 * Models one record kept about a household, stored locally through SQLite and exchanged as JSON,
 * where Id travels as localId. The three id lists are left out of the table and are saved through
 * their Serialized string counterparts instead, which turn each list into a JSON array and back.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace AreaBook
{
    public class Record : IIdentifiable
    {
        public Record() 
        {
            // A new record gets its id at once, before any save: 32 uppercase hex characters, the
            // GUID in the hyphenless N format.
            Id = Guid.NewGuid().ToString("N").ToUpper();
        }

        [PrimaryKey, JsonProperty("localId")]
        public string Id { get; set; }
        public string ObjectId { get; set; }

        public string Value { get; set; }
        public string RecorderCalling { get; set; }
        public string UnitNumber { get; set; }
        public DateTime CreatedAt { get; set; }
        public PermissionLevel Level { get; set; }

        [Ignore]
        public List<string> ViewerIds { get; set; }
        [Ignore]
        public List<string> MemberIds { get; set; }
        [Ignore]
        public List<string> ExcludeIds { get; set; }

        [Ignore]
        public string FormattedDate {
            get {
                // Converts the stored time to the device's local zone and prints it in the current
                // culture's short date pattern.
                return CreatedAt.ToLocalTime().ToString("d");
            }
        }

        [Ignore]
        public string FormattedViewers {
            get {
                return CallingsBL.IdsToSummaryString(ViewerIds);
            }
        }
            
        /// <summary>
        /// A null list is stored as an empty string, which reads back, like a null column value, as
        /// an empty list.
        /// </summary>
        public string SerializedViewerIds { 
            get {
                // For example, a list of "a" and "b" becomes ["a","b"].
                if (ViewerIds != null) {
                    return JsonConvert.SerializeObject(ViewerIds);    
                }

                return String.Empty;
            }
            set {
                // Checking for null or empty first keeps an empty column from being passed to the
                // deserializer.
                if (!String.IsNullOrEmpty(value)) {
                    ViewerIds = JsonConvert.DeserializeObject<List<string>>(value);    
                }
                else {
                    ViewerIds = new List<string>();
                }
            }
        }

        /// <summary>
        /// Same storage rules as SerializedViewerIds: null becomes an empty string on write, and an
        /// empty list on read of null or of an empty string.
        /// </summary>
        public string SerializedMemberIds { 
            get {
                if (MemberIds != null) {
                    return JsonConvert.SerializeObject(MemberIds);
                }

                return String.Empty;
            }
            set {
                if (!String.IsNullOrEmpty(value)) {
                    MemberIds = JsonConvert.DeserializeObject<List<string>>(value);    
                }
                else {
                    MemberIds = new List<string>();
                }
            }
        }

        /// <summary>
        /// Same rules as the two properties above: null writes an empty string, and null or empty
        /// reads back as an empty list.
        /// </summary>
        public string SerializedExcludeIds { 
            get {
                if (ExcludeIds != null) {
                    return JsonConvert.SerializeObject(ExcludeIds);
                }

                return String.Empty;
            }
            set {
                if (!String.IsNullOrEmpty(value)) {
                    ExcludeIds = JsonConvert.DeserializeObject<List<string>>(value);    
                }
                else {
                    ExcludeIds = new List<string>();
                }
            }
        }
    }
}
