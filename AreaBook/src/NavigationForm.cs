/*
 * Wraps a given page in a navigation page, loads its XAML, then copies the wrapped page's icon and
 * title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AreaBook
{
    public class NavigationForm : NavigationPage
    {
        public NavigationForm(Page page) : base(page)
        {
            // Runs before the copies, so the copied icon and title override any values the XAML
            // sets.
            InitializeComponent();
            Icon = page.Icon;
            Title = page.Title;
        }

        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(NavigationForm));
        }
    }
}
