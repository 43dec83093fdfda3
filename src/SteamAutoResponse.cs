/*
 * Relays each incoming Steam friend chat message to a Cleverbot chatterbot session and sends its
 * answer back to the sender, prefixed with text the user typed at startup. Main opens a pipe and
 * global user through the Steam client interface, creates one bot session, then polls the pipe for
 * callbacks every 100 ms. Chat callbacks are copied into FriendChatMsg_t by MarshalObj, and the
 * message text is then fetched separately through the friends interface. Every callback returned
 * by a poll is freed on the pipe in one of two branches before the next poll.
 */
using ChatterBotAPI;
using System;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using Steam4NET;
using Steam4Test;

namespace Steam4Test
{
    public delegate void SteamMessageEvent(EChatEntryType msgType, CSteamID sender, CSteamID reciever, string message);
    class Program
    {


        public static void Main()
        {
            Console.Title = "nightowl's bot v0.1 - Gran PC rev2";
            Console.ForegroundColor = ConsoleColor.Red;
            System.Collections.ArrayList arrList = new System.Collections.ArrayList();
            Steamworks.Load(true);


            ISteamClient006 client = Steamworks.CreateInterface<ISteamClient006>();
            int pipe = client.CreateSteamPipe();
            int user = client.ConnectToGlobalUser(pipe);
            // A zero handle means the connection failed, so the program exits rather than polling
            // an invalid pipe.
            if (pipe == 0 || user == 0)
            {
                Console.WriteLine("Unable to get pipe or user!");
                return;
            }
            ISteamUser004 steamUserInterface = client.GetISteamUser<ISteamUser004>(user, pipe);
            ISteam003 steam = Steamworks.CreateSteamInterface<ISteam003>();

            StringBuilder version = new StringBuilder();
        	version.EnsureCapacity(256);
            steam.GetVersion(version);
            TSteamError SteamError = new TSteamError();
            uint emailLength = 0;
            StringBuilder email = new StringBuilder();
            email.EnsureCapacity(256);
            steam.GetCurrentEmailAddress(email, ref emailLength, ref SteamError);
            ulong steamid = steamUserInterface.GetSteamID();
            ISteamFriends003 friends = client.GetISteamFriends<ISteamFriends003>(user, pipe);
            ISteamFriends002 friends2 = client.GetISteamFriends<ISteamFriends002>(user, pipe);


            ChatterBotFactory factory = new ChatterBotFactory();

            ChatterBotType type = ChatterBotType.CLEVERBOT;

            ChatterBot bot = factory.Create(type);

            // This one session answers all senders, so conversation context carries over from one
            // friend to the next.
            ChatterBotSession botSession = bot.CreateSession();


            Console.WriteLine("Steam Auto Response by nightowl.");
            Console.WriteLine("[nightowl]Enter Your bot's prefix (example: [afk]):");
            string prefix = Console.ReadLine();

            Console.WriteLine( "You've chosen the prefix\t\"" + prefix + "\"\r\nWaiting to receive messages.");
            string admin = @"I'm nightowl bot, Created By nightowl.";
            CallbackMsg_t callback = new CallbackMsg_t();

            // The loop has no exit, and the sleep limits polling to about ten checks a second.
            while (true)
            {
                Thread.Sleep(100);
                if (Steamworks.GetCallback(pipe, ref callback))
                {
                    // Callbacks with this ID are read as friend chat messages, and all others are
                    // freed in the else branch.
                    if (callback.m_iCallback == 805)
                    {
                        FriendChatMsg_t data;
                        try
                        {
                            data = MarshalObj<FriendChatMsg_t>(callback.m_pubParam);
                        }
                        catch (Exception E)
                        {
                            Console.WriteLine("error: {0}", E.Message);
                            continue;
                        }
                        finally
                        {
                            // The finally block frees the callback even when marshalling throws
                            // and continue runs, so no callback is left unreleased before the next
                            // poll.
                            Steamworks.FreeLastCallback(pipe);
                        }
                        byte[] buffer = new byte[1024];
                        EChatEntryType chatEntryType;
                        chatEntryType = EChatEntryType.k_EChatEntryTypeInvalid;
                        // The callback carries only the sender and a chat ID, so the text is read
                        // into a 1024-byte buffer, and the return value is the number of bytes
                        // written.
                        int length = friends2.GetChatMessage(data.m_ulSender, data.m_iChatID, buffer, ref chatEntryType);
                        // Only plain chat messages with data get a reply, so other entry types are
                        // ignored.
                        if (chatEntryType == EChatEntryType.k_EChatEntryTypeChatMsg && length != 0)
                        {
                            string senderName = friends2.GetFriendPersonaName(data.m_ulSender);
                            string time = DateTime.Now.ToString("MM/dd/yy (hh:mm:ss)");
                            // The last counted byte is dropped: if length is 6, bytes 0 to 4 are
                            // decoded.
                            string message = Encoding.UTF8.GetString(buffer, 0, length - 1);
                            if (!string.IsNullOrEmpty(message))
                            {

                                string line = string.Join(" - ", senderName, time, message);




                                Console.ForegroundColor = ConsoleColor.Gray;
                                Console.WriteLine(line);
                                string reply;
                                try
                                {
                                    reply = prefix + botSession.Think(message);
                                }
                                catch (Exception E)
                                {
                                    // When the bot call fails, no reply is sent, and the callback
                                    // has already been freed, so continuing is correct.
                                    Console.WriteLine("error: {0}", E.Message);
                                    continue;
                                }
                                // When the lowercased reply contains this marker, the whole reply
                                // is replaced by the prefix plus the fixed text in admin.
                                if (reply.ToLower().Contains("asjd)_█Ñ7█njoj - snip -"))
                                { reply = prefix + admin; }
                                Console.ForegroundColor = ConsoleColor.White;
                                Console.WriteLine(reply);
                                byte[] replyBytes = Encoding.UTF8.GetBytes(reply);
                                // The reply goes back to the original sender as UTF-8 bytes.
                                friends2.SendMsgToFriend(data.m_ulSender, EChatEntryType.k_EChatEntryTypeChatMsg , replyBytes);
                            }
                        }
                    }
                    else
                        Steamworks.FreeLastCallback(pipe);
                }
            }
        }

        /// <summary>
        /// Copies the unmanaged struct at ptr into a new managed T, so it must be called before
        /// FreeLastCallback releases that memory.
        /// </summary>
        private static T MarshalObj<T>(IntPtr ptr) where T : struct
        {
            return (T)Marshal.PtrToStructure(ptr, typeof(T));
        }
    }
}
