/*
 * Checks ScriptSettings, a list of named sections holding typed params. Saving to a file and
 * loading it back through the host keeps each value's type. Saving needs the file to exist and
 * fails on a value type it cannot write. Clone copies down to the params, and GetSectionByParam
 * finds a section only by a value equal in both type and content.
 */
using System.IO;
using Xunit;

namespace NetPPLScriptHost.Tests
{
    public class ScriptSettingsTests
    {
        /// <summary>
        /// Builds two sections whose params cover string, double, int, bool and point values. Only
        /// Holdem has Turbo and only Omaha has Position.
        /// </summary>
        private static ScriptSettings TwoSections()
        {
            Section holdem = new Section();
            holdem.Name = "Holdem";
            holdem.SetParam("TableName", "Table 1");
            holdem.SetParam("MinStake", 0.5);
            holdem.SetParam("Seats", 9);
            holdem.SetParam("Turbo", true);

            Section omaha = new Section();
            omaha.Name = "Omaha";
            omaha.SetParam("TableName", "Table 2");
            omaha.SetParam("MinStake", 1.0);
            omaha.SetParam("Seats", 6);
            omaha.SetParam("Position", new ComPoint(3, 4));

            ScriptSettings settings = new ScriptSettings();
            settings.Sections = new Section[] { holdem, omaha };
            return settings;
        }

        [Fact]
        public void SavedSettingsLoadBackThroughTheHost()
        {
            // GetTempFileName creates the empty file that Save requires, as
            // SaveAndLoadNeedAnExistingFile shows.
            string fileName = Path.GetTempFileName();
            TwoSections().Save(fileName);

            ScriptSettings loaded = new NetPPLScriptHost().LoadScriptSettings(fileName);

            Assert.Equal(2, loaded.SectionsCount);
            Section omaha = loaded.GetSection(1);
            Assert.Equal("Omaha", omaha.Name);
            Assert.Equal("Table 2", omaha.GetParam("TableName"));
            // The 1.0 comes back as a double and the 6 as an int, not as strings.
            Assert.Equal(1.0, omaha.GetParam("MinStake"));
            Assert.Equal(6, omaha.GetParam("Seats"));
            Assert.Equal("3; 4", omaha.GetParam("Position").ToString());
            Assert.Equal(true, loaded.GetSection(0).GetParam("Turbo"));
        }

        [Fact]
        public void SaveAndLoadNeedAnExistingFile()
        {
            // GetRandomFileName only makes up a name, so no file exists at this path.
            string fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            Assert.Throws<FileNotFoundException>(() => TwoSections().Save(fileName));
            // Load reports the missing file by returning null rather than throwing.
            Assert.Null(ScriptSettings.Load(fileName));
        }

        [Fact]
        public void SaveReportsAValueItCannotWrite()
        {
            string fileName = Path.GetTempFileName();
            ScriptSettings settings = TwoSections();
            // A System.Version value is a type the settings file cannot hold, so Save throws.
            settings.GetSection(0).SetParam("Version", new System.Version(1, 0));

            Assert.Throws<System.InvalidOperationException>(() => settings.Save(fileName));
        }

        [Fact]
        public void CloneIsADeepCopy()
        {
            ScriptSettings settings = TwoSections();

            ScriptSettings clone = (ScriptSettings)settings.Clone();
            // Only the clone's section is changed; the original keeps "Table 1".
            clone.GetSection(0).SetParam("TableName", "Changed");

            Assert.Equal("Omaha", clone.GetSection(1).Name);
            Assert.Equal(9, clone.GetSection(0).GetParam("Seats"));
            Assert.Equal("Table 1", settings.GetSection(0).GetParam("TableName"));
        }

        [Fact]
        public void GetSectionByParamMatchesAValueOfTheSameType()
        {
            ScriptSettings settings = TwoSections();

            Assert.Equal("Omaha", settings.GetSectionByParam("Seats", 6).Name);
            Assert.Equal("Holdem", settings.GetSectionByParam("Turbo", true).Name);
            Assert.Equal("Omaha", settings.GetSectionByParam("TableName", "Table 2").Name);
            Assert.Equal("Holdem", settings.GetSectionByParam("MinStake", 0.5).Name);
        }

        [Fact]
        public void GetSectionByParamNeverMatchesAcrossTypes()
        {
            ScriptSettings settings = TwoSections();

            // MinStake 1 is an int and does not equal the double 1.0. The string "6" does not
            // match the int 6, and a param no section has gives null.
            Assert.Null(settings.GetSectionByParam("MinStake", 1));
            Assert.Null(settings.GetSectionByParam("Seats", "6"));
            Assert.Null(settings.GetSectionByParam("Missing", 6));
        }
    }
}
