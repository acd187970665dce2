namespace AreaBook
{
    /// <summary>
    /// A position held in the unit: Id is the position id as text, IndividualId who holds it.
    /// </summary>
    public class Calling : IIdentifiable
    {
        public string Id { get; set; }
        public string IndividualId { get; set; }
    }
}
