/*
 * Runs the program's entry point on a background thread with console input, output and error
 * redirected, so scripted friend lines reach it through the stub callbacks and its replies come
 * back on the error stream.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

public class ProgramTests
{
    [Fact]
    public void AnswersEachFriendsMessageWithPrefixedBotReply()
    {
        StringWriter output = new StringWriter(), sent = new StringWriter();
        // The first Think call throws, so Dave's message, the first, gets only an error line and
        // no reply.
        ChatterBotAPI.ChatterBotSession.TimeOuts = 1;
        Console.SetIn(new StringReader("[afk]\nDave: anyone there\nAlice: hello\nBob:\nCarol: ¿qué tal?\n"));
        Console.SetOut(output);
        Console.SetError(sent);
        MethodInfo main = Assembly.Load("SteamAutoResponse").EntryPoint;
        new Thread(() => main.Invoke(null, null)) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        // Carol speaks last, so her reply marks the end; the ten-second limit keeps a stalled run
        // from hanging the test.
        while (!sent.ToString().Contains("Carol") && clock.Elapsed < TimeSpan.FromSeconds(10))
            Thread.Sleep(50);

        Assert.Contains("You've chosen the prefix\t\"[afk]\"", output.ToString());
        Assert.Contains(" - hello", output.ToString());
        Assert.Contains("error: The operation has timed out.", output.ToString());
        Assert.Equal(
            "sent to Alice: [afk]Why do you say \"hello\"?\n" +
            "sent to Carol: [afk]Why do you say \"¿qué tal?\"?\n",
            sent.ToString());
    }
}
