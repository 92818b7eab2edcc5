using System;
using System.Collections.Generic;
using System.IO;

namespace SmartBuddy
{
    /// <summary>
    /// PartyPoker keeps its notes as blocks: a "[name]" line, then that player's note lines up to
    /// the next "[name]" line or the end of the file.
    /// </summary>
    public class PartyPokerNotesParser : NotesParser
    {
        /// <summary>
        /// "[Bob]\nloose\nbluffs\n[Ann]\ntight" gives Bob "loose\nbluffs" and Ann "tight". Lines
        /// before the first "[name]" line belong to nobody and are skipped.
        /// </summary>
        public override NotesItem[] Parse(string path)
        {
            List<NotesItem> items = new List<NotesItem>();
            string name = null;
            List<string> lines = new List<string>();
            foreach (string line in File.ReadAllLines(path))
            {
                string trimmedLine = line.Trim();
                if (trimmedLine.StartsWith("[") && trimmedLine.EndsWith("]"))
                {
                    if (name != null) items.Add(new NotesItem(name, string.Join("\n", lines.ToArray())));
                    name = trimmedLine.Substring(1, trimmedLine.Length - 2);
                    lines.Clear();
                }
                else if (name != null)
                {
                    lines.Add(line);
                }
            }
            if (name != null) items.Add(new NotesItem(name, string.Join("\n", lines.ToArray())));
            return items.ToArray();
        }
    }
}
