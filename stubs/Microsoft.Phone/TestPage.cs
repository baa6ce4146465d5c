/*
 * Stand-in for the other assemblies' hardware test pages (LCD, Vibra, LedKeypad, ...): shows the
 * test's name, its assembly's, and a Done button that asks for the result on the PassFailPage.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    internal class TestPage : PhoneApplicationPage
    {
        public TestPage(Uri source)
        {
            var name = source.OriginalString.TrimStart('/').Split(';')[0];
            var done = new Button { Name = "Done", Content = "Done" };
            done.Click += (sender, e) => NavigationService.Navigate(new Uri("/CareTestSequence;component/PassFailPage.xaml?id=" + name, UriKind.Relative));
            Content = new StackPanel { Children = { new TextBlock { Text = name + " test" }, done } };
        }
    }
}
