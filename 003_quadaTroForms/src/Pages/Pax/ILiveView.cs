namespace quadaTro.Forms.Pages.Pax;

/// <summary>
/// A view that can redraw its live data on request.
/// </summary>
internal interface ILiveView
{
    void Refresh();
}
