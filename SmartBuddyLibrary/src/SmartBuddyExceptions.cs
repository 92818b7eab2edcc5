/*
 * Exceptions the settings code throws when a group or player name is blank or already taken. Each
 * takes its message from a resource; the two duplicate cases use the resource as a format string
 * filled with the offending names and keep those names as read-only properties for callers that
 * catch them.
 */
using SmartBuddyLibrary.Properties;
using System;
using System.Text;

namespace SmartBuddyLibrary
{
    public class InvalidGroupNameException : SmartBuddyException
    {
        public InvalidGroupNameException() : base(Resources.exception_invalid_group_name) { }
    }

    public class GroupAlreadyExistException : SmartBuddyException
    {
        private string name = String.Empty;

        /// <summary>
        /// The resource string is used as a composite format whose only argument is the rejected
        /// group name.
        /// </summary>
        public GroupAlreadyExistException(string name):
            base(new StringBuilder().AppendFormat(Resources.exception_group_already_exist, name).ToString())
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }
    }

    public class InvalidPlayerNameException : SmartBuddyException
    {
        public InvalidPlayerNameException() : base(Resources.exception_invalid_player_name) { }
    }

    public class PlayerAlreadyExistException : SmartBuddyException
    {
        private string playerName = String.Empty;
        private string groupName = String.Empty;

        /// <summary>
        /// The player name is format argument 0 and the group name argument 1.
        /// </summary>
        public PlayerAlreadyExistException(string playerName, string groupName):
            base(new StringBuilder().AppendFormat(Resources.exception_player_already_exist,
                                                      playerName, groupName).ToString())
        {
            this.playerName = playerName;
            this.groupName = groupName;
        }

        public string PlayerName
        {
            get { return playerName; }
        }

        public string GroupName
        {
            get { return groupName; }
        }
    }
}
