/*
 * Builds two sections in memory, saves them to a file in the temp folder and reads that file back
 * through the host, so everything printed afterwards comes from the loaded copy, not from the
 * objects built first.
 */
using System;
using System.IO;
using NetPPLScriptHost;

namespace NetPPLScriptHostExample
{
    /// <summary>
    /// Writes a script settings file with two sections, loads it back through the script host,
    /// finds a section by a parameter's value and parses the money amounts given as arguments.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            Section holdem = new Section();
            holdem.Name = "Holdem";
            holdem.SetParam("TableName", "Table 1");
            holdem.SetParam("MinStake", 0.5);
            holdem.SetParam("Seats", 9);

            Section omaha = new Section();
            omaha.Name = "Omaha";
            omaha.SetParam("TableName", "Table 2");
            omaha.SetParam("MinStake", 1.0);
            omaha.SetParam("Seats", 6);
            // Only the Omaha section gets a Position, so the two sections list different
            // parameters.
            omaha.SetParam("Position", new ComPoint(10, 20));

            ScriptSettings settings = new ScriptSettings();
            settings.Sections = new Section[] { holdem, omaha };

            // Save writes over an existing file only.
            string fileName = Path.Combine(Path.GetTempPath(), "NetPPLScriptHostExample.settings");
            File.WriteAllText(fileName, string.Empty);
            settings.Save(fileName);
            Console.WriteLine("Saved {0}", fileName);

            NetPPLScriptHost.NetPPLScriptHost host = new NetPPLScriptHost.NetPPLScriptHost();
            ScriptSettings loaded = host.LoadScriptSettings(fileName);
            // Sections are walked by index on the loaded settings, which are a separate object
            // from the array assigned above.
            for (int i = 0; i < loaded.SectionsCount; i++)
            {
                Section section = loaded.GetSection(i);
                Console.WriteLine("[{0}]", section.Name);
                foreach (Param param in section.Params)
                {
                    Console.WriteLine("  {0} ({1}) = {2}", param.Name, param.ParamType, param.Value);
                }
            }

            // Of the sections built above, only Omaha has Seats set to 6.
            Section found = loaded.GetSectionByParam("Seats", 6);
            Console.WriteLine("Section with Seats = 6: {0}", found);

            // Each argument is parsed on its own; with no arguments this loop prints nothing.
            foreach (string money in args)
            {
                Console.WriteLine("ParseMoney(\"{0}\") = {1}", money, host.ParseMoney(money));
            }
        }
    }
}
