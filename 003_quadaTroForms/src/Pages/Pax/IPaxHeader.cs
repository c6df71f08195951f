using quadaTro.Controls;

namespace quadaTro.Forms.Pages.Pax;

/// <summary>
/// A Pax tab that brings its own summary for the page's header strip.
/// </summary>
internal interface IPaxHeader
{
    SkElement Header { get; }
}
