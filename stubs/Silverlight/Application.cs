// Stand-in for Silverlight's Application, Deployment and Dispatcher (run by Plugin.cs).
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace System.Windows
{
    public partial class Application
    {
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public UIElement RootVisual { get; set; }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; internal set; }
        public bool Handled { get; set; }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        internal readonly Queue<Action> Work = new Queue<Action>();

        /// <summary>
        /// This returns void and only queues the action, while Silverlight's version returns a
        /// DispatcherOperation and runs the action on the UI thread.
        /// </summary>
        public void BeginInvoke(Action action)
        {
            Work.Enqueue(action);
        }
    }
}

namespace System.Windows.Ink
{
}

namespace System.Windows.Media.Animation
{
}

namespace System.Windows.Controls.Primitives
{
}
