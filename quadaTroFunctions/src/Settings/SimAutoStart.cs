using System.Xml.Linq;

namespace quadaTro.Functions.Settings;

/// <summary>
/// Starts the program with the simulator: an <c>&lt;Launch.Addon&gt;</c> entry named
/// <see cref="AddonName"/> in the <c>exe.xml</c> of every simulator installation found, which the
/// simulator reads at start.
/// </summary>
internal sealed class SimAutoStart
{
    public const string AddonName = "quadaTro";
    private readonly IReadOnlyList<string> folders;

    public SimAutoStart(IReadOnlyList<string> folders) => this.folders = folders;

    /// <summary>
    /// Adds or removes the entry; false when it should be added and no simulator installation
    /// exists to add it to.
    /// </summary>
    public bool Apply(bool enabled, string exePath)
    {
        var installed = folders.Where(Directory.Exists).ToList();
        if (enabled && installed.Count == 0) return false;
        foreach (var folder in installed)
        {
            var file = Path.Combine(folder, "exe.xml");
            var doc = File.Exists(file) ? XDocument.Load(file) : NewDocument();
            var root = doc.Root!;
            root.Elements("Launch.Addon").Where(e => (string?)e.Element("Name") == AddonName).Remove();
            if (enabled)
                root.Add(new XElement("Launch.Addon",
                    new XElement("Name", AddonName),
                    new XElement("Disabled", "False"),
                    new XElement("Path", exePath)));
            else if (!File.Exists(file)) continue;
            doc.Save(file);
        }
        return true;
    }

    private static XDocument NewDocument() => new(new XDeclaration("1.0", "utf-8", null),
        new XElement("SimBase.Document", new XAttribute("Type", "SimConnect"), new XAttribute("version", "1,0"),
            new XElement("Descr", "Auto launch external applications on MSFS start"),
            new XElement("Filename", "exe.xml"),
            new XElement("Disabled", "False"),
            new XElement("Launch.ManualLoad", "False")));
}
