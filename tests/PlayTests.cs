using System;
using System.IO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PlayTests
{
    readonly ITestOutputHelper log;
    public PlayTests(ITestOutputHelper l) { log = l; }

    [Fact]
    public void Probe()
    {
        string prefs = HostSession.NewPrefs();
        File.WriteAllText(prefs, "i\tCURRENTLEVEL\t4\n");
        HostSession.Play("wait 5\nclick btn-toInMain\nwait 5\n", prefs);
        Transform b = GameObject.Find("GameRoot").transform.Find("GameBegin");
        foreach (bool horiz in new[] { true, false })
        for (int a = -175; a <= 175; a += 5)
        {
            b.rotation = horiz ? Quaternion.Euler(0, a, 0) : Quaternion.Euler(a, 0, 0);
            TouchBack.Instance.OnMoveBack(horiz);
            Engine.Run(0.5f);
            Vector3 e = b.rotation.eulerAngles;
            log.WriteLine((horiz ? "Y " : "X ") + a + " -> " + e + "  fwd " + (b.rotation * Vector3.forward) + " up " + (b.rotation * Vector3.up));
        }
    }
}
