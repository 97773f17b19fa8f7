// Stand-in for Silverlight's HtmlPage (the script console is standard error) and WebClient.
using System;
using System.IO;
using System.Net.Http;
using System.Windows;

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public class HtmlWindow
    {
        /// <summary>
        /// This only writes the script to standard error and returns nothing, while Silverlight's
        /// Eval runs the script in the page and returns its result.
        /// </summary>
        public void Eval(string code)
        {
            Console.Error.WriteLine(code);
        }
    }
}

namespace System.Net
{
    public class WebClient
    {
        public event EventHandler<OpenWriteCompletedEventArgs> OpenWriteCompleted;

        public void OpenWriteAsync(Uri address)
        {
            OpenWriteCompletedEventArgs e = new OpenWriteCompletedEventArgs { Result = new UploadStream { Address = new Uri(Application.Site, address) } };
            Deployment.Current.Dispatcher.BeginInvoke(() => OpenWriteCompleted?.Invoke(this, e));
        }
    }

    public class OpenWriteCompletedEventArgs : EventArgs
    {
        public Stream Result { get; internal set; }
    }

    // Holds what is written and POSTs it to the address when closed.
    internal class UploadStream : MemoryStream
    {
        internal Uri Address;

        public override void Close()
        {
            using (HttpClient client = new HttpClient())
            {
                client.PostAsync(Address, new ByteArrayContent(ToArray())).GetAwaiter().GetResult().EnsureSuccessStatusCode();
            }
            base.Close();
        }
    }
}
