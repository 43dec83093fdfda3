// Stand-in for the ChatterBotAPI library and the Cleverbot web service it talks to,
// which can't be had here. A session asks the text it gets back to the speaker;
// the next TimeOuts calls fail as the web service does when it doesn't answer.
namespace ChatterBotAPI
{
    public enum ChatterBotType
    {
        CLEVERBOT
    }

    public class ChatterBotFactory
    {
        /// <summary>
        /// Every type gives the same echoing bot in this stub.
        /// </summary>
        public ChatterBot Create(ChatterBotType type)
        {
            return new ChatterBot();
        }
    }

    public class ChatterBot
    {
        public ChatterBotSession CreateSession()
        {
            return new ChatterBotSession();
        }
    }

    public class ChatterBotSession
    {
        public static int TimeOuts;

        public string Think(string text)
        {
            if (TimeOuts > 0)
            {
                TimeOuts--;
                throw new System.Net.WebException("The operation has timed out.");
            }
            return "Why do you say \"" + text + "\"?";
        }
    }
}
