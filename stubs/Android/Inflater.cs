// Stand-in for Android.Views.LayoutInflater (Mono.Android): builds views from the projects' layout XML
// (copied beside the program as res/<Project>/layout/<name>.xml). A tag names the view class: Android's
// short names, AndroidX and Material by their Java names, custom views by their C# full name; each is made
// through its (Context, IAttributeSet) constructor. <include> and <merge> are followed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.StandIn;
using Android.Util;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly Dictionary<string, Type> viewTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var layout = XDocument.Load(ResourceTable.File(resource)).Root;
            // A <merge> root goes into root without checking attachToRoot. Android throws an
            // InflateException unless a root is given and attachToRoot is true.
            if (layout.Name.LocalName == "merge")
            {
                AddChildren(root, layout);
                return root;
            }
            var view = Create(layout);
            // With attachToRoot false, root is not used at all. Android still takes the view's
            // layout parameters from root.
            if (root == null || !attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }

        void AddChildren(ViewGroup parent, XElement element)
        {
            foreach (var child in element.Elements())
            {
                if (child.Name.LocalName != "include")
                {
                    parent.AddView(Create(child));
                    continue;
                }
                var included = XDocument.Load(ResourceTable.File(ResourceTable.Reference(child.Attribute("layout").Value))).Root;
                if (included.Name.LocalName == "merge")
                {
                    AddChildren(parent, included);
                    continue;
                }
                var view = Create(included);
                // Only the include tag's android:id is carried over. Android also lets the
                // include's layout_ attributes override those of the included root.
                if (new XmlAttributes(child).GetAttributeValue(ResourceTable.AndroidNamespace, "id") is string id)
                    view.Id = ResourceTable.Reference(id);
                parent.AddView(view);
            }
        }

        View Create(XElement element)
        {
            var view = (View)Activator.CreateInstance(ViewType(element.Name.LocalName),
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.DoNotWrapExceptions, null,
                new object[] { Context, new XmlAttributes(element) }, null);
            if (view is ViewGroup group)
                AddChildren(group, element);
            return view;
        }

        static Type ViewType(string tag)
        {
            var name = !tag.Contains('.') ? (tag == "View" ? "Android.Views.View" : "Android.Widget." + tag)
                : tag == "io.supercharge.shimmerlayout.ShimmerLayout" ? "Supercharge.ShimmerLayout"
                : tag.StartsWith("com.") ? tag.Substring(4) : tag;
            lock (viewTypes)
            {
                if (!viewTypes.ContainsKey(name))
                    foreach (var type in AppDomain.CurrentDomain.GetAssemblies()
                                 .Where(a => a == typeof(View).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "Mono.Android"))
                                 .SelectMany(a => a.GetTypes()).Where(t => typeof(View).IsAssignableFrom(t)))
                        viewTypes[type.FullName] = type;
                return viewTypes.TryGetValue(name, out var found) ? found : throw new InvalidOperationException($"No view class for <{tag}>.");
            }
        }
    }
}

namespace Android.StandIn
{
    /// <summary>A layout element's attributes: android: ones for the views, the others for ObtainStyledAttributes.</summary>
    internal sealed class XmlAttributes : IAttributeSet
    {
        readonly XElement element;

        internal XmlAttributes(XElement element)
        {
            this.element = element;
        }

        public string GetAttributeValue(string namespaceURI, string name) => element.Attribute(XName.Get(name, namespaceURI ?? ""))?.Value;

        internal string Custom(string name) => element.Attributes().FirstOrDefault(a => a.Name.LocalName == name
            && a.Name.NamespaceName != ResourceTable.AndroidNamespace && a.Name.Namespace != XNamespace.Xmlns)?.Value;
    }
}
