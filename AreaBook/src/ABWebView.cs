/*
 * Subclasses the Xamarin.Forms WebView without adding behavior, giving a distinct type.
 */
using Xamarin.Forms;

namespace AreaBook
{
    public class ABWebView : WebView
    {
        public ABWebView()
        {
        }
    }
}
