using System;

namespace SmartBuddy
{
    /// <summary>
    /// One player's notes read from a poker client's notes file. Name is null when the file gives
    /// no name; Text holds the note lines separated by '\n'.
    /// </summary>
    public class NotesItem
    {
        private string name;
        private string text;

        public NotesItem(string name, string text)
        {
            this.name = name;
            this.text = text;
        }

        public string Name
        {
            get { return this.name; }
        }

        public string Text
        {
            get { return this.text; }
        }
    }
}
