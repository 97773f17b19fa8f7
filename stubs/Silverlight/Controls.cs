// Stand-in for Silverlight's elements and controls; State is an element's line on the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;

namespace System.Windows
{
    public class UIElement
    {
        internal readonly Dictionary<string, UIElement> Names = new Dictionary<string, UIElement>();
        internal object ToolTip;

        /// <summary>
        /// Nothing here raises MouseLeftButtonDown or MouseEnter, while Silverlight raises them on
        /// mouse input.
        /// </summary>
        public event EventHandler<MouseButtonEventArgs> MouseLeftButtonDown;
        public event EventHandler<MouseEventArgs> MouseEnter;

        internal virtual string State => null;

        public object FindName(string name)
        {
            UIElement element;
            return Names.TryGetValue(name, out element) ? element : null;
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public struct Point
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}

namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs
    {
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
    }
}

namespace System.Windows.Controls
{
    public class ContentControl : UIElement
    {
        public object Content { get; set; }

        public override string ToString() => Convert.ToString(Content);
    }

    public class UserControl : ContentControl
    {
    }

    public class Label : ContentControl
    {
        internal override string State => ToString();
    }

    public class Button : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        internal void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ComboBoxItem : ContentControl
    {
    }

    public class TabItem : ContentControl
    {
        public object Header { get; set; }

        public override string ToString() => Convert.ToString(Header);
    }

    public class Panel : UIElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Canvas : Panel
    {
    }

    public class TextBlock : UIElement
    {
    }

    public class TextBox : UIElement
    {
        public string Text { get; set; } = "";

        internal override string State => Text;
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public class Selector : UIElement
    {
        protected int index = -1;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public List<object> Items { get; } = new List<object>();

        public int SelectedIndex
        {
            get { return index; }
            set
            {
                if (value != index)
                {
                    index = value;
                    SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
                }
            }
        }

        internal override string State => index + " " + (index >= 0 && index < Items.Count ? Items[index] : null);
    }

    public class ComboBox : Selector
    {
    }

    public class TabControl : Selector
    {
        public TabControl()
        {
            index = 0;
        }
    }

    public static class ToolTipService
    {
        public static void SetToolTip(UIElement element, object toolTip)
        {
            element.ToolTip = toolTip;
        }
    }

    public class OpenFileDialog
    {
        /// <summary>
        /// Multiselect and Filter are stored but ignored, while Silverlight's dialog uses them to
        /// allow several files and to limit the listed types.
        /// </summary>
        public bool Multiselect { get; set; }
        public string Filter { get; set; }
        public FileInfo File { get; private set; }

        // The plug-in's next input line is the chosen file's path.
        public bool? ShowDialog()
        {
            // This opens from any call, unlike Silverlight, which throws a SecurityException when
            // the dialog is not opened from a user-initiated event.
            string path = Console.ReadLine();
            File = string.IsNullOrEmpty(path) || !System.IO.File.Exists(path) ? null : new FileInfo(path);
            return File != null;
        }
    }
}
