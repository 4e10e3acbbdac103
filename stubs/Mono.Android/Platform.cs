// Stand-in for the small parts of Android and Java the app uses: graphics colours, HTML text, logging,
// URI encoding, UUIDs, files, the platform's own resource ids, System.Json (its parsing handed on to
// System.Text.Json), and one type for each namespace the app only names in a using line.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Android
{
    // The platform's resource ids (android.R)
    public class Resource
    {
        public class Color
        {
            public const int Transparent = 17170445;
        }

        public class Drawable
        {
            public const int StarBigOff = 17301515;
            public const int StarBigOn = 17301516;
        }

        public class Id
        {
            public const int Home = 16908332;
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int gArgb;

        public Color(int argb)
        {
            gArgb = argb;
        }

        public static Color White => new Color(-1);

        public static Color Rgb(int red, int green, int blue) => new Color(unchecked((int)0xFF000000) | red << 16 | green << 8 | blue);

        // #RRGGBB or #AARRGGBB
        public static Color ParseColor(String colorString)
        {
            // Only hex forms are read; Android's parseColor also accepts some colour names such as
            // "red".
            uint value = Convert.ToUInt32(colorString.Substring(1), 16);
            return new Color(unchecked((int)(colorString.Length == 7 ? value | 0xFF000000 : value)));
        }

        public static explicit operator int(Color color) => color.gArgb;

        public override String ToString() => "#" + (gArgb & 0xFFFFFF).ToString("X6");
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable()
        {
        }

        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}

namespace Android.Text
{
    public static class Html
    {
        // The text without its tags
        public static String FromHtml(String source) => WebUtility.HtmlDecode(Regex.Replace(source, "<[^>]*>", ""));
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2
    }

    // One line on standard error
    public static class Log
    {
        /// <summary>
        /// Returns 0, whereas Android returns the number of bytes written.
        /// </summary>
        public static int Info(String tag, String msg) => Write("I", tag, msg);

        public static int Error(String tag, String msg) => Write("E", tag, msg);

        private static int Write(String level, String tag, String msg)
        {
            Console.Error.WriteLine(level + "/" + tag + ": " + msg);
            return 0;
        }
    }
}

namespace Android.Net
{
    public abstract class Uri
    {
        /// <summary>
        /// EscapeDataString also escapes ! ' ( ) and *, which Android's Uri.encode leaves as they
        /// are.
        /// </summary>
        public static String Encode(String s) => System.Uri.EscapeDataString(s);
    }
}

namespace Java.Util
{
    public class UUID
    {
        private readonly Guid gValue;

        private UUID(Guid value)
        {
            gValue = value;
        }

        public static UUID RandomUUID() => new UUID(Guid.NewGuid());

        public override String ToString() => gValue.ToString();
    }
}

namespace Java.IO
{
    public class File
    {
        public File(String path)
        {
            AbsolutePath = path;
        }

        public String AbsolutePath { get; }
    }
}

namespace System.Json
{
    public class JsonValue
    {
        private readonly JsonElement gElement;

        protected JsonValue(JsonElement element)
        {
            gElement = element;
        }

        public static JsonValue Load(Stream stream) => new JsonValue(JsonDocument.Parse(stream).RootElement);

        public int Count => gElement.ValueKind == JsonValueKind.Array ? gElement.GetArrayLength() : gElement.EnumerateObject().Count();

        public JsonValue this[int index] => new JsonValue(gElement[index]);

        public JsonValue this[String key] => new JsonValue(gElement.GetProperty(key));

        public bool ContainsKey(String key) => gElement.TryGetProperty(key, out _);

        public static implicit operator String(JsonValue value)
        {
            switch (value.gElement.ValueKind)
            {
                case JsonValueKind.String:
                    return value.gElement.GetString();
                case JsonValueKind.Null:
                    return null;
                default:
                    return value.gElement.GetRawText();
            }
        }
    }

    public class JsonObject : JsonValue
    {
        private JsonObject(JsonElement element) : base(element)
        {
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(String fullName)
        {
        }

        public bool IsApplication { get; set; }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
    }
}

namespace Android.Media
{
    public class MediaPlayer
    {
    }
}

namespace Android.Locations
{
    public class Location
    {
    }
}

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : System.Net.Http.HttpClientHandler
    {
    }
}
