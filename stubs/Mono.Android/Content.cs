// Stand-in for Android.Content (+ .PM, .Res) and Android.OS: contexts, intents, shared preferences,
// and the app's resources and assets read from its own files in its output folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using AndroidHost;

namespace Android.OS
{
    /// <summary>
    /// Holds no values in this stub, unlike Android's Bundle, which is a key-value map.
    /// </summary>
    public class Bundle
    {
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }
}

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0
    }

    public class Context
    {
        public Resources Resources { get; } = new Resources();
        public AssetManager Assets { get; } = new AssetManager();
        public Java.IO.File FilesDir => new Java.IO.File(Host.DataFolder);

        // One small file per name in the device's data folder
        public ISharedPreferences GetSharedPreferences(String name, FileCreationMode mode)
        {
            // The mode is ignored and values go to a JSON file, whereas Android keeps an XML file
            // under shared_prefs.
            return new SharedPreferences(Path.Combine(Host.DataFolder, name + ".prefs.json"));
        }

        public void StartActivity(Intent intent) => Host.StartActivity(intent);
    }

    public class Intent
    {
        public const String ActionSend = "android.intent.action.SEND";
        public const String ActionChooser = "android.intent.action.CHOOSER";
        public const String ExtraSubject = "android.intent.extra.SUBJECT";
        public const String ExtraText = "android.intent.extra.TEXT";
        public const String ExtraTitle = "android.intent.extra.TITLE";
        public const String ExtraIntent = "android.intent.extra.INTENT";

        public Intent(String action)
        {
            Action = action;
        }

        /// <summary>
        /// The context is ignored here; Android uses it to give the component its package.
        /// </summary>
        public Intent(Context packageContext, System.Type type)
        {
            Component = type;
        }

        public String Action { get; }
        public System.Type Component { get; }
        public String Type { get; private set; }
        public Dictionary<String, Object> Extras { get; } = new Dictionary<String, Object>();

        public Intent SetType(String type)
        {
            Type = type;
            return this;
        }

        public Intent PutExtra(String name, String value)
        {
            Extras[name] = value;
            return this;
        }

        public String GetStringExtra(String name) => Extras.GetValueOrDefault(name) as String;

        public static Intent CreateChooser(Intent target, String title)
        {
            Intent chooser = new Intent(ActionChooser);
            chooser.Extras[ExtraIntent] = target;
            chooser.Extras[ExtraTitle] = title;
            return chooser;
        }
    }

    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
        String GetString(String key, String defValue);
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(String key, String value);
        bool Commit();
    }

    internal class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        private readonly String gPath;
        private readonly Dictionary<String, String> gEdits = new Dictionary<String, String>();

        public SharedPreferences(String path)
        {
            gPath = path;
        }

        private Dictionary<String, String> Read()
        {
            return File.Exists(gPath) ? JsonSerializer.Deserialize<Dictionary<String, String>>(File.ReadAllText(gPath)) : new Dictionary<String, String>();
        }

        /// <summary>
        /// Returns the same object each time, so edits begun from two Edit calls share one pending
        /// set, unlike Android, which hands out a new editor per call.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;

        public String GetString(String key, String defValue) => Read().GetValueOrDefault(key, defValue);

        public ISharedPreferencesEditor PutString(String key, String value)
        {
            gEdits[key] = value;
            return this;
        }

        public bool Commit()
        {
            Dictionary<String, String> values = Read();
            foreach (KeyValuePair<String, String> edit in gEdits)
                values[edit.Key] = edit.Value;
            gEdits.Clear();
            File.WriteAllText(gPath, JsonSerializer.Serialize(values));
            // Always true here: a failed write throws instead of giving false as Android does.
            return true;
        }
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        // The app's Assets folder in its output
        public Stream Open(String fileName) => File.OpenRead(Path.Combine(Host.AppFolder, "Assets", fileName));
    }

    public class Resources
    {
        // A constant of the app's Resource.<kind> class; a missing one fails loudly
        public static int IdOf(String kind, String name)
        {
            Object value = Kind(kind).GetField(name)?.GetRawConstantValue();
            return (int?)value ?? throw new KeyNotFoundException("No resource " + kind + "." + name);
        }

        public static String NameOf(String kind, int id)
        {
            return Kind(kind).GetFields().FirstOrDefault(f => (int)f.GetRawConstantValue() == id)?.Name
                ?? throw new KeyNotFoundException("No resource " + kind + " with id " + id);
        }

        // An @+id/X or @id/X reference
        internal static int IdOf(String reference) => IdOf("Id", reference.Substring(reference.IndexOf('/') + 1));

        internal static String Attribute(XElement element, String name)
        {
            return (String)element.Attribute(XNamespace.Get("http://schemas.android.com/apk/res/android") + name);
        }

        private static System.Type Kind(String kind) => Host.App.GetTypes().Single(t => t.Name == "Resource").GetNestedType(kind);

        // The file of a resource: Resources/<folder>/<name>.xml
        internal static XDocument Load(String folder, String kind, int id)
        {
            return XDocument.Load(Path.Combine(Host.AppFolder, "Resources", folder, NameOf(kind, id) + ".xml"));
        }

        // A literal text, or @string/X from Resources/values/Strings.xml
        internal static String Text(String value)
        {
            if (value == null || !value.StartsWith("@string/"))
                return value;
            String name = value.Substring("@string/".Length);
            XDocument strings = XDocument.Load(Path.Combine(Host.AppFolder, "Resources", "values", "Strings.xml"));
            return strings.Root.Elements("string").SingleOrDefault(s => (String)s.Attribute("name") == name)?.Value
                ?? throw new KeyNotFoundException("No string " + name);
        }

        public String GetString(int id) => Text("@string/" + NameOf("String", id));
    }
}
