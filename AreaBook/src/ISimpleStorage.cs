/*
 * Declares string key-value storage with set, get and delete by key.
 */
namespace AreaBook
{
    public interface ISimpleStorage
    {
        void Set(string key, string value);
        string Get(string key);
        void Delete(string key);
    }
}
