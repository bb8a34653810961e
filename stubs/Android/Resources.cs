// Stand-in for Android's resource system (Mono.Android Android.Content.Res): the ids come from the projects'
// generated Resource classes (found by reflection; a name has the same id in all of them), and values and
// layouts from the resource XML copied beside the program as res/<Project>/<folder>/<file>.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Graphics;
using Android.StandIn;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Shared = new Resources();

        /// <summary>
        /// defPackage is ignored: a name is looked up across all the projects' Resource classes,
        /// and an unknown one gives 0, as on Android.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage) => ResourceTable.Id(ResourceTable.Kind(defType), name);

        public int GetDimensionPixelSize(int id) => ResourceTable.Dimension(ResourceTable.Value(id));
    }

    public class TypedArray : Java.Lang.Object
    {
        readonly string[] values;

        internal TypedArray(string[] values)
        {
            this.values = values;
        }

        public string GetString(int index) => ResourceTable.Text(values[index]);

        public Color GetColor(int index, Color defValue) => values[index] == null ? defValue : ResourceTable.Color(values[index]);

        /// <summary>Gives the array back; nothing is pooled here.</summary>
        public void Recycle()
        {
        }
    }

    public class ColorStateList : Java.Lang.Object
    {
        public int DefaultColor { get; private set; }

        public static ColorStateList ValueOf(Color color) => new ColorStateList { DefaultColor = color };
    }
}

namespace Android.StandIn
{
    internal static class ResourceTable
    {
        internal const string AndroidNamespace = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<(string kind, string name), int> ids = new Dictionary<(string, string), int>();
        static readonly Dictionary<int, (string kind, string name)> names = new Dictionary<int, (string, string)>();
        static readonly Dictionary<(string kind, string name), string> values = new Dictionary<(string, string), string>();
        static readonly Dictionary<(string kind, string name), string> files = new Dictionary<(string, string), string>();

        static ResourceTable()
        {
            var root = Path.Combine(AppContext.BaseDirectory, "res");
            var projects = Directory.Exists(root) ? Directory.GetDirectories(root).Select(Path.GetFileName).ToList() : new List<string>();
            foreach (var kind in projects.Select(Load).Where(a => a != null).SelectMany(a => a.GetTypes())
                         .Where(t => t.Name == "Resource").SelectMany(t => t.GetNestedTypes()))
                foreach (var field in kind.GetFields().Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                {
                    var id = (int)field.GetRawConstantValue();
                    ids[(kind.Name, field.Name)] = id;
                    names[id] = (kind.Name, field.Name);
                }
            // the projects a project uses come first, so that its own values and layouts win, as with aapt
            foreach (var project in projects.OrderBy(p => Load(p)?.GetReferencedAssemblies().Count(r => projects.Contains(r.Name)) ?? 0))
                foreach (var folder in Directory.GetDirectories(Path.Combine(root, project)))
                    foreach (var file in Directory.GetFiles(folder, "*.xml"))
                    {
                        if (Path.GetFileName(folder) != "values")
                            files[(Kind(Path.GetFileName(folder)), Path.GetFileNameWithoutExtension(file))] = file;
                        else
                            foreach (var element in XDocument.Load(file).Root.Elements())
                                values[(Kind(element.Attribute("type")?.Value ?? element.Name.LocalName), element.Attribute("name")?.Value)] = element.Value;
                    }
        }

        static Assembly Load(string name)
        {
            try { return Assembly.Load(new AssemblyName(name)); }
            catch (IOException) { return null; }
        }

        /// <summary>The Resource class's nested class for a resource type: "drawable" -> Drawable, "dimen" -> Dimension.</summary>
        internal static string Kind(string type) => type == "attr" ? "Attribute" : type == "dimen" ? "Dimension" : char.ToUpperInvariant(type[0]) + type.Substring(1);

        internal static int Id(string kind, string name) => ids.TryGetValue((kind, name), out var id) ? id : 0;

        internal static string Name(int id) => names.TryGetValue(id, out var name) ? name.name : null;

        /// <summary>The id of a reference such as @+id/x, @id/x, @layout/x, @drawable/x.</summary>
        internal static int Reference(string reference)
        {
            var parts = reference.TrimStart('@', '+').Split('/');
            return Id(Kind(parts[0]), parts[1]);
        }

        /// <summary>
        /// A missing value throws KeyNotFoundException here, where Android throws
        /// Resources.NotFoundException.
        /// </summary>
        internal static string Value(int id) => names.TryGetValue(id, out var name) && values.TryGetValue(name, out var value) ? value
            : throw new KeyNotFoundException($"no resource value 0x{id:x8}");

        internal static string File(int id) => names.TryGetValue(id, out var name) && files.TryGetValue(name, out var file) ? file
            : throw new FileNotFoundException($"no resource file for 0x{id:x8} ({Name(id)})");

        /// <summary>A text attribute, with @string/x taken from the values.</summary>
        internal static string Text(string text) => text != null && text.StartsWith("@string/") ? Value(Reference(text)) : text;

        /// <summary>#RRGGBB or #AARRGGBB, or @color/x.</summary>
        internal static Color Color(string color)
        {
            if (color.StartsWith("@"))
                return Color(Value(Reference(color)));
            // Android also takes #RGB and #ARGB; this stub does not expand them and reads their
            // digits as one plain number.
            var argb = uint.Parse(color.TrimStart('#'), NumberStyles.HexNumber);
            return new Color((int)(color.Length == 7 ? argb | 0xFF000000 : argb));
        }

        /// <summary>A dimension such as 1px or 16dp, in pixels of the stand-in screen (density 1).</summary>
        internal static int Dimension(string dimension) =>
            (int)Math.Round(float.Parse(new string(dimension.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()), CultureInfo.InvariantCulture));
    }
}
