// Starts the stand-ins for the game's servers on 127.0.0.1: the web service (GAME_WEB_PORT, default
// 8080) and the TCP game server (GAME_SERVER_PORT, default 10343), then runs until it is killed
// (SIGINT/SIGTERM) or its standard input is closed.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Servers;

static int Port(string name, int fallback) => int.TryParse(Environment.GetEnvironmentVariable(name), out int p) ? p : fallback;

var web = new WebServer(Port("GAME_WEB_PORT", 8080));
web.Start();
new GameServer(Port("GAME_SERVER_PORT", 10343)).Start();
Console.WriteLine($"web service on http://127.0.0.1:{web.Port}/");
Console.Out.Flush();

var done = new ManualResetEventSlim();
using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; done.Set(); });
using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; done.Set(); });
// A closed standard input ends the program; a /dev/null one (a background start) does not count.
bool stdinIsNull = false;
try { stdinIsNull = new FileInfo("/proc/self/fd/0").ResolveLinkTarget(true)?.FullName == "/dev/null"; } catch (Exception) { }
if (!stdinIsNull)
    new Thread(() => { while (Console.In.ReadLine() != null) { } done.Set(); }) { IsBackground = true }.Start();
done.Wait();
web.Stop();
