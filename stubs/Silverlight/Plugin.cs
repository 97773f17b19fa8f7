// Stand-in for the Silverlight browser plug-in: it starts the application, loads its XAML, prints the
// screen and takes a user action from each input line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Maps.MapControl;

namespace System.Windows
{
    public partial class Application
    {
        internal static Uri Site;

        public static int Main(string[] args)
        {
            Site = new Uri(args.Length > 0 ? args[0] : "http://127.0.0.1:8080/");
            Application app = (Application)Activator.CreateInstance(typeof(Application).Assembly.GetTypes().First(t => t.IsSubclassOf(typeof(Application))));
            if (!app.Run(() => app.Startup?.Invoke(app, new StartupEventArgs())))
            {
                return 1;
            }
            Print(app.RootVisual);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] parts = line.Split(' ', 2);
                if (!app.Run(() => Act(app.RootVisual.FindName(parts[0]), parts.Length > 1 ? parts[1] : "")))
                {
                    return 1;
                }
                Print(app.RootVisual);
            }
            return app.Run(() => app.Exit?.Invoke(app, EventArgs.Empty)) ? 0 : 1;
        }

        private static void Print(UIElement root)
        {
            Console.WriteLine("====");
            foreach (KeyValuePair<string, UIElement> pair in root.Names.Where(p => p.Value.State != null))
            {
                Console.WriteLine(pair.Key + ": " + pair.Value.State);
            }
        }

        private static void Act(object element, string value)
        {
            if (element is TextBox)
            {
                ((TextBox)element).Text = value;
            }
            else if (element is Selector)
            {
                ((Selector)element).SelectedIndex = int.Parse(value);
            }
            else if (element is Button)
            {
                ((Button)element).OnClick();
            }
            else if (element is Map)
            {
                double[] point = value.Split(',').Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray();
                ((Map)element).DoubleClick(new Point { X = point[0], Y = point[1] });
            }
        }

        // Runs an action and then the dispatcher's queue; an exception that leaves either goes to
        // UnhandledException, and one that the application leaves unhandled stops the plug-in.
        private bool Run(Action action)
        {
            Queue<Action> work = Deployment.Current.Dispatcher.Work;
            for (Action next = action; next != null; next = work.Count > 0 ? work.Dequeue() : null)
            {
                try
                {
                    next();
                }
                catch (Exception exception)
                {
                    ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
                    UnhandledException?.Invoke(this, e);
                    if (!e.Handled)
                    {
                        Console.WriteLine(exception);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The resource is a manifest resource named from the URI, so
        /// /DisasterMgmt;component/MainPage.xaml becomes DisasterMgmt.MainPage.xaml, whereas
        /// Silverlight reads component resources from the application package.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string name = resourceLocator.OriginalString.TrimStart('/').Replace(";component/", ".");
            using (Stream stream = component.GetType().Assembly.GetManifestResourceStream(name))
            {
                Apply(component, XElement.Load(stream), component as UIElement);
            }
        }

        /// <summary>
        /// This parser differs from Silverlight's XAML parser in four ways. Attributes that match
        /// no event or writable property are skipped silently. Property elements such as
        /// Grid.RowDefinitions are dropped. Child types are looked up only in this assembly. Markup
        /// extensions in attribute values are not evaluated.
        /// </summary>
        private static void Apply(object target, XElement element, UIElement scope)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                EventInfo handler = target.GetType().GetEvent(attribute.Name.LocalName);
                PropertyInfo property = target.GetType().GetProperty(attribute.Name.LocalName);
                if (attribute.Name == XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml"))
                {
                    scope.Names[attribute.Value] = (UIElement)target;
                }
                else if (handler != null)
                {
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, scope, attribute.Value));
                }
                else if (property != null && property.CanWrite)
                {
                    Type kind = property.PropertyType;
                    property.SetValue(target, kind.IsEnum ? Enum.Parse(kind, attribute.Value) : Convert.ChangeType(attribute.Value, kind, CultureInfo.InvariantCulture));
                }
            }
            foreach (XElement child in element.Elements().Where(e => !e.Name.LocalName.Contains('.')))
            {
                string space = child.Name.NamespaceName.StartsWith("clr-namespace:") ? child.Name.NamespaceName.Substring(14).Split(';')[0] : "System.Windows.Controls";
                object item = Activator.CreateInstance(typeof(Application).Assembly.GetType(space + "." + child.Name.LocalName));
                Apply(item, child, scope);
                if (target is Panel)
                {
                    ((Panel)target).Children.Add((UIElement)item);
                }
                else if (target is Selector)
                {
                    ((Selector)target).Items.Add(item);
                }
                else
                {
                    ((ContentControl)target).Content = item;
                }
            }
        }
    }
}
