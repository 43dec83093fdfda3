// Stand-in for the ChatterBotAPI library and the Cleverbot web service it talks to,
// which can't be had here. A session asks the text it gets back to the speaker.
namespace ChatterBotAPI
{
    public enum ChatterBotType
    {
        CLEVERBOT
    }

    public class ChatterBotFactory
    {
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
        public string Think(string text)
        {
            return "Why do you say \"" + text + "\"?";
        }
    }
}
