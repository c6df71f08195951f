using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SimEnvConnEngine
{
    /// <summary>
    /// The SimConnect client's network settings, kept in the SimConnect.cfg file beside the program
    /// ([SimConnect] Protocol, Address, Port): how to reach a simulator on another computer.
    /// </summary>
    public class SimNetworkService
    {
        public string Protocol { get; set; } = "IPv4";
        public string Address { get; set; } = "";
        public int Port { get; set; }

        public static string ConfigPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SimConnect.cfg");

        /// <summary>The settings in SimConnect.cfg, or the defaults when there is none.</summary>
        public static SimNetworkService ReadSimConnectParams()
        {
            var service = new SimNetworkService();
            if (!File.Exists(ConfigPath)) return service;
            foreach (var line in File.ReadAllLines(ConfigPath))
            {
                int eq = line.IndexOf('=');
                if (eq < 0) continue;
                string key = line.Substring(0, eq).Trim().ToLowerInvariant(), value = line.Substring(eq + 1).Trim();
                if (key == "protocol") service.Protocol = value;
                else if (key == "address") service.Address = value;
                else if (key == "port" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int port)) service.Port = port;
            }
            return service;
        }

        /// <summary>Writes SimConnect.cfg; false when it cannot be written.</summary>
        public static bool WriteSimConnectParams(SimNetworkService service)
        {
            try
            {
                File.WriteAllLines(ConfigPath, new[]
                {
                    "[SimConnect]", "Protocol=" + service.Protocol, "Address=" + service.Address,
                    "Port=" + service.Port.ToString(CultureInfo.InvariantCulture),
                });
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
