/*
 * Records the technician's pass or fail for the test just run and moves the app to the next test,
 * using the shared ProdTestData state. NextTest reads currentTest and, on a pass, adds that test's
 * bit to nTestResults. It then advances currentTest and navigates to the next test's page, ending
 * at the summary page after the accelerometer. Backing out, through this page's back key or the
 * TestSequenceBack flag set by the summary page, trims the back stack to one entry and goes back
 * to it. Any back navigation away from this page clears the collected results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using WindowsPhoneRecipes;

namespace CareTestSequence
{
    public partial class PassFailPage : PhoneApplicationPage
    {        
        
        public PassFailPage()
        {
            InitializeComponent();
        }



        protected override void OnNavigatedTo(NavigationEventArgs e)
        {

            // The cast assumes TestSequenceBack already holds a bool. True means the back key was
            // pressed on the summary page.
            if ((bool)Application.Current.Resources["TestSequenceBack"])
            {
                // The flag is cleared first, so the next arrival at a PassFailPage runs normally.
                Application.Current.Resources.Remove("TestSequenceBack");
                Application.Current.Resources.Add("TestSequenceBack", false);

                // RemoveBackEntry drops the newest entry on each pass until only the oldest is
                // left. With 5 entries, 4 are removed, and GoBack then lands on the first page,
                // skipping every test and pass/fail page in between.
                while (((PhoneApplicationFrame)Application.Current.RootVisual).BackStack.Count() > 1)
                    ((PhoneApplicationFrame)Application.Current.RootVisual).RemoveBackEntry();

                // If nothing is left to go back to, the method falls through and shows the
                // question as usual.
                if (NavigationService.CanGoBack)
                {
                    // Hides this page's content during the back navigation. Returning here skips
                    // the title setup and the base call.
                    LayoutRoot.Visibility = Visibility.Collapsed;
                    NavigationService.GoBack();
                    return;
                }

            }

            string s = "Test result?";

            // The caller may name the test in an id query value. For example, id=Camera gives
            // "Result of Camera?"; without id the default text stays.
            if (NavigationContext.QueryString.ContainsKey("id"))
                s = string.Format("Result of {0}?", NavigationContext.QueryString["id"]);

            testName.Text = s;

            // The title is already set before this check, so recursive visits still show it.
            if (NonLinearNavigationService.Instance.IsRecursiveBackNavigation)
            {
                // on recursive calls, immediately return
                return;
            }
            base.OnNavigatedTo(e);
        }

        private void PassButton_Click(object sender, RoutedEventArgs e)
        {
            NextTest(true);
        }

        private void FailButton_Click(object sender, RoutedEventArgs e)
        {
            NextTest(false);
        }

        /// <summary>
        /// Handles one step of the fixed order LCD, VIBRA, KEYPAD_LED, AUDIO_LOOPBACK, CAMERA,
        /// KEYPAD, DTMF, TOUCH, HEADSET, ALS, SPEAKER, PROXIMITY, MAGNETOMETER, POWER_SOURCE,
        /// ACCELEROMETER. Each case moves currentTest on before navigating, so this page must be
        /// reached once per test, in that order.
        /// </summary>
        private void NextTest(bool bpassed)
        {
            String strNextPage;

            // currentTest names the test whose result is being recorded. A value that matches no
            // case falls to default.
            switch (ProdTestData.currentTest)
            {
                case TestType.LCD:
                    if (bpassed == true)
                    {
                        // Each pass adds a distinct single bit, so the total encodes the set of
                        // passed tests. Passing LCD, failing VIBRA and passing KEYPAD_LED gives 1
                        // + 4 = 5, which the summary page decodes bit by bit. nTestResults must
                        // start at 0 for each run.
                        ProdTestData.nTestResults += ((int)TestType.LCD);
                    }
                    ProdTestData.currentTest = TestType.VIBRA;
                    // Each test page lives in its own assembly and is addressed as
                    // /Assembly;component/Page.xaml, with context=CareTestSequence passed in the
                    // query.
                    strNextPage = "/Vibra;component/VibraPage.xaml?context=CareTestSequence";
                    break;
                case TestType.VIBRA:
                    if (bpassed == true)
                    {
                        ProdTestData.nTestResults += ((int)TestType.VIBRA); //2
                    }
                    ProdTestData.currentTest = TestType.KEYPAD_LED;
                    strNextPage = "/LedKeypad;component/LightsTest.xaml?context=CareTestSequence";
                    break;
                case TestType.KEYPAD_LED:
                    if (bpassed == true)
                    {
                        ProdTestData.nTestResults += ((int)TestType.KEYPAD_LED); //4
                    }
                    ProdTestData.currentTest = TestType.AUDIO_LOOPBACK;
                    strNextPage = "/AudioLoopback;component/Audio_Loopback.xaml?context=CareTestSequence";
                    break;
                case TestType.AUDIO_LOOPBACK:
                    if (bpassed == true)
                    {
                        ProdTestData.nTestResults += ((int)TestType.AUDIO_LOOPBACK); //8
                    }
                    ProdTestData.currentTest = TestType.CAMERA;
                    strNextPage = "/Camera;component/MainPage.xaml?context=CareTestSequence";
                    break;
                case TestType.CAMERA:
                    if (bpassed == true)
                    {
                        ProdTestData.nTestResults += ((int)TestType.CAMERA); //16
                    }
                    ProdTestData.currentTest = TestType.KEYPAD;
                    strNextPage = "/HardwareButtons;component/HardwareButtons.xaml?context=CareTestSequence";
                    break;
                case TestType.KEYPAD:
                    if (bpassed == true)
                    {
                        ProdTestData.nTestResults += ((int)TestType.KEYPAD); //32
                    }
                    ProdTestData.currentTest = TestType.DTMF;
                    strNextPage = "/Dtmf;component/DtmfMainPage.xaml?context=CareTestSequence";
                    break;
                case TestType.DTMF:
                    if (bpassed == true)
                    {
                        ProdTestData.nTestResults += ((int)TestType.DTMF); //64
                    }
                    ProdTestData.currentTest = TestType.TOUCH;
                    strNextPage = "/Touch;component/TouchPage.xaml?context=CareTestSequence";
                    break;
                case TestType.TOUCH:
                    if (bpassed == true)
                    {
                        ProdTestData.nTestResults += ((int)TestType.TOUCH); //128
                    }
                    ProdTestData.currentTest = TestType.HEADSET;
                    strNextPage = "/Headset;component/Headset.xaml?context=CareTestSequence";
                    break;
                case TestType.HEADSET:
                    if (bpassed == true)
                    {
                        ProdTestData.nTestResults += ((int)TestType.HEADSET); //256
                    }
                    ProdTestData.currentTest = TestType.ALS;
                    strNextPage = "/Als;component/MainPage.xaml?context=CareTestSequence";
                    break;
                case TestType.ALS:
                    if (bpassed == true)
                    {
                        ProdTestData.nTestResults += ((int)TestType.ALS); //512
                    }
                    ProdTestData.currentTest = TestType.SPEAKER;
                    strNextPage = "/Speaker;component/SpeakerPage.xaml?context=CareTestSequence";
                    break;
                case TestType.SPEAKER:
                    if (bpassed == true)
                    {
                        ProdTestData.nTestResults += ((int)TestType.SPEAKER); //1024
                    }
                    ProdTestData.currentTest = TestType.PROXIMITY;
                    strNextPage = "/Proximity;component/ProximityMainPage.xaml?context=CareTestSequence";
                    break;
                case TestType.PROXIMITY:
                    if (bpassed == true)
                    {
                        ProdTestData.nTestResults += ((int)TestType.PROXIMITY); //2048
                    }
                    ProdTestData.currentTest = TestType.MAGNETOMETER;
                    strNextPage = "/Magnetometer;component/MainPage.xaml?context=CareTestSequence";
                    break;
                case TestType.MAGNETOMETER:
                    if (bpassed == true)
                    {
                        ProdTestData.nTestResults += ((int)TestType.MAGNETOMETER); //4096
                    }
                    ProdTestData.currentTest = TestType.POWER_SOURCE;
                    strNextPage = "/PowerSource;component/PowerSourceMainPage.xaml?context=CareTestSequence";
                    break;
                case TestType.POWER_SOURCE:
                    if (bpassed == true)
                    {
                        ProdTestData.nTestResults += ((int)TestType.POWER_SOURCE); //16384
                    }
                    ProdTestData.currentTest = TestType.ACCELEROMETER;
                    strNextPage = "/Accelerometer;component/AccelerometerMainPage.xaml?context=CareTestSequence";
                    break;
                case TestType.ACCELEROMETER:
                    if (bpassed == true)
                    {
                        ProdTestData.nTestResults += ((int)TestType.ACCELEROMETER); //8192
                    }
                    // Setting currentTest back to LCD readies the next run. The summary page then
                    // reads nTestResults and clears it.
                    ProdTestData.currentTest = TestType.LCD;                    
                    strNextPage = "/CareTestSequence;component/NewSummary.xaml?context=CareTestSequence";
                    break;
                default:
                    strNextPage = "";
                    break;
            }
            NavigationService.Navigate(new Uri(strNextPage, UriKind.Relative));            
        }

        private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Unwinds the stack the same way as the flag branch in OnNavigatedTo, but starts from
            // the back key here. The flag is set to false because this page does the trimming
            // itself.
            Application.Current.Resources.Remove("TestSequenceBack");
            Application.Current.Resources.Add("TestSequenceBack", false);

            while (((PhoneApplicationFrame)Application.Current.RootVisual).BackStack.Count() > 1)
                ((PhoneApplicationFrame)Application.Current.RootVisual).RemoveBackEntry();

            if (NavigationService.CanGoBack)
            {
                LayoutRoot.Visibility = Visibility.Collapsed;
                // Cancelled, so the key does not go back a second time after this GoBack.
                e.Cancel = true;
                NavigationService.GoBack();
            }

        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {          
            // Any back navigation away from this page clears the collected results, including the
            // GoBack calls above. Forward navigation to the next test keeps them.
            if(e.NavigationMode == NavigationMode.Back)
            {
                ProdTestData.nTestResults = 0;
            }
            base.OnNavigatedFrom(e);
        }
    }
}
