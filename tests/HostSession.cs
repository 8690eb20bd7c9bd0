// Drives the host as a player does: a script of host commands in, the printed screen out.
using System;
using System.IO;
using System.Text;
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

    // A new prefs file holding the given int keys (KEY, value, KEY, value, ...).
    public static string Prefs(params object[] pairs)
    {
        string path = NewPrefs();
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < pairs.Length; i += 2) sb.Append("i\t" + pairs[i] + "\t" + pairs[i + 1] + "\n");
        File.WriteAllText(path, sb.ToString());
        return path;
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
