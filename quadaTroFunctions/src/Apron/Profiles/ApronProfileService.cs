using quadaTro.Core.Apron;

namespace quadaTro.Functions.Apron.Profiles;

/// <summary>The profiles to edit: the apron module's, or the files alone while there is no module.</summary>
public static class ApronProfileService
{
    private static readonly Lazy<ApronProfiles> files = new(() => new ApronProfiles());

    public static IApronProfiles For(ApronModule? module) => module?.Profiles ?? files.Value;
}
