// Stand-in for the Windows Script Host COM library (IWshRuntimeLibrary), which does not exist here.
// CreateShortcut gives a shortcut object; Save writes it as a small text file naming its target.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string Arguments { get; set; }
        string TargetPath { get; set; }
        int WindowStyle { get; set; }
        string Description { get; set; }
        string WorkingDirectory { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    public class WshShellClass
    {
        public object CreateShortcut(string pathLink)
        {
            return new Shortcut(pathLink);
        }

        private class Shortcut : IWshShortcut
        {
            private readonly string pathLink;

            public Shortcut(string pathLink) { this.pathLink = pathLink; }

            public string Arguments { get; set; }
            public string TargetPath { get; set; }
            public int WindowStyle { get; set; }
            public string Description { get; set; }
            public string WorkingDirectory { get; set; }
            public string IconLocation { get; set; }

            public void Save()
            {
                string folder = Path.GetDirectoryName(pathLink);
                if (!string.IsNullOrEmpty(folder))
                    Directory.CreateDirectory(folder);
                // WindowStyle is never written, while a real WSH shortcut stores the window style
                // it was given.
                File.WriteAllLines(pathLink, new[] { "TargetPath=" + TargetPath, "Arguments=" + Arguments,
                    "WorkingDirectory=" + WorkingDirectory, "Description=" + Description, "IconLocation=" + IconLocation });
            }
        }
    }
}
