// Stand-in for PPLScriptHost.exe, the script host that WaitTableForm starts with "/h <script>" to
// open a table. It runs no script: it reads the .settings file written for the script and exits
// with 2 when the poker client named there is not installed, else 0.
using System.IO;
using System.Windows.Forms;
using NetPPLScriptHost;

namespace PPLScriptHost
{
    static class Program
    {
        /// <summary>
        /// The settings file is named after the script and sits where WaitTableForm writes it, two
        /// levels above the per-user data path of the same company.
        /// </summary>
        static int Main(string[] args)
        {
            string script = args[args.Length - 1];
            string settingsFile = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Application.LocalUserAppDataPath)), Path.GetFileNameWithoutExtension(script) + ".settings");

            ScriptSettings settings = ScriptSettings.Load(settingsFile);
            Section section = settings != null ? settings.GetSection(0) : null;
            string pokerClientPath = section != null ? section.GetParam("PokerClientPath") as string : null;
            if (string.IsNullOrEmpty(pokerClientPath) || !File.Exists(pokerClientPath))
            {
                return 2;
            }
            return 0;
        }
    }
}
