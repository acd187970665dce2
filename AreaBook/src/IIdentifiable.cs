/*
 * Marks types that expose a readable and writable string Id.
 */
namespace AreaBook
{
    public interface IIdentifiable
    {
        string Id { get; set; }
    }
}
