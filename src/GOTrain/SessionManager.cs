using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace GOTrain
{
    /// <summary>
    /// Wraps a private preferences file that holds the per-install id.
    /// </summary>
    public class SessionManager
    {
        // Shared Preferences
        ISharedPreferences pref;

        // Editor for Shared preferences
        ISharedPreferencesEditor editor;

        // Context
        Context context;

        // Shared preferences file name
        private const string PreferencesName = "OnTheGO";

        // All Shared Preferences Keys
        public const string PREF_KEY_UID = "UUID";

        // Constructor
        public SessionManager(Context pContext)
        {
            this.context = pContext;
            pref = this.context.GetSharedPreferences(PreferencesName, FileCreationMode.Private);
            // One editor is kept for the object's lifetime, and every setter reuses it.
            editor = pref.Edit();
        }

        public void SetUniqueInstallId(string uid)
        {
            // Storing id in pref
            editor.PutString(SessionManager.PREF_KEY_UID, uid);

            // commit changes
            editor.Commit();
        }

        public string GetUniqueInstallId()
        {
            // Returns null until SetUniqueInstallId has stored a value on this install.
            return pref.GetString(PREF_KEY_UID, null);
        }
    }
}
