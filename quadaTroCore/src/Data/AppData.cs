namespace quadaTro.Core.Data;

/// <summary>Where the program keeps its data files (ApplicationData/quadaTro/data).</summary>
public static class AppData
{
    public static string Root => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "quadaTro");

    public static string Directory => Path.Combine(Root, "data");
}
