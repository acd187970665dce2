using System.Collections.Generic;

namespace AreaBook
{
    /// <summary>
    /// What the app's create and delete calls send; ViewerIds say who asks.
    /// </summary>
    public class RecordRequestDTO
    {
        public List<string> MemberIds { get; set; }
        public string Message { get; set; }
        public PermissionLevel Level { get; set; }
        public List<string> ViewerIds { get; set; }
        public List<string> ExcludeIds { get; set; }
    }
}
