/*
 * Stores a unit keyed by Id, which JSON fills from the "message" field; Good is a plain flag.
 */
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms;

namespace AreaBook
{
    public class Unit : IIdentifiable
    {
        public Unit ()
        {
        }

        [PrimaryKey]
        [JsonProperty("message")]
        public string Id { get; set; }

        public bool Good { get; set; }
    }
}
