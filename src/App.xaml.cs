/*
 * The start: creates the frame as the root visual, readies the shared state that the pages read,
 * hands the frame to NonLinearNavigationService and opens the first test page, the LCD test.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using WindowsPhoneRecipes;

namespace CareTestSequence
{
    public class App : Application
    {
        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            RootFrame = new PhoneApplicationFrame();
            RootVisual = RootFrame;

            // PassFailPage casts this to bool unchecked, so it is there from the start.
            Resources.Add("TestSequenceBack", false);
            NonLinearNavigationService.Instance.Initialize(RootFrame);

            // The first Pass/Fail records LCD, as after the accelerometer.
            ProdTestData.currentTest = TestType.LCD;
            RootFrame.Navigate(new Uri("/LCD;component/LCDPage.xaml?context=CareTestSequence", UriKind.Relative));
        }
    }
}
