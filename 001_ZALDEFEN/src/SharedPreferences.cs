/*
 * Wraps an Android preferences store, named after the app's package, behind a lazily created
 * shared instance with four string settings. The constructor needs a current activity from the
 * CrossCurrentActivity plugin to open the store, so Instance must first be read while one is
 * available. Each setter writes through one shared editor and calls Apply. A null value is stored
 * as the same default the getter returns.
 */
using System.Text;

namespace ZALDEFEN
{
    using Android.Content;
    using App = Android.App;

    public class SharedPreferences
    {
        private ISharedPreferences _sharedPreferences;
        private ISharedPreferencesEditor _sharedPreferencesEditor;

        private static SharedPreferences _instance;

        public SharedPreferences()
        {
            _sharedPreferences =
                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetSharedPreferences(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.PackageName,
                    FileCreationMode.Private);
            // The editor is created once and reused by every setter.
            _sharedPreferencesEditor = _sharedPreferences.Edit();
        }

        public static SharedPreferences Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The instance is created on first read; the public setter lets it be
                    // replaced.
                    _instance = new SharedPreferences();
                }

                return _instance;
            }
            set { _instance = value; }
        }

        public string LanguagePreference
        {
            get
            {
                // Returns the string 2 when the key has never been written.
                return _sharedPreferences.GetString("LanguagePreference", "2");
            }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("LanguagePreference", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("LanguagePreference", "2");
                }
                // Apply updates the in-memory values at once and writes to disk in the background,
                // so a read right after the set sees the new value.
                _sharedPreferencesEditor.Apply();
            }
        }

        public string LanguageTempPreference
        {
            get
            {
                return _sharedPreferences.GetString("LanguageTempPreference", "2");
            }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("LanguageTempPreference", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("LanguageTempPreference", "2");
                }
                _sharedPreferencesEditor.Apply();
            }
        }

        public string TempLanguagePreference
        {
            get
            {
                // Unlike the other settings, this one defaults to an empty string, both when unset
                // and when set to null.
                return _sharedPreferences.GetString("TempLanguagePreference", string.Empty);
            }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("TempLanguagePreference", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("TempLanguagePreference", string.Empty);
                }
                _sharedPreferencesEditor.Apply();
            }
        }

        public string CourseLanguagePreference
        {
            get
            {
                return _sharedPreferences.GetString("CourseLanguagePreference", "2");
            }
            set
            {
                if (value != null)
                {
                    _sharedPreferencesEditor.PutString("CourseLanguagePreference", value);
                }
                else
                {
                    _sharedPreferencesEditor.PutString("CourseLanguagePreference", "2");
                }
                _sharedPreferencesEditor.Apply();
            }
        }
    }
}
