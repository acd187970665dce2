/*
 * An Editor subclass that adds nothing; its constructor is empty.
 */
using Xamarin.Forms;

namespace AreaBook
{
  public class ABEditor : Editor
  {
    public ABEditor()
    {

    }
  }
}
