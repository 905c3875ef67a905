/*
 * Holds the view-model state for the main window's start, stop and clean buttons. A container
 * exposes one ButtonStateProvider per button, with default colors green, red and blue, and raises
 * PropertyChanged when a provider is replaced so bindings re-read it. Each ButtonStateProvider
 * carries the caption, enabled state and visibility as WPF dependency properties, and the color as
 * a plain notifying property. It also has a ButtonClicked event that the view fires through
 * RaiseClickEvent. Captions are bound into the application's Strings object by ChangeBindingPath.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CleanMyPC.Controls.Buttons;
using Common.Classes;
using DevMateKit;
using Microsoft.Practices.Unity;
using SearchHelper;

namespace CleanMyPC.MainControls
{
    public class MainWindowButtonsStateProvider : INotifyPropertyChanged
    {
        /// <summary>
        /// These initial instances never get Parent set, because only the property setters assign
        /// it.
        /// </summary>
        private ButtonStateProvider startButtonProvider = new ButtonStateProvider {ButtonColor = ColoredButtonColors.Green};
        private ButtonStateProvider stopButtonProvider = new ButtonStateProvider {ButtonColor = ColoredButtonColors.Red};
        private ButtonStateProvider cleanButtonProvider= new ButtonStateProvider {ButtonColor = ColoredButtonColors.Blue};

        public MainWindowButtonsStateProvider()
        {
        }

        public ButtonStateProvider StartButtonProvider
        {
            get { return startButtonProvider; }
            set
            {
                // Compares by reference, so assigning the same instance again raises no
                // PropertyChanged.
                if (startButtonProvider != value)
                {
                    startButtonProvider = value;
                    if (startButtonProvider != null) startButtonProvider.Parent = this;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("StartButtonProvider"));
                }
            }
        }

        public ButtonStateProvider StopButtonProvider
        {
            get { return stopButtonProvider; }
            set
            {
                if (stopButtonProvider != value)
                {
                    stopButtonProvider = value;
                    // Any provider assigned here is hidden at once, whatever Visibility it had
                    // before.
                    if (stopButtonProvider != null) stopButtonProvider.Visibility = Visibility.Collapsed;
                    if (stopButtonProvider != null) stopButtonProvider.Parent = this;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("StopButtonProvider"));
                }
            }
        }

        public ButtonStateProvider CleanButtonProvider
        {
            get { return cleanButtonProvider; }
            set
            {
                if (cleanButtonProvider != value)
                {
                    cleanButtonProvider = value;
                    if (cleanButtonProvider != null) cleanButtonProvider.Parent = this;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("CleanButtonProvider"));
                }
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised only when a whole provider is replaced, not when a provider's own values change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }


    /// <summary>
    /// Deriving from DependencyObject ties each instance to the thread that created it, so its
    /// dependency properties must be read and set there.
    /// </summary>
    public class ButtonStateProvider : DependencyObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Set by the container's setters on assignment; stays null for a provider created any
        /// other way.
        /// </summary>
        public MainWindowButtonsStateProvider Parent;
        private bool isEnabled = true;
        private ColoredButtonColors buttonColor = ColoredButtonColors.Green;

        /// <summary>
        /// Caption, enabled state and visibility are dependency properties, so their changes reach
        /// bindings through the property system rather than through PropertyChanged.
        /// </summary>
        public static readonly DependencyProperty LocaleTextProperty =
            DependencyProperty.Register("LocaleText", typeof(string), typeof(ButtonStateProvider),
                                        new FrameworkPropertyMetadata(string.Empty));
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register("IsEnabled", typeof(bool), typeof(ButtonStateProvider),
                                        new UIPropertyMetadata(true));
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.Register("Visibility", typeof (Visibility), typeof (ButtonStateProvider),
                                        new UIPropertyMetadata(Visibility.Visible));

        private Visibility _visibility=Visibility.Visible;

        public string LocaleText
        {
            get
            {
                return (string)GetValue(LocaleTextProperty);
            }
            set
            {
                SetValue(LocaleTextProperty, value);
            }

        }

        public bool IsEnabled
        {
            get
            {
                return (bool)GetValue(IsEnabledProperty);
            }
            set
            {
                SetValue(IsEnabledProperty, value);
            }

        }

        public Visibility Visibility
        {
            get
            {
                return (Visibility)GetValue(VisibilityProperty);
            }
            set
            {
                SetValue(VisibilityProperty, value);
            }
        }

        /// <summary>
        /// Unlike the dependency properties, color is kept in a field and announces its changes
        /// only via PropertyChanged.
        /// </summary>
        public ColoredButtonColors ButtonColor
        {
            get { return buttonColor; }
            set
            {
                if (buttonColor != value)
                {
                    buttonColor = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("ButtonColor"));
                }
            }
        }


        /// <summary>
        /// Binds the caption to a path under Strings on Application.Current. For example, "Scan"
        /// becomes "Strings.Scan". Each call replaces the previous caption binding.
        /// </summary>
        public void ChangeBindingPath(string newPath)
        {
            BindingOperations.SetBinding(this, LocaleTextProperty, new Binding("Strings."+newPath) {Source = Application.Current});
        }

        /// <summary>
        /// Lets the caller supply any binding for IsEnabled, replacing the current binding or
        /// value.
        /// </summary>
        public void ChangeEnabledBindingPath(BindingBase binding)
        {
            BindingOperations.SetBinding(this, IsEnabledProperty, binding);
        }

        /// <summary>
        /// Matches the RoutedEventHandler signature, so it can be attached straight to a control's
        /// Click. It passes the sender and args on unchanged, and does nothing when no handler is
        /// subscribed.
        /// </summary>
        public void RaiseClickEvent(object sender, RoutedEventArgs e)
        {
            if (ButtonClicked != null)
                ButtonClicked(sender, e);
        }

        public event RoutedEventHandler ButtonClicked;
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
