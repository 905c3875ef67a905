using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using CleanMyPC.Common;
using Alvario.Infrastructure;
using CleanMyPC.Converters;

namespace CleanMyPC.ViewModel.SplashScreen
{
    sealed internal class SplashScreenViewModel : ViewModelBase
    {
        UserSettings userSettings;

        /// <summary>
        /// userSettings may be null; ShowLoadedData then formats Version and LastUpdate with null
        /// values instead of failing.
        /// </summary>
        public SplashScreenViewModel(UserSettings userSettings)
        {
            this.userSettings = userSettings;
        }

        #region Data

        private string _version;
        public string Version
        {
            get { return _version; }
            set
            {
                _version = value;
                RaisePropertyChanged(ThisPropertyName.GetPropertyName());
            }
        }

        private string _lastUpdate;
        public string LastUpdate
        {
            get { return _lastUpdate; }
            set
            {
                _lastUpdate = value;
                RaisePropertyChanged(ThisPropertyName.GetPropertyName());
            }
        }

        private string _activation;
        public string Activation
        {
            get { return _activation; }
            set
            {
                _activation = value;
                RaisePropertyChanged(ThisPropertyName.GetPropertyName());
            }
        }

        private string _copyright;
        public string Copyright
        {
            get { return _copyright; }
            set
            {
                _copyright = value;
                RaisePropertyChanged(ThisPropertyName.GetPropertyName());
            }
        }

        private string _copyrightShot;
        public string CopyrightShot
        {
            get { return _copyrightShot; }
            set
            {
                _copyrightShot = value;
                RaisePropertyChanged(ThisPropertyName.GetPropertyName());
            }
        }

        #endregion

        public void ShowLoadedData(object obj)
        {
            try
            {
                var converter = new DateTimeToFrendlyStringConverter();
                var currentLocale = obj as Locale;

                try
                {
                    Copyright = string.Format(currentLocale.Copyright, App.Copyright);
                    CopyrightShot = currentLocale.CopyrightShot;
                }
                catch
                {
                }
                Version = string.Format(currentLocale.Version, userSettings == null ? null : userSettings.Version);
                LastUpdate = string.Format(currentLocale.LastUpdated, converter.Convert(userSettings == null ? (DateTime?)null : userSettings.LastUpdatedDate, null, null, null));

                // The activation check runs off the calling thread, so Activation and its change
                // notice are set later from a pool thread; an exception there is not caught by the
                // surrounding catch.
                ThreadPool.QueueUserWorkItem(new WaitCallback(callBack => Activation = ActivationApp.IsActivatedContainer.IsActivated ?
                    currentLocale.RegisteredVersion : currentLocale.UnregisteredVersion));
            }
            catch
            {

            }
        }

        /// <summary>
        /// Lets the user drag the window while the left button is held down; senders that are not a
        /// Window are ignored.
        /// </summary>
        public void ActivationView_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var window = sender as Window;
            if (!(sender is Window))
                return;
            window.DragMove();
        }
    }
}
