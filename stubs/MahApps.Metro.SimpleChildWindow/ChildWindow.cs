// Stand-in for MahApps.Metro.SimpleChildWindow (not served): ChildWindow as the project's code
// and XAML use it, a ContentControl shown while IsOpen, without the library's looks.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.SimpleChildWindow
{
    public class ChildWindow : ContentControl
    {
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(ChildWindow),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsOpenChanged));
        /// <summary>
        /// Title and ShowCloseButton are stored but nothing draws them, unlike the library's
        /// window, which shows a title bar and a close button.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(object), typeof(ChildWindow));
        public static readonly DependencyProperty ShowCloseButtonProperty =
            DependencyProperty.Register(nameof(ShowCloseButton), typeof(bool), typeof(ChildWindow));
        public static readonly RoutedEvent IsOpenChangedEvent =
            EventManager.RegisterRoutedEvent(nameof(IsOpenChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ChildWindow));
        public static readonly RoutedEvent ClosingFinishedEvent =
            EventManager.RegisterRoutedEvent(nameof(ClosingFinished), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ChildWindow));

        public ChildWindow()
        {
            Visibility = Visibility.Collapsed;
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public bool ShowCloseButton
        {
            get { return (bool)GetValue(ShowCloseButtonProperty); }
            set { SetValue(ShowCloseButtonProperty, value); }
        }

        public event RoutedEventHandler IsOpenChanged
        {
            add { AddHandler(IsOpenChangedEvent, value); }
            remove { RemoveHandler(IsOpenChangedEvent, value); }
        }

        public event RoutedEventHandler ClosingFinished
        {
            add { AddHandler(ClosingFinishedEvent, value); }
            remove { RemoveHandler(ClosingFinishedEvent, value); }
        }

        /// <summary>
        /// Raised when IsOpen turns false; setting Cancel keeps the window open.
        /// </summary>
        public event EventHandler<CancelEventArgs> Closing;

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ChildWindow window = (ChildWindow)d;
            bool open = (bool)e.NewValue;
            if (!open)
            {
                CancelEventArgs args = new CancelEventArgs();
                window.Closing?.Invoke(window, args);
                if (args.Cancel)
                {
                    window.IsOpen = true;
                    return;
                }
            }
            window.Visibility = open ? Visibility.Visible : Visibility.Collapsed;
            window.RaiseEvent(new RoutedEventArgs(IsOpenChangedEvent, window));
            if (!open)
                window.RaiseEvent(new RoutedEventArgs(ClosingFinishedEvent, window));
        }
    }
}
