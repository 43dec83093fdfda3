// Stand-in for the Steam client and its Steam4NET wrapper, which can't be had here.
// Friends' chat messages come from standard input, one "Name: text" line each;
// replies sent to a friend are written to standard error. Freeing a callback clears its data.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Steam4NET
{
    public enum EChatEntryType
    {
        k_EChatEntryTypeInvalid = 0,
        k_EChatEntryTypeChatMsg = 1
    }

    public struct CSteamID
    {
    }

    public struct TSteamError
    {
    }

    public struct CallbackMsg_t
    {
        public int m_iCallback;
        public IntPtr m_pubParam;
    }

    public struct FriendChatMsg_t
    {
        public ulong m_ulSender;
        public int m_iChatID;
    }

    public static class Steamworks
    {
        internal static List<string> Names = new List<string>();
        internal static List<string> Messages = new List<string>();
        static IntPtr param = Marshal.AllocHGlobal(Marshal.SizeOf<FriendChatMsg_t>());

        public static bool Load(bool steamclient)
        {
            return true;
        }

        public static T CreateInterface<T>() where T : new()
        {
            return new T();
        }

        public static T CreateSteamInterface<T>() where T : new()
        {
            return new T();
        }

        public static bool GetCallback(int pipe, ref CallbackMsg_t callback)
        {
            string line = Console.ReadLine();
            int colon = line == null ? -1 : line.IndexOf(':');
            if (colon < 0)
                return false;
            string name = line.Substring(0, colon).Trim();
            int sender = Names.IndexOf(name);
            if (sender < 0)
            {
                sender = Names.Count;
                Names.Add(name);
            }
            Messages.Add(line.Substring(colon + 1).Trim());
            FriendChatMsg_t msg = new FriendChatMsg_t();
            msg.m_ulSender = (ulong)sender;
            msg.m_iChatID = Messages.Count - 1;
            Marshal.StructureToPtr(msg, param, false);
            callback.m_iCallback = 805;
            callback.m_pubParam = param;
            return true;
        }

        public static void FreeLastCallback(int pipe)
        {
            Marshal.StructureToPtr(new FriendChatMsg_t(), param, false);
        }
    }

    public class ISteamClient006
    {
        public int CreateSteamPipe()
        {
            return 1;
        }

        public int ConnectToGlobalUser(int pipe)
        {
            return 1;
        }

        public T GetISteamUser<T>(int user, int pipe) where T : new()
        {
            return new T();
        }

        public T GetISteamFriends<T>(int user, int pipe) where T : new()
        {
            return new T();
        }
    }

    public class ISteamUser004
    {
        public ulong GetSteamID()
        {
            return 1;
        }
    }

    public class ISteam003
    {
        /// <summary>
        /// Leaves the buffer empty, where the Steam client would fill in its version string.
        /// </summary>
        public int GetVersion(StringBuilder version)
        {
            return 1;
        }

        /// <summary>
        /// Leaves the email buffer, length and error untouched.
        /// </summary>
        public int GetCurrentEmailAddress(StringBuilder email, ref uint length, ref TSteamError error)
        {
            return 1;
        }
    }

    public class ISteamFriends003
    {
    }

    public class ISteamFriends002
    {
        /// <summary>
        /// The sender argument is ignored here; the text is looked up by chatID alone.
        /// </summary>
        public int GetChatMessage(ulong sender, int chatID, byte[] data, ref EChatEntryType type)
        {
            byte[] text = Encoding.UTF8.GetBytes(Steamworks.Messages[chatID] + "\0");
            text.CopyTo(data, 0);
            type = EChatEntryType.k_EChatEntryTypeChatMsg;
            return text.Length;
        }

        public string GetFriendPersonaName(ulong friend)
        {
            return Steamworks.Names[(int)friend];
        }

        public bool SendMsgToFriend(ulong friend, EChatEntryType type, byte[] message)
        {
            Console.Error.WriteLine("sent to " + GetFriendPersonaName(friend) + ": " + Encoding.UTF8.GetString(message));
            return true;
        }
    }
}
