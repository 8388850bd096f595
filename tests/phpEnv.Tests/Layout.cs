using phpEnvCore.Config;

// Every test lays its bundle out in the same folder, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace phpEnv.Tests;

/// <summary>
/// Builds a bundle layout under CorePath.ProjectPath, the parent of the test's output folder, and
/// removes it again.
/// </summary>
internal sealed class Layout : IDisposable
{
    private static readonly string[] Tops = { "php", "server" };
    private readonly List<string> files = new();

    public Layout()
    {
        Dispose();
    }

    public string Dir(params string[] parts)
    {
        var path = Path.Combine(CorePath.ProjectPath, Path.Combine(parts));
        Directory.CreateDirectory(path);
        return path;
    }

    public string File(string relativePath, string text)
    {
        var path = Path.Combine(CorePath.ProjectPath, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        System.IO.File.WriteAllText(path, text);
        files.Add(path);
        return path;
    }

    /// <summary>
    /// An executable file at any path, removed with the layout.
    /// </summary>
    public string Executable(string path, string text = null, string copyOf = null)
    {
        if (copyOf != null) System.IO.File.Copy(copyOf, path, true);
        else System.IO.File.WriteAllText(path, text);
        System.IO.File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        files.Add(path);
        return path;
    }

    public void Dispose()
    {
        files.ForEach(System.IO.File.Delete);
        files.Clear();
        foreach (var top in Tops)
        {
            var path = Path.Combine(CorePath.ProjectPath, top);
            if (Directory.Exists(path)) Directory.Delete(path, true);
        }
    }
}
