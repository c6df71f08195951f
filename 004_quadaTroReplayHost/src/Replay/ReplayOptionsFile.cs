/*
 * Keeps replay options as JSON in the user's application-data folder. Load starts from a
 * default-constructed ReplayOptions and fills it from the file when one exists. If the file is
 * missing, or a read or JSON error occurs, the defaults are returned with a warning. Save writes
 * to a temporary sibling file, removes any existing file and moves the temporary one into place.
 * It logs I/O and access errors rather than throwing them.
 */
namespace quadaTro.ReplayHost.Replay {
    using System;
    using System.IO;
    using System.Text.Json;
    using quadaTro.Core.Replay;
    using quadaTro.Core.Settings;
    using Serilog;

    // The remembered replay selection in app-data, loaded/saved around each session.
    public static class ReplayOptionsFile {

        private static readonly ILogger log = Log.ForContext(typeof(ReplayOptionsFile));

        private static string AppData => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        public static string FilePath => Path.Combine(AppData, "quadaTro", "replay", "options.json");

        // The replay module's own default library folder.
        public static string DefaultDirectory => Path.Combine(AppData, "quadaTro", "data", "replays");

        public static ReplayOptions Load() {
            ReplayOptions loaded = new ReplayOptions();
            // Only I/O, access and JSON exceptions are caught here, so any other exception type
            // propagates to the caller.
            try {
                if (File.Exists(FilePath)) {
                    SettingsJson.Populate(File.ReadAllText(FilePath), loaded);
                }
            } catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException) {
                log.Warning(e, "Read replay options failed; using defaults");
            }
            return loaded;
        }

        public static void Save(ReplayOptions options) {
            try {
                // This creates the folder on first run so the temporary write can succeed; it does
                // nothing if the folder already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                string tmp = FilePath + ".tmp";
                File.WriteAllText(tmp, JsonSerializer.Serialize(options, SettingsJson.Indented));
                // The plain File.Move overload throws when the destination exists, so the old file
                // is deleted first.
                if (File.Exists(FilePath)) {
                    File.Delete(FilePath);
                }
                File.Move(tmp, FilePath);
            } catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
                log.Warning(e, "Write replay options failed");
            }
        }
    }
}
