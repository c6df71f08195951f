/*
 * Opens windows by registry key and tracks the open forms per key, with keys matched
 * case-insensitively. Show either reuses the first open single-instance window or creates a new
 * form, then applies arguments, tracks it and shows it. Tracking raises WindowStateChanged with
 * true when a key's first window opens and false when its last one closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using Microsoft.Extensions.DependencyInjection;
using Serilog;

namespace quadaTro.Forms;

/// <summary>按注册键打开、跟踪与关闭窗口。</summary>
public static class WindowManager
{
    private static readonly ILogger log = Serilog.Log.ForContext(typeof(WindowManager));
    private static IServiceProvider? services;
    private static readonly Dictionary<string, List<Form>> open = new(StringComparer.OrdinalIgnoreCase);

    public static void Initialize(IServiceProvider serviceProvider)
    {
        services = serviceProvider;
    }

    public static Form? MainForm { get; set; }
    public static event Action<string, bool>? WindowStateChanged;

    public static Form? Show(string key, object? args = null)
    {
        var desc = ComponentRegistry.FindWindow(key);
        if (desc == null) { log.Warning("Window {Key} is not registered", key); return null; }
        // For a registered key without AllowMultiple, a second Show passes the new args to the
        // existing first window and activates it instead of creating another.
        if (!desc.Info.AllowMultiple && open.TryGetValue(key, out var list) && list.Count > 0)
        {
            var first = list[0];
            (first as IWindowArgs)?.ApplyArgs(args);
            Activate(first);
            return first;
        }
        Form form;
        try
        {
            // With services set, constructor parameters are resolved from the container; before
            // Initialize, the type needs a public parameterless constructor.
            form = (Form)(services != null
                ? ActivatorUtilities.CreateInstance(services, desc.Type)
                : Activator.CreateInstance(desc.Type));
        }
        catch (Exception ex)
        {
            log.Error(ex, "Create window {Key} failed", key);
            Dialogs.Error(Tr.T("common.windowOpenFailed"), ex.GetBaseException().Message);
            return null;
        }
        (form as IWindowArgs)?.ApplyArgs(args);
        Track(key, form);
        form.Show();
        return form;
    }

    public static bool IsOpen(string key)
    {
        return open.TryGetValue(key, out var list) && list.Count > 0;
    }

    public static IReadOnlyList<Form> Get(string key)
    {
        // A copy is returned so callers can close forms while iterating, since closing removes
        // them from the tracked list.
        return open.TryGetValue(key, out var list) ? list.ToList() : [];
    }

    public static void Close(string key)
    {
        foreach (var form in Get(key)) form.Close();
    }

    public static void CloseAll()
    {
        // The list is copied first because FormClosed handlers remove forms from these lists
        // during the loop.
        foreach (var form in open.Values.SelectMany(l => l).ToList()) form.Close();
    }

    private static void Track(string key, Form form)
    {
        if (!open.TryGetValue(key, out var list)) open[key] = list = [];
        list.Add(form);
        form.FormClosed += (_, _) =>
        {
            list.Remove(form);
            if (list.Count == 0) WindowStateChanged?.Invoke(key, false);
        };
        // A count of 1 means this is the key's first open window, which raises the opened
        // notification.
        if (list.Count == 1) WindowStateChanged?.Invoke(key, true);
    }

    private static void Activate(Form form)
    {
        // A minimized or hidden window is restored and shown before Activate, so reuse actually
        // brings it forward.
        if (form.WindowState == FormWindowState.Minimized) form.WindowState = FormWindowState.Normal;
        if (!form.Visible) form.Show();
        form.Activate();
    }
}
