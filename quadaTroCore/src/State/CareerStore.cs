using CommunityToolkit.Mvvm.ComponentModel;
using quadaTro.Core.Career;
using quadaTro.Core.Data;

namespace quadaTro.Core.State;

/// <summary>
/// The career as the pages show it: the loaded save, the airline offers, the settlement of the last
/// flight and the outcome of the last action. The career functions fill it; PropertyChanged comes on
/// the thread that made the change (the UI thread).
/// </summary>
public sealed class CareerStore : ObservableObject
{
    private CareerState? save;
    private CareerLoadState loadState = CareerLoadState.Loading;
    private CareerSettlement? settlement;
    private IReadOnlyList<AirlineOffer> offers = [];
    private string error = "", message = "";
    private bool messageIsError;

    public CareerStore(string? path = null)
    {
        FilePath = path ?? System.IO.Path.Combine(AppData.Root, "career", "career.json");
    }

    /// <summary>The career save file.</summary>
    public string FilePath { get; }

    /// <summary>The save; set again after each change to the same instance, which is announced every time.</summary>
    public CareerState? Save
    {
        get => save;
        set { save = value; OnPropertyChanged(); }
    }

    public CareerLoadState LoadState { get => loadState; set => SetProperty(ref loadState, value); }

    /// <summary>The settlement of the flight just submitted, until the career page has shown it.</summary>
    public CareerSettlement? Settlement { get => settlement; set => SetProperty(ref settlement, value); }

    public IReadOnlyList<AirlineOffer> Offers { get => offers; set => SetProperty(ref offers, value ?? []); }

    /// <summary>Why loading failed.</summary>
    public string Error { get => error; set => SetProperty(ref error, value ?? ""); }

    /// <summary>String key of the outcome of the last action; empty when there is nothing to say.</summary>
    public string Message { get => message; set => SetProperty(ref message, value ?? ""); }

    public bool MessageIsError { get => messageIsError; set => SetProperty(ref messageIsError, value); }
}
