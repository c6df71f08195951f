using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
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
