/*
 * Stand-in for the WindowsPhoneRecipes library's NonLinearNavigationService, which no registry
 * serves: a forward navigation to a page already on the back stack becomes back steps to it.
 */
using System.Linq;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace WindowsPhoneRecipes
{
    public sealed class NonLinearNavigationService
    {
        PhoneApplicationFrame frame;

        public static NonLinearNavigationService Instance { get; } = new NonLinearNavigationService();

        // True while the back steps of such a navigation run.
        public bool IsRecursiveBackNavigation { get; private set; }

        public void Initialize(PhoneApplicationFrame rootFrame)
        {
            frame = rootFrame;
            frame.Navigating += OnNavigating;
        }

        void OnNavigating(object sender, NavigatingCancelEventArgs e)
        {
            if (sender != frame || e.NavigationMode != NavigationMode.New || !frame.BackStack.Any(entry => entry.Source == e.Uri))
                return;
            e.Cancel = true;
            IsRecursiveBackNavigation = true;
            while (frame.CurrentSource != e.Uri && frame.CanGoBack)
                frame.GoBack();
            IsRecursiveBackNavigation = false;
        }
    }
}
