/*
 * Declares a string key-value store with store and retrieve operations.
 */
namespace AreaBook
{
    public interface ISecureKeyValueStore
    {
        void Store(string key, string value);
        string Retrieve(string key);
    }
}
