/*
 * Builds the results screen once, in the constructor. A fixed list of fifteen test names fills the
 * left column, and ShowResults colours the ellipse beside each name green or red from the pass
 * bits in ProdTestData.nTestResults. It then clears those bits so the next run starts from zero.
 * Its back key sets the shared TestSequenceBack resource to true, which the PassFailPage that
 * opened this page reads on return to unwind the sequence.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using WindowsPhoneRecipes;

namespace CareTestSequence
{
    public partial class NewSummary : PhoneApplicationPage
    {
        /// <summary>
        /// Display names, paired with the ellipses in the XAML StackPanel only by position, so both
        /// lists must keep the same order.
        /// </summary>
        List<string> caretests;

        public NewSummary()
        {
            InitializeComponent();

            caretests = new List<string>();

            // Each name row is 34 high, and each ellipse takes 24 plus 5 above and 5 below, also
            // 34, so the rows line up. Adding, removing or reordering a name needs the same change
            // to the ellipses.
            caretests.Add("Lcd White");
            caretests.Add("Vibra");
            caretests.Add("Keypad LED");
            caretests.Add("Audio Loopback");
            caretests.Add("Camera");
            caretests.Add("Keypad");
            caretests.Add("Dtmf");
            caretests.Add("Touch");
            caretests.Add("Headset");
            caretests.Add("Als");
            caretests.Add("Speaker");
            caretests.Add("Proximity");
            caretests.Add("Magnetometer");
            caretests.Add("Power Source");
            caretests.Add("Accelerometer");
            

            MainListBox.ItemsSource = caretests; 

            // The list cannot be tapped or scrolled, so the names cannot slide out of line with
            // the fixed ellipse column.
            MainListBox.IsHitTestVisible = false;

            // Runs after InitializeComponent, so the named ellipses already exist.
            ShowResults();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // On a recursive back navigation the method returns before base.OnNavigatedTo.
            if (NonLinearNavigationService.Instance.IsRecursiveBackNavigation)
            {
                // on recursive calls, immediately return
                return;
            }
            base.OnNavigatedTo(e);
        }

        private void ShowResults()
        {
            SolidColorBrush pass_color = new SolidColorBrush();
            pass_color.Color = (Colors.Green);

            SolidColorBrush fail_color = new SolidColorBrush();
            fail_color.Color = (Colors.Red);

            // Each line tests one bit. For a result of 5 (LCD 1 + KEYPAD_LED 4), 5 & 1 = 1 turns
            // LCD green and 5 & 2 = 0 turns VIBRA red. A test never marked passed stays red.
            LCD.Fill = ((ProdTestData.nTestResults & (int)TestType.LCD) == (int)TestType.LCD ? pass_color : fail_color);
            
            VIBRA.Fill = ((ProdTestData.nTestResults & (int)TestType.VIBRA) == (int)TestType.VIBRA ? pass_color : fail_color);
            
            KEYPAD_LED.Fill = ((ProdTestData.nTestResults & (int)TestType.KEYPAD_LED) == (int)TestType.KEYPAD_LED ? pass_color : fail_color);
            
            AUDIO_LOOPBACK.Fill = ((ProdTestData.nTestResults & (int)TestType.AUDIO_LOOPBACK) == (int)TestType.AUDIO_LOOPBACK ? pass_color : fail_color);
            
            CAMERA.Fill = ((ProdTestData.nTestResults & (int)TestType.CAMERA) == (int)TestType.CAMERA ? pass_color : fail_color);
            
            KEYPAD.Fill = ((ProdTestData.nTestResults & (int)TestType.KEYPAD) == (int)TestType.KEYPAD ? pass_color : fail_color);
            
            DTMF.Fill = ((ProdTestData.nTestResults & (int)TestType.DTMF) == (int)TestType.DTMF ? pass_color : fail_color);
            
            TOUCH.Fill = ((ProdTestData.nTestResults & (int)TestType.TOUCH) == (int)TestType.TOUCH ? pass_color : fail_color);
            
            HEADSET.Fill = ((ProdTestData.nTestResults & (int)TestType.HEADSET) == (int)TestType.HEADSET ? pass_color : fail_color);
            
            ALS.Fill = ((ProdTestData.nTestResults & (int)TestType.ALS) == (int)TestType.ALS ? pass_color : fail_color);
            
            SPEAKER.Fill = ((ProdTestData.nTestResults & (int)TestType.SPEAKER) == (int)TestType.SPEAKER ? pass_color : fail_color);
            
            PROXIMITY.Fill = ((ProdTestData.nTestResults & (int)TestType.PROXIMITY) == (int)TestType.PROXIMITY ? pass_color : fail_color);
            
            MAGNETOMETER.Fill = ((ProdTestData.nTestResults & (int)TestType.MAGNETOMETER) == (int)TestType.MAGNETOMETER ? pass_color : fail_color);
            
            POWER_SOURCE.Fill = ((ProdTestData.nTestResults & (int)TestType.POWER_SOURCE) == (int)TestType.POWER_SOURCE ? pass_color : fail_color);
            
            ACCELEROMETER.Fill = ((ProdTestData.nTestResults & (int)TestType.ACCELEROMETER) == (int)TestType.ACCELEROMETER ? pass_color : fail_color);
            // Clears the shared results once they are drawn.
            ProdTestData.nTestResults = 0;
        }

        private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.Resources.Remove("TestSequenceBack");
            // True tells PassFailPage.OnNavigatedTo, when the back key lands there, to trim the
            // back stack and keep going back.
            Application.Current.Resources.Add("TestSequenceBack", true);
        }



    }
}
