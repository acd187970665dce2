/*
 * Declares a progress overlay, shown with or without a message, then dismissed.
 */
namespace AreaBook
{
    public interface IHud
    {
        void Show();
        void Show(string message);
        void Dismiss();
    }
}
