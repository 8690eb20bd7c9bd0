// Drives the host as a player does: a script of host commands in, the printed screen out.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class HostSession
{
    // Runs one game with a fresh prefs file (or the given one) and returns everything it printed.
    public static string Play(string script, string prefs = null, params string[] options)
    {
        prefs = prefs ?? NewPrefs();
        string[] args = new string[options.Length + 2];
        args[0] = "--prefs";
        args[1] = prefs;
        options.CopyTo(args, 2);
        StringWriter output = new StringWriter();
        HostProgram.Run(args, new StringReader(script), output);
        string text = output.ToString();
        Assert.DoesNotContain("[exception]", text);
        return text;
    }

    public static string NewPrefs()
    {
        return Path.Combine(Path.GetTempPath(), "cube-tests-" + Guid.NewGuid().ToString("N") + ".prefs");
    }

    // The output printed after the last echo of the given command.
    public static string After(string output, string command)
    {
        int at = output.LastIndexOf("> " + command, StringComparison.Ordinal);
        Assert.True(at >= 0, "no command " + command);
        return output.Substring(at);
    }
}
