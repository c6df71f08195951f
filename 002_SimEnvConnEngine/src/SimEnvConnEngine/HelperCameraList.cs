using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SimEnvConnEngine
{
    /// <summary>
    /// The camera definitions of a saved flight (the .FLT or .FXML file saved beside a replay) and
    /// the key presses that switch the simulator's view.
    /// </summary>
    public class HelperCameraList
    {
        public List<CameraDefinition> Cameras { get; } = new List<CameraDefinition>();

        /// <summary>Reads the Guid/Title pairs of the file's CameraDefinition sections; a missing file gives none.</summary>
        public void LoadCameraTitlesFromSavedFile(string path)
        {
            Cameras.Clear();
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;
            string guid = null;
            foreach (string line in File.ReadAllLines(path))
            {
                Match m = Regex.Match(line, "(?:Name=\"(?<k>Guid|Title)\"\\s+Value=\"(?<v>[^\"]*)\")|(?:^\\s*(?<k>Guid|Title)\\s*=\\s*(?<v>.*)$)", RegexOptions.IgnoreCase);
                if (!m.Success) continue;
                if (m.Groups["k"].Value.ToLowerInvariant() == "guid") guid = m.Groups["v"].Value.Trim();
                else if (guid != null)
                {
                    Cameras.Add(new CameraDefinition(guid, m.Groups["v"].Value.Trim()));
                    guid = null;
                }
            }
        }

        /// <summary>Sends keys (SendKeys syntax) to the window in front, waiting for them when asked.</summary>
        public void PressKey(string keys, bool wait)
        {
            if (wait) SendKeys.SendWait(keys);
            else SendKeys.Send(keys);
        }
    }
}
