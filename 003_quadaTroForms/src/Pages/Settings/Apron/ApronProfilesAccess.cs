/*
 * Takes the first ApronModule among the sim host's modules and asks ApronProfileService for its
 * profiles. A null host or module list counts as empty, so For receives null when no module is
 * found.
 */
using System.Collections.Generic;
using System.Linq;
using quadaTro.Core.Apron;
using quadaTro.Core.Sim;
using quadaTro.Functions.Apron;
using quadaTro.Functions.Apron.Profiles;

namespace quadaTro.Forms.Pages.Settings.Apron
{
    /// <summary>Finds the apron profiles of the sim's apron module, if any.</summary>
    internal static class ApronProfilesAccess
    {
        public static IApronProfiles Get(ISimHost sim)
        {
            IEnumerable<object> modules=sim?.Modules;
            return ApronProfileService.For((modules??Enumerable.Empty<object>()).OfType<ApronModule>().FirstOrDefault());
        }
    }
}
