/*
 * Stand-in for the phone: starts the App as the phone starts an app, prints the current page after
 * each step and reads lines: "tap NAME" (an x:Name or a button's text), "back" (the hardware back
 * key) and "quit". It ends at the end of its input, or when the app closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;

public static class Device
{
    public static void Main() => Run(Console.In, Console.Out);

    public static void Run(TextReader input, TextWriter output)
    {
        var app = new CareTestSequence.App();
        var frame = (PhoneApplicationFrame)app.RootVisual;
        var closed = false;
        app.Exit += (sender, e) => closed = true;
        Print(frame, output);
        for (string line; !closed && (line = input.ReadLine()) != null && line.Trim() != "quit";)
        {
            var words = line.Trim().Split(' ', 2);
            var element = words.Length == 2 ? Visible(frame.Content).FirstOrDefault(e => ((FrameworkElement)e).Name == words[1] || (e as Button)?.Content as string == words[1]) : null;
            if (words[0] == "back")
                frame.PressBack();
            else if (words[0] == "tap" && element != null)
                (element as Button)?.OnClick();
            else
            {
                output.WriteLine(words[0] == "tap" ? "no " + words.ElementAtOrDefault(1) + " on this page" : "type tap NAME, back or quit");
                continue;
            }
            if (closed)
                output.WriteLine("app closed");
            else
                Print(frame, output);
        }
    }

    static void Print(PhoneApplicationFrame frame, TextWriter output)
    {
        output.WriteLine("== " + frame.CurrentSource);
        foreach (var element in Visible(frame.Content))
        {
            if (element is TextBlock { Text: { Length: > 0 } text })
                output.WriteLine("text: " + text);
            else if (element is Button button)
                output.WriteLine("button: " + button.Content);
            else if (element is ListBox list)
                foreach (var item in list.ItemsSource ?? Array.Empty<object>())
                    output.WriteLine("item: " + item);
            else if (element is Ellipse ellipse)
                output.WriteLine(ellipse.Name + ": " + ColourName(ellipse.Fill));
        }
    }

    static string ColourName(Brush brush) => brush is SolidColorBrush solid
        ? typeof(Colors).GetProperties().FirstOrDefault(p => solid.Color.Equals(p.GetValue(null)))?.Name ?? solid.Color.ToString()
        : "none";

    // The element and all below it, unless it is collapsed.
    static IEnumerable<UIElement> Visible(object element)
    {
        if (element is not UIElement shown || shown.Visibility == Visibility.Collapsed)
            yield break;
        yield return shown;
        IEnumerable<object> children = element is Panel panel ? panel.Children : new[] { (element as ContentControl)?.Content };
        foreach (var child in children)
            foreach (var below in Visible(child))
                yield return below;
    }
}
