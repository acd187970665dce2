/*
 * Gives static access to platform services: Hud, Crypto, Storage and Analytics are looked up
 * through DependencyService on each read, while BugSnag stays null until set.
 */
using Bugsnag;
using Xamarin.Forms;

namespace AreaBook
{
  public static class Device
  {
    public static IHud Hud => DependencyService.Get<IHud>();
    public static ICrypto Crypto => DependencyService.Get<ICrypto>();
    public static ISimpleStorage Storage => DependencyService.Get<ISimpleStorage>();
    public static IAnalytics Analytics => DependencyService.Get<IAnalytics>();
    public static IBugsnagClient BugSnag { get; set; }
  }
}
