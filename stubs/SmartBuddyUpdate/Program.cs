// Stand-in for SmartBuddyUpdate.exe, the updater that SmartBuddy.exe hands a plain start to. It
// updates nothing: it starts the program again from its own folder with "Update" and the program's
// original arguments.
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace SmartBuddyUpdate
{
    static class Program
    {
        /// <summary>
        /// The first word names the program ("SmartBuddy"); the words after it are the program's
        /// original arguments.
        /// </summary>
        static void Main(string[] args)
        {
            string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string arguments = "Update";
            for (int i = 1; i < args.Length; i++)
            {
                arguments += " " + args[i];
            }

            Process.Start(Path.Combine(folder, args[0] + ".exe"), arguments);
        }
    }
}
