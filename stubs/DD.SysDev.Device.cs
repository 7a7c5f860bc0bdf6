// Stand-in of the drive, not a real device: one drive whose protection settings live in a small
// text file of "Name=value" lines (its non-volatile memory). Like a drive it keeps its code to
// itself: a read tells only whether a code is set, a written code unlocks it only when it matches,
// and the code is cleared only while unlocked. Changes stay in memory until stored.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ArchitectureLayer.Application;
using ArchitectureLayer.Services;
using DD.SysDev.Architecture;

namespace DD.SysDev.Device
{
    /// <summary>
    /// The device brick of one drive
    /// </summary>
    public class DeviceBrick : IDeviceBrick, IServiceOwner
    {
        private readonly string settingsFile;
        private readonly Dictionary<string, ushort> settings = new Dictionary<string, ushort>
        {
            // Factory settings: no code, transfers free, the drive answers
            { "Code", 0 }, { "UploadRights", 0 }, { "DownloadRights", 3 }, { "Answers", 1 }
        };
        private bool unlocked;

        public DeviceBrick(IKernel kernel, string settingsFile)
        {
            Kernel = kernel;
            this.settingsFile = settingsFile;
            if (File.Exists(settingsFile))
            {
                foreach (string[] setting in File.ReadAllLines(settingsFile).Select(line => line.Split('=')).Where(pair => pair.Length == 2))
                {
                    settings[setting[0].Trim()] = ushort.Parse(setting[1].Trim(), CultureInfo.InvariantCulture);
                }
            }
        }

        public IKernel Kernel { get; private set; }

        private bool Answers
        {
            get { return settings["Answers"] != 0; }
        }

        /// <summary>
        /// Reads a parameter ("CodeSet" is 1 when a code is set); false when the drive does not answer
        /// </summary>
        public bool Read(string parameter, out ushort value)
        {
            value = parameter == "CodeSet" ? (ushort)(settings["Code"] != 0 ? 1 : 0) : settings[parameter];
            return Answers;
        }

        /// <summary>
        /// Writes "Unlock" (the code) or "Code" (the new code, taken only while unlocked); false
        /// when the drive does not answer
        /// </summary>
        public bool Write(string parameter, ushort value)
        {
            if (Answers)
            {
                if (parameter == "Unlock")
                {
                    unlocked = value == settings["Code"];
                }
                else if (parameter == "Code" && unlocked)
                {
                    settings["Code"] = value;
                }
            }
            return Answers;
        }

        /// <summary>
        /// Stores the settings in the drive's non-volatile memory; false when the drive does not answer
        /// </summary>
        public bool Store()
        {
            if (Answers)
            {
                File.WriteAllLines(settingsFile, settings.Select(setting => setting.Key + "=" + setting.Value));
            }
            return Answers;
        }
    }
}
