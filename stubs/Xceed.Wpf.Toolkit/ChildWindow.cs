// Stand-in for the Xceed Extended WPF Toolkit (not served): ChildWindow as the project's code and
// XAML use it, a ContentControl shown by Show and hidden by Close, without the toolkit's looks.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public enum WindowStartupLocation
    {
        Center
    }

    public class ChildWindow : ContentControl
    {
        public static readonly DependencyProperty WindowStartupLocationProperty =
            DependencyProperty.Register(nameof(WindowStartupLocation), typeof(WindowStartupLocation), typeof(ChildWindow));

        public ChildWindow()
        {
            Visibility = Visibility.Collapsed;
        }

        public WindowStartupLocation WindowStartupLocation
        {
            get { return (WindowStartupLocation)GetValue(WindowStartupLocationProperty); }
            set { SetValue(WindowStartupLocationProperty, value); }
        }

        /// <summary>
        /// Raised by Close; setting Cancel keeps the window shown.
        /// </summary>
        public event EventHandler<CancelEventArgs> Closing;

        public void Show()
        {
            Visibility = Visibility.Visible;
        }

        public void Close()
        {
            CancelEventArgs args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            if (!args.Cancel)
                Visibility = Visibility.Collapsed;
        }
    }
}
