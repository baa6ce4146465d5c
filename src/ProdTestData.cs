/*
 * Holds state shared by the test pages: the current test, and the sum of single-bit flags for the
 * passed tests.
 */
namespace CareTestSequence
{
    public enum TestType
    {
        /// <summary>
        /// Each member is a distinct single bit, so flags add without overlap.
        /// </summary>
        LCD = 0x00000001,
        VIBRA = 0x00000002,
        KEYPAD_LED = 0x00000004,
        AUDIO_LOOPBACK = 0x00000008,
        CAMERA = 0x00000010,
        KEYPAD = 0x00000020,
        DTMF = 0x00000040,
        TOUCH = 0x00000080,
        HEADSET = 0x00000100,
        ALS = 0x00000200,
        SPEAKER = 0x00000400,
        PROXIMITY = 0x00000800, 
        MAGNETOMETER = 0x00001000,
        POWER_SOURCE = 0x00004000,
        ACCELEROMETER = 0x00002000
    };
    public static class ProdTestData
    {
        static public TestType currentTest  ;
        static public int nTestResults = 0;
    }
}
