/*
 * Stand-in for Silverlight's System.Windows on the phone: the application object and the elements,
 * brushes and colours that the pages use. Nothing is drawn; the elements only hold their values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public partial class Application
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }

        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();

        public UIElement RootVisual { get; set; }

        public event EventHandler Exit;

        // The phone closes the app when the back key finds nothing to go back to.
        internal void Close() => Exit?.Invoke(this, EventArgs.Empty);
    }

    public class UIElement
    {
        public Visibility Visibility { get; set; }

        /// <summary>
        /// Only stored: Device taps a button whatever this holds, whereas on the phone an element
        /// with IsHitTestVisible false receives no taps.
        /// </summary>
        public bool IsHitTestVisible { get; set; } = true;
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public string Name { get; set; }

        public object FindName(string name) => names.TryGetValue(name, out var element) ? element : null;
    }
}

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel { }

    public class StackPanel : Panel { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        // A tap on the button.
        internal void OnClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class ListBox : FrameworkElement
    {
        public IEnumerable ItemsSource { get; set; }
    }
}

namespace System.Windows.Shapes
{
    public class Ellipse : FrameworkElement
    {
        public Brush Fill { get; set; }
    }
}

namespace System.Windows.Media
{
    public record struct Color(byte A, byte R, byte G, byte B);

    /// <summary>
    /// Only two of the real class's many named colours; Device prints any other colour by its
    /// value.
    /// </summary>
    public static class Colors
    {
        public static Color Green => new Color(0xFF, 0x00, 0x80, 0x00);
        public static Color Red => new Color(0xFF, 0xFF, 0x00, 0x00);
    }

    public class Brush { }

    public class SolidColorBrush : Brush
    {
        public Color Color { get; set; }
    }
}
