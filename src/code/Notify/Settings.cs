/*
 * Holds the user's preferences and watch locations as one shared instance, Settings.Current,
 * loaded from a binary file under the user's application data folder and written back by Save. The
 * constructor sets the defaults and a new random ClientId, which carries over to later runs only
 * once Save has stored it. NotifyEngine reads ClientId and LocationSettings from Current on its
 * worker thread.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;

namespace _pelriRix.code.Notify
{
    [Serializable]
    public class Settings
    {
        #region Member variables

        /// <summary>
        /// De huidige instelling.
        /// </summary>
        static Settings _Current;
        /// <summary>
        /// The lock guards only the first load. The instance it returns is shared without any lock.
        /// </summary>
        static readonly object _CurrentLock = new object();

        #endregion

        #region Properties
        public static string SettingsFile
        {
            get
            {
                // Builds the path with a backslash, which fits Windows paths.
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\112-NL Desktop\settings.dat";
            }
        }
        public bool AutoStart { get; set; }
        
        
        public bool AutoUpdate { get; set; }
        public bool PlaySound { get; set; }
        public bool ShowPopup { get; set; }
        public bool MinimizeOnStartup { get; set; }
        public bool MinimizeOnClose { get; set; }

        public double MainWindowWidth { get; set; }
        public double MainWindowHeight { get; set; }
        public double MainWindowTop { get; set; }
        public double MainWindowLeft { get; set; }

        /// <summary>
        /// There is no setter, so callers fill this list through the getter. Loading from the file
        /// restores the field directly.
        /// </summary>
        private ObservableCollection<NotifyLocationSetting> _LocationSettings = new ObservableCollection<NotifyLocationSetting>();


        public ObservableCollection<NotifyLocationSetting> LocationSettings
        {
            get
            {
                return _LocationSettings;
            }

        }

        public string ClientId { get; set; }
        public WindowState MainWindowState { get; set; }

        /// <summary>
        /// Loaded lazily on first access, under a lock, since the UI and the engine thread both read
        /// it. An unreadable file silently yields defaults and a new ClientId.
        /// </summary>
        public static Settings Current
        {
            get
            {
                lock (_CurrentLock)
                {
                    if (_Current == null)
                    {
                        if (File.Exists(SettingsFile))
                        {
                            try
                            {
                                _Current = (Settings)Serializer.DeSerializeObject(SettingsFile);
                            }
                            catch 
                            {
                                _Current = new Settings();
                            }
                             
                        }
                        else
                            _Current = new Settings();
                    }
                    return _Current;
                }
            }
        }

        #endregion
        /// <summary>
        /// BinaryFormatter does not run this constructor when loading, so these defaults apply only
        /// to new instances, and a loaded instance keeps its stored values and ClientId.
        /// </summary>
        public Settings()
        {
            PlaySound = true;
            ShowPopup = true;
            AutoStart = true;
            AutoUpdate = true;
            MinimizeOnStartup = false;
            MinimizeOnClose = true;
            // Each new instance gets a different identifier, for example after the file is lost or
            // cannot be read.
            this.ClientId = Guid.NewGuid().ToString();
        }

        #region methods

        /// <summary>
        /// Creates the folder first, because FileStream will not create it. A failure is shown in a
        /// message box and not thrown, so the caller cannot tell that saving failed.
        /// </summary>
        public void Save()
        {
            try
            {
                if (!Directory.Exists(Path.GetDirectoryName(SettingsFile)))
                    Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));

                Serializer.SerializeObject(this, SettingsFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Er is iets misgegaan met opslaan van de instellingen. {0}", ex.Message), "Fout bij opslaan", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }
        #endregion
    }
}
