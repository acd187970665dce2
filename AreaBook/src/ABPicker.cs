/*
 * A Picker subclass that adds nothing; its constructor is empty.
 */
using Xamarin.Forms;

namespace AreaBook
{
  public class ABPicker : Picker
  {
    public ABPicker()
    {

    }
  }
}
