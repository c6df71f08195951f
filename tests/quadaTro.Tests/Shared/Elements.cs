using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Forms;
using quadaTro.Forms.Pages.Settings;
using Xunit;

namespace quadaTro.Tests;

/// <summary>Reaching the program's elements as a user does: on a surface, from the navigator, in the settings page.</summary>
internal static class Elements
{
    /// <summary>The element and everything under it.</summary>
    public static IEnumerable<SkElement> Tree(SkElement e) => new[] { e }.Concat(e.Children.SelectMany(Tree));

    /// <summary>The content on a surface of that size with its window handle, laid out.</summary>
    public static SkSurface Show(SkElement content, Size size)
    {
        var surface = new SkSurface { Size = size, Content = content };
        surface.CreateControl();
        _ = surface.Handle;
        surface.UpdateLayout();
        return surface;
    }

    /// <summary>A pointer pressed and released at one point of the surface.</summary>
    public static void Tap(SkSurface surface, PointF at)
    {
        surface.RemotePointer(SkRemotePointer.Down, at);
        surface.RemotePointer(SkRemotePointer.Up, at);
    }

    /// <summary>Presses an element where a user would: at the share of its width given, half way down.</summary>
    public static void Press(SkSurface surface, SkElement e, float at = 0.5f)
    {
        surface.UpdateLayout();
        Tap(surface, new PointF(e.SurfaceOffset.X + e.Bounds.Width * at, e.SurfaceOffset.Y + e.Bounds.Height / 2));
    }

    /// <summary>Presses the button of a window that reads the text.</summary>
    public static void PressButton(Form window, string text)
    {
        var surface = ((SkWindow)window).Surface;
        Press(surface, Tree(surface.Content).OfType<SkKey>().First(k => k.Text.Resolve() == text));
    }

    /// <summary>
    /// Answers the next <paramref name="count"/> modal windows as they come up: each is handed to
    /// <paramref name="answer"/>, or closed with OK when none is given. The function given back stops
    /// answering and tells the first one's title.
    /// </summary>
    public static Func<string> AnswerDialogs(int count = 1, Action<Form> answer = null)
    {
        string title = null;
        var timer = new Timer { Interval = 100 };
        timer.Tick += (_, _) =>
        {
            var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            if (dialog == null) return;
            title ??= dialog.Text;
            if (answer != null) answer(dialog);
            else
            {
                dialog.DialogResult = DialogResult.OK;
                dialog.Close();
            }
            if (--count == 0) timer.Stop();
        };
        timer.Start();
        return () => { timer.Dispose(); return title; };
    }

    /// <summary>
    /// Lets go of the windows and pages that earlier tests made, as a fresh start of the program has
    /// none: their handlers on the program's static events (the plan, the licence, ...) are dropped,
    /// so a plan set now does not start their work on this test's thread.
    /// </summary>
    public static void ForgetEarlierWindows()
    {
        var fields = AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => a.GetName().Name.StartsWith("quadaTro", StringComparison.Ordinal))
            .SelectMany(a => a.GetTypes())
            .SelectMany(t => t.GetEvents(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Select(e => t.GetField(e.Name, BindingFlags.Static | BindingFlags.NonPublic)))
            .Where(f => f != null);
        foreach (var field in fields)
        {
            if (field.GetValue(null) is not Delegate handlers) continue;
            field.SetValue(null, Delegate.Combine(handlers.GetInvocationList().Where(h => !HoldsUi(h.Target, 3)).ToArray()));
        }
    }

    /// <summary>The handler's target is an element, a control or another part of a page (the Forms assembly's), or a closure that holds one.</summary>
    private static bool HoldsUi(object target, int depth) => target is SkElement or Control || target?.GetType().Assembly == typeof(PageBase).Assembly
        || depth > 0 && target != null && target.GetType().IsDefined(typeof(CompilerGeneratedAttribute))
            && target.GetType().GetFields().Any(f => HoldsUi(f.GetValue(target), depth - 1));

    /// <summary>The page registered under the key, as the shell's navigator makes and opens it.</summary>
    public static T OpenPage<T>(IServiceProvider services, string key) where T : PageBase
    {
        var navigator = new Navigator(new PageHost(), services);
        Assert.True(navigator.Navigate(key));
        return (T)navigator.Current;
    }

    /// <summary>A settings section made as the settings page makes its tab.</summary>
    public static SettingsSection Section(string key)
        => (SettingsSection)Activator.CreateInstance(SettingsSection.All.Single(s => s.Attribute.Key == key).Type, true);
}
