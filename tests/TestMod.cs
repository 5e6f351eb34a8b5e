using System;
using System.Buffers.Binary;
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
    public static readonly string Directory = CreateModDirectory();

    private static string CreateModDirectory()
    {
        string directory = CreateDirectory(
            ("translations/en.json", """{ "大型粉碎机": "Large Crusher", "{0} t of {1}": "{0} t {1}", "{0} crushed": "{0} {1} crushed" }"""));
        System.IO.Directory.CreateDirectory(Path.Combine(directory, "Assets"));
        File.WriteAllBytes(Path.Combine(directory, "Assets", "CustomCrusher.png"), PngHeader(3, 5));
        return directory;
    }

    /// <summary>
    /// The PNG signature and IHDR chunk of an image of the given size: all that gives a texture its size.
    /// </summary>
    private static byte[] PngHeader(int width, int height)
    {
        byte[] png = [0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 0, 0, 0, 0, 0, 8, 6, 0, 0, 0];
        BinaryPrimitives.WriteInt32BigEndian(png.AsSpan(16), width);
        BinaryPrimitives.WriteInt32BigEndian(png.AsSpan(20), height);
        return png;
    }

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
