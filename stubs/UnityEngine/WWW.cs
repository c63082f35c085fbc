// Stand-in for the Unity engine (part: WWW). Only file:// URLs are read (at once); any other URL
// ends with an error, as on a machine without network.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW
    {
        public string text { get; private set; }
        public string error { get; private set; }

        public bool isDone
        {
            get { return true; }
        }

        public WWW(string url)
        {
            if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                error = "Could not resolve host: " + url;
                return;
            }
            try
            {
                text = File.ReadAllText(new Uri(url).LocalPath);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
