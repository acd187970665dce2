using Talvivik.Analytics.Portable;
using Xamarin.Forms;

namespace AreaBook {
    /// <summary>
    /// Represents the PIN context in which the PIN form is shown.
    /// </summary>
    public class PinFormArgs {
        /// <summary>
        /// Carries the PIN context to the PIN form.
        /// </summary>
        public PinFormArgs(PinContext context) {
            Context = context;
        }
        public PinContext Context { get; set; }
    }
}
