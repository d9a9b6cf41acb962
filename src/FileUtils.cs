using System.IO;

/// <summary>
/// Reads and writes the save files, by paths relative to the player's data folder.
/// </summary>
public class FileUtils
{
    private static FileUtils instance;

    public static FileUtils getInstance()
    {
        if (instance == null)
        {
            instance = new FileUtils();
        }
        return instance;
    }

    /// <summary>
    /// The file's text, or null when there is no such file.
    /// </summary>
    public string ReadFile(string path)
    {
        string fullPath = GameTools.CachePlayerDataPath + "/" + path;
        if (!File.Exists(fullPath))
        {
            return null;
        }
        return File.ReadAllText(fullPath);
    }

    public void WriteFile(string path, string text)
    {
        Directory.CreateDirectory(GameTools.CachePlayerDataPath);
        File.WriteAllText(GameTools.CachePlayerDataPath + "/" + path, text);
    }
}
