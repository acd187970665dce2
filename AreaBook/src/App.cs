using Xamarin.Forms;

namespace AreaBook
{
  public class App: Application
  {
    /// <summary>
    /// The app starts on the directory inside a navigation stack, so later pages can be pushed.
    /// </summary>
    public App()
    {
      var abNavigationPage = new NavigationForm(new DirectoryForm());
      MainPage = abNavigationPage;
    }
  }
}
