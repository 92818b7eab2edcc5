using System;
using System.Collections.Generic;
using System.Xml;

namespace SmartBuddy
{
    /// <summary>
    /// PokerStars keeps its notes as XML: one "note" element per player, the name in its "player"
    /// attribute and the note as its text.
    /// </summary>
    public class PokerStarsNotesParser : NotesParser
    {
        /// <summary>
        /// A note element without a "player" attribute gives an item whose Name is null.
        /// </summary>
        public override NotesItem[] Parse(string path)
        {
            XmlDocument document = new XmlDocument();
            document.Load(path);
            List<NotesItem> items = new List<NotesItem>();
            foreach (XmlElement note in document.GetElementsByTagName("note"))
            {
                XmlAttribute player = note.Attributes["player"];
                items.Add(new NotesItem(player == null ? null : player.Value, note.InnerText));
            }
            return items.ToArray();
        }
    }
}
