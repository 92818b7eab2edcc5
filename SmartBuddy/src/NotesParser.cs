using System;

namespace SmartBuddy
{
    /// <summary>
    /// Reads the notes file of one poker client.
    /// </summary>
    public abstract class NotesParser
    {
        /// <summary>
        /// Returns the notes in file order. A missing or unreadable file throws, and the import
        /// reports the exception's message.
        /// </summary>
        public abstract NotesItem[] Parse(string path);
    }
}
