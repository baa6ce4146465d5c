/*
 * A technician's five uses of the app, each typed from the start into the device stand-in, and the
 * rules they rest on.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CareTestSequence;
using Xunit;

public class TestSequenceTests
{
    /// <summary>
    /// The assembly names of the test pages in the order the sequence opens them; each test page's
    /// address begins with "/" and one of these names.
    /// </summary>
    static readonly string[] Tests = { "LCD", "Vibra", "LedKeypad", "AudioLoopback", "Camera", "HardwareButtons", "Dtmf", "Touch", "Headset", "Als", "Speaker", "Proximity", "Magnetometer", "PowerSource", "Accelerometer" };
    /// <summary>
    /// The summary's ellipse names, in the same order as Tests, so an index here matches both Tests
    /// and the index passed to Sequence.
    /// </summary>
    static readonly string[] Ellipses = { "LCD", "VIBRA", "KEYPAD_LED", "AUDIO_LOOPBACK", "CAMERA", "KEYPAD", "DTMF", "TOUCH", "HEADSET", "ALS", "SPEAKER", "PROXIMITY", "MAGNETOMETER", "POWER_SOURCE", "ACCELEROMETER" };
    const string Summary = "== /CareTestSequence;component/NewSummary.xaml";

    // The shared state as the phone starts the app.
    public TestSequenceTests()
    {
        // ProdTestData's fields are static and outlive each test, while xUnit builds a new
        // instance per test, so without this a test would start from the last one's results.
        ProdTestData.currentTest = 0;
        ProdTestData.nTestResults = 0;
    }

    static string[] Run(params string[] lines)
    {
        var output = new StringWriter();
        Device.Run(new StringReader(string.Join("\n", lines)), output);
        // Splitting on "\n" with TrimEntries also drops the "\r" that WriteLine adds where the
        // newline is "\r\n", and empty lines go.
        return output.ToString().Split('\n', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
    }

    // Done, then Pass or Fail, for each of the fifteen tests.
    static string[] Sequence(Func<int, bool> passed) => Enumerable.Range(0, 15).SelectMany(i => new[] { "tap Done", passed(i) ? "tap Pass" : "tap Fail" }).ToArray();

    /// <summary>
    /// Keeps only the summary's ellipse lines, which Device prints as "NAME: Colour".
    /// </summary>
    static string[] Colours(string[] output) => output.Where(line => line.EndsWith(": Green") || line.EndsWith(": Red")).ToArray();

    [Fact]
    public void QuestionNamesTheTestFromItsIdOrAsksPlainly()
    {
        // LCD's Done and Pass lead to the Vibra test, whose Done opens PassFailPage with id=Vibra,
        // so the last text printed is its question.
        Assert.Equal("text: Result of Vibra?", Run("tap Done", "tap Pass", "tap Done").Last(line => line.StartsWith("text:")));

        // A second App becomes Application.Current and its page is read straight from its frame.
        var app = new App();
        app.RootFrame.Navigate(new Uri("/CareTestSequence;component/PassFailPage.xaml", UriKind.Relative));
        Assert.Equal("Test result?", ((TextBlock)((FrameworkElement)app.RootFrame.Content).FindName("testName")).Text);
    }

    [Fact]
    public void SequenceOpensTheFifteenTestsInOrderThenTheSummary()
    {
        var pages = Run(Sequence(i => true)).Where(line => line.StartsWith("== ")).ToArray();
        // Thirty-one pages: each test page, then its PassFailPage, and the summary last;
        // StartsWith allows for the query after each name.
        var expected = Tests.SelectMany(test => new[] { "== /" + test + ";", "== /CareTestSequence;component/PassFailPage.xaml?id=" + test }).Append(Summary).ToArray();
        Assert.Equal(expected.Length, pages.Length);
        Assert.All(expected.Zip(pages), pair => Assert.StartsWith(pair.First, pair.Second));
    }

    [Fact]
    public void SummaryColoursEachTestByItsOwnBitThenClearsThem()
    {
        // Passes the tests whose index has the given bit: any two tests, POWER_SOURCE (0x4000) and
        // ACCELEROMETER (0x2000) among them, differ in one of these runs.
        foreach (var bit in new[] { 1, 2, 4, 8 })
        {
            var output = Run(Sequence(i => (i & bit) != 0));
            // The summary lists one item per test.
            Assert.Equal(15, output.Count(line => line.StartsWith("item: ")));
            Assert.Equal(Ellipses.Select((name, i) => name + ((i & bit) != 0 ? ": Green" : ": Red")), Colours(output));
            // The summary clears the results once it has shown them.
            Assert.Equal(0, ProdTestData.nTestResults);
        }
    }

    [Fact]
    public void BackFromSummaryUnwindsToTheFirstPageAndASecondRunStartsClean()
    {
        var output = Run(Sequence(i => true).Append("back").Concat(Sequence(i => false)).ToArray());
        var pages = output.Where(line => line.StartsWith("== ")).ToArray();
        // Thirty-one pages per run: the start page and one per tap; the back key prints only the
        // page it ends on, the LCD page at index 31, not each step between.
        Assert.Equal(62, pages.Length);
        Assert.StartsWith("== /LCD;", pages[31]);
        Assert.StartsWith(Summary, pages[^1]);
        // The first fifteen colours are the first summary's; the second run's all turn red, so no
        // pass carried over.
        Assert.All(Colours(output).Take(15), line => Assert.EndsWith(": Green", line));
        Assert.All(Colours(output).Skip(15), line => Assert.EndsWith(": Red", line));
        Assert.False((bool)Application.Current.Resources["TestSequenceBack"]);
    }

    [Fact]
    public void BackMidSequenceReturnsToTheFirstPageWithResultsCleared()
    {
        // Five taps end on the LedKeypad PassFailPage, two results in; the back key then goes to
        // the first page.
        var pages = Run("tap Done", "tap Pass", "tap Done", "tap Pass", "tap Done", "back").Where(line => line.StartsWith("== ")).ToArray();
        Assert.StartsWith("== /LCD;", pages[^1]);
        // An empty back stack: a further back key would close the app.
        Assert.False(((App)Application.Current).RootFrame.CanGoBack);
        Assert.Equal(0, ProdTestData.nTestResults);
    }
}
