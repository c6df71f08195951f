/*
 * Scans assemblies by reflection for non-abstract PageBase types carrying PageAttribute and Form
 * types carrying WindowAttribute, and records each in a static lookup table keyed by the
 * attribute's Key. LoadModules registers the core assembly first and then any extra assemblies.
 * Register skips an assembly it has already seen, passes it to Tr, and builds descriptors linking
 * each type to its ModuleInfo. A page marked Placeholder gives way to a later page with the same
 * key. Other key clashes are recorded as text in LoadErrors rather than thrown, and the first
 * registration keeps the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Serilog;
using System.Windows.Forms;
using quadaTro.Core.I18n;

namespace quadaTro.Forms;

/// Marks a Page control and declares where it belongs in the window navigation.
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public sealed class PageAttribute : Attribute
{
    /// <summary>
    /// Key is matched case-insensitively by the registry, and Order then SubOrder set the page's
    /// position in Pages.
    /// </summary>
    public PageAttribute(string key, string titleKey, int order) { Key = key; TitleKey = titleKey; Order = order; }
    public string Key { get; }
    public string TitleKey { get; }
    public int Order { get; }
    public int SubOrder { get; set; }
    public string? Icon { get; set; }
    public bool HiddenByDefault { get; set; }
    public bool Free { get; set; }
}

/// Marks a top-level window (tool). Multiple may be open when AllowMultiple.
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public sealed class WindowAttribute : Attribute
{
    public WindowAttribute(string key) => Key = key;
    public string Key { get; }
    public bool AllowMultiple { get; set; }
}

/// <summary>
/// Pairs a discovered page type with its attribute and with the module whose assembly declared it.
/// </summary>
public sealed class PageDescriptor
{
    internal PageDescriptor(Type type, PageAttribute info, ModuleInfo module) => (Type, Info, Module) = (type, info, module);
    public Type Type { get; }
    public PageAttribute Info { get; }
    public ModuleInfo Module { get; }
    public string Key => Info.Key;
}

public sealed class WindowDescriptor
{
    internal WindowDescriptor(Type type, WindowAttribute info, ModuleInfo module) => (Type, Info, Module) = (type, info, module);
    public Type Type { get; }
    public WindowAttribute Info { get; }
    public ModuleInfo Module { get; }
    public string Key => Info.Key;
}

public sealed class ModuleInfo
{
    /// <summary>
    /// Name and Version come from the assembly name, and the null-forgiving operators assume both
    /// are set.
    /// </summary>
    internal ModuleInfo(Assembly assembly) { Assembly = assembly; Name = assembly.GetName().Name!; Version = assembly.GetName().Version!; }
    public string Name { get; }
    public Version Version { get; }
    public Assembly Assembly { get; }
    public string Location => Assembly.Location;
}

public static class ComponentRegistry
{
    static readonly ILogger log = Log.ForContext(typeof(ComponentRegistry));
    static readonly List<ModuleInfo> modules = new();
    /// <summary>
    /// Keys compare ordinally, ignoring case, so "Home" and "home" are the same page.
    /// </summary>
    static readonly Dictionary<string, PageDescriptor> pages = new(StringComparer.OrdinalIgnoreCase);
    static readonly Dictionary<string, WindowDescriptor> windows = new(StringComparer.OrdinalIgnoreCase);
    static readonly List<string> loadErrors = new();

    public static IReadOnlyList<ModuleInfo> Modules => modules;
    /// <summary>
    /// Builds a new sorted list on each read. For example, Order 2 with SubOrder 1 comes after any
    /// Order 1 and before Order 2 with SubOrder 3.
    /// </summary>
    public static IReadOnlyList<PageDescriptor> Pages => pages.Values.OrderBy(p => p.Info.Order).ThenBy(p => p.Info.SubOrder).ToList();
    /// <summary>
    /// Unlike Pages, this list is not sorted and follows the dictionary's enumeration order.
    /// </summary>
    public static IReadOnlyList<WindowDescriptor> Windows => windows.Values.ToList();
    public static IReadOnlyList<string> LoadErrors => loadErrors;

    /// <summary>
    /// A null key returns null instead of reaching TryGetValue, which would throw on null.
    /// </summary>
    public static PageDescriptor? FindPage(string? key) => key != null && pages.TryGetValue(key, out var p) ? p : null;
    public static WindowDescriptor? FindWindow(string? key) => key != null && windows.TryGetValue(key, out var w) ? w : null;

    /// ComponentRegistry resides in the core assembly, which is registered first.
    public static void LoadModules(params Assembly[] extra)
    {
        Register(typeof(ComponentRegistry).Assembly);
        // Null entries are skipped, and passing the core assembly again is harmless because
        // Register ignores repeats.
        foreach (var a in extra.Where(a => a != null)) Register(a);
    }

    public static void Register(Assembly assembly)
    {
        // Assemblies are compared by reference, so a second call for the same assembly changes
        // nothing.
        if (modules.Any(m => m.Assembly == assembly)) return;
        var module = new ModuleInfo(assembly);
        modules.Add(module);
        Tr.Register(assembly);
        Type[] types;
        try { types = assembly.GetTypes(); }
        catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null)!.ToArray()!; }
        foreach (var t in types.Where(t => !t.IsAbstract))
        {
            var pageAttr = t.GetCustomAttribute<PageAttribute>();
            if (pageAttr != null && typeof(PageBase).IsAssignableFrom(t))
            {
                // A real module page replaces its Placeholder — dependent phases can register real pages
                // under a module without the core knowing.
                bool newPage = !pages.TryGetValue(pageAttr.Key, out var prev) || prev.Type.GetCustomAttribute<PlaceholderAttribute>() != null;
                // If the earlier page is a placeholder, the new type replaces it, even when the
                // new type is a placeholder too. If the earlier page is real, a later placeholder
                // is dropped silently, and a later real page is logged as a duplicate while the
                // first page is kept.
                if (newPage) pages[pageAttr.Key] = new PageDescriptor(t, pageAttr, module);
                else if (t.GetCustomAttribute<PlaceholderAttribute>() == null) loadErrors.Add($"duplicate page key '{pageAttr.Key}' in {module.Name}");
            }
            var winAttr = t.GetCustomAttribute<WindowAttribute>();
            // Window keys have no placeholder rule, so the first Form registered under a key keeps
            // it and any later one is reported.
            if (winAttr != null && typeof(Form).IsAssignableFrom(t))
                if (windows.ContainsKey(winAttr.Key)) loadErrors.Add($"duplicate window key '{winAttr.Key}' in {module.Name}");
                else windows[winAttr.Key] = new WindowDescriptor(t, winAttr, module);
        }
    }
}

/// Marks a Page control as a stand-in: such a page exists in Navigation before its module page is dropped
/// in, and is overridden by a module page with the same Key (core needs no change).
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public sealed class PlaceholderAttribute : Attribute { }
