using SQLite;

namespace AreaBook
{
    /// <summary>
    /// The signed-in user; Id is the individual id.
    /// </summary>
    public class User : IIdentifiable
    {
        [PrimaryKey]
        public string Id { get; set; }
    }
}
