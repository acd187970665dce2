/*
 * Starts the app on a directory form wrapped in a navigation form.
 */
using Xamarin.Forms;

namespace AreaBook
{
  public class App: Application
  {
    public App()
    {
      MainPage = new NavigationForm(new DirectoryForm());
    }
  }
}
