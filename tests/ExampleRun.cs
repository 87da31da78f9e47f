// Starts the example as its own process, as README does, feeds it commands and returns what it prints.
using System;
using System.Diagnostics;
using System.IO;

public static class ExampleRun
{
    public static string Run(string dataDir, string serverUrl, params string[] commands)
    {
        // The DLL path is quoted so that a base folder containing spaces stays one argument to
        // dotnet.
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.Environment["PERSISTENT_DATA_PATH"] = dataDir;
        start.Environment["GAME_SERVER_URL"] = serverUrl;
        using (Process example = Process.Start(start))
        {
            // All commands are written before any output is read, and ReadToEnd returns only once
            // the process closes its output, so every run ends with quit.
            foreach (string command in commands) example.StandardInput.WriteLine(command);
            example.StandardInput.WriteLine("quit");
            string output = example.StandardOutput.ReadToEnd();
            example.WaitForExit();
            return output;
        }
    }

    /// <summary>
    /// A new folder name for each call; it is only named here, not created.
    /// </summary>
    public static string NewDataDir() { return Path.Combine(Path.GetTempPath(), "game-run-" + Guid.NewGuid().ToString("N")); }
}
