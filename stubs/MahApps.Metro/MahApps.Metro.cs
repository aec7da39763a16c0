// Stand-in for MahApps.Metro (not served): MetroWindow, ProgressRing, DateTimePicker,
// TextBoxHelper.Watermark and TreeHelper as the project's code and XAML use them, on plain WPF
// bases and without MahApps' looks.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// These flags are plain properties with no effect here; in MahApps they are dependency
    /// properties that hide the title bar and its buttons.
    /// </summary>
    public class MetroWindow : Window
    {
        public bool ShowTitleBar { get; set; } = true;
        public bool ShowMinButton { get; set; } = true;
        public bool ShowMaxRestoreButton { get; set; } = true;
        public bool ShowCloseButton { get; set; } = true;
    }

    public class ProgressRing : Control
    {
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(ProgressRing));

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }
    }

    public class DateTimePicker : Control
    {
        public static readonly DependencyProperty SelectedDateTimeProperty =
            DependencyProperty.Register(nameof(SelectedDateTime), typeof(DateTime?), typeof(DateTimePicker),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public DateTime? SelectedDateTime
        {
            get { return (DateTime?)GetValue(SelectedDateTimeProperty); }
            set { SetValue(SelectedDateTimeProperty, value); }
        }
    }

    public static class TextBoxHelper
    {
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.RegisterAttached("Watermark", typeof(string), typeof(TextBoxHelper));

        public static string GetWatermark(DependencyObject obj)
        {
            return (string)obj.GetValue(WatermarkProperty);
        }

        public static void SetWatermark(DependencyObject obj, string value)
        {
            obj.SetValue(WatermarkProperty, value);
        }
    }

    public static class TreeHelper
    {
        /// <summary>
        /// First descendant in the visual tree of type T with the given name, or null.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : FrameworkElement
        {
            foreach (T child in FindChildren<T>(parent))
            {
                if (child.Name == childName)
                    return child;
            }
            return null;
        }

        /// <summary>
        /// All descendants in the visual tree of type T, depth first.
        /// </summary>
        public static IEnumerable<T> FindChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                yield break;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found)
                    yield return found;
                foreach (T descendant in FindChildren<T>(child))
                    yield return descendant;
            }
        }
    }
}
