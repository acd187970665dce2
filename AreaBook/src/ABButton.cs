/*
 * A Xamarin.Forms button subclass that adds no behavior of its own.
 */
using Xamarin.Forms;

namespace AreaBook {
    public class ABButton : Button {
        public ABButton() {

        }
    }
}
