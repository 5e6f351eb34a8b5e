using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace CustomCrusher.Tests;

/// <summary>
/// The mod loads its translations and icons once per process, so every test in this process hands
/// it the same folder, and a case that needs another folder or language runs the example in a
/// process of its own.
/// </summary>
internal static class TestMod
{
    public static readonly string Directory = CreateDirectory(
        ("translations/en.json", """{ "大型粉碎机": "Large Crusher", "{0} t of {1}": "{0} t {1}", "{0} crushed": "{0} {1} crushed" }"""));

    public static string CreateDirectory(params (string Path, string Text)[] files)
    {
        string directory = System.IO.Directory.CreateTempSubdirectory("CustomCrusher").FullName;
        foreach (var (path, text) in files)
        {
            string filePath = Path.Combine(directory, path);
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(filePath)!);
            File.WriteAllText(filePath, text);
        }
        return directory;
    }

    /// <summary>
    /// Runs the example on the mod folder (by default its own output folder, which holds the
    /// shipped files) under the given LANG, and returns what it printed.
    /// </summary>
    public static string RunExample(string lang, string? modDirectory = null)
    {
        var startInfo = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
        startInfo.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "example.dll"));
        if (modDirectory != null)
        {
            startInfo.ArgumentList.Add(modDirectory);
        }
        startInfo.Environment["LANG"] = lang;
        startInfo.Environment.Remove("LC_ALL");
        startInfo.Environment.Remove("LC_MESSAGES");
        using var process = Process.Start(startInfo)!;
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Assert.Equal(0, process.ExitCode);
        return output;
    }
}
