/*
 * A Switch subclass that adds nothing; its constructor is empty.
 */
using Xamarin.Forms;

namespace AreaBook
{
  public class ABSwitch : Switch
  {
    public ABSwitch()
    {

    }
  }
}
