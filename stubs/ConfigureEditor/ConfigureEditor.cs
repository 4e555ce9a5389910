// Stand-in for "Configure PS200.exe", the configuration editor that the manager starts for New
// and Edit configuration. The editor is an outside program that is not in this source, so it is
// not rebuilt: this one edits nothing. It takes the .vsi path it is given as its one argument
// and writes filepath.txt in the application folder as the manager reads it: the
// configuration's name, then its path; "none" first when the file holds no settings yet (a
// fresh new.vsi), so that no report is made.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ConfigureEditorStandIn
{
    static class ConfigureEditor
    {
        static void Main(string[] args)
        {
            string path = args[0];
            string name = path.Substring(path.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            if (name.EndsWith(".vsi", StringComparison.OrdinalIgnoreCase)) name = name.Substring(0, name.Length - 4);

            // Settings are the lines after the "Sula" or "Igitur" header.
            bool hasSettings = File.Exists(path) && File.ReadAllLines(path).Skip(1).Any(l => l.Trim() != "");

            // The manager starts it as "folder\Configure PS200.exe"; under Mono that backslash is
            // part of the location, so the folder is found with it read as a separator.
            string folder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location.Replace('\\', '/'));
            File.WriteAllLines(Path.Combine(folder, "filepath.txt"),
                new[] { hasSettings ? name : "none", path });
        }
    }
}
