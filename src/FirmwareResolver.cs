using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq; // Necessario per Skip() e altre LINQ
using System.Windows.Forms; // Per MessageBox

namespace LORNEFEN
{
    /// <summary>
    /// Lazily loads a semicolon-separated CSV beside the executable that maps a firmware CRC to a
    /// version and a description.
    /// </summary>
    public static class FirmwareResolver
    {
        private const string FileName = "firmware_versions.csv";
        
        private static bool _isLoaded = false;

        // Database interno: Chiave (uint CRC) -> Valore (Versione + Descrizione)
        private static readonly Dictionary<uint, FirmwareInfo> _csvCache = new Dictionary<uint, FirmwareInfo>();

        public static void Initialize()
        {
            // A missing file or a read error is reported once, like a successful load: later
            // lookups give the defaults without a message box each.
            if (_isLoaded) return;

            // Costruiamo il percorso assoluto nella cartella dell'eseguibile
            string fullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);

            // 1. Controllo esistenza file
            if (!File.Exists(fullPath))
            {
                MessageBox.Show($"The firmware database file '{FileName}' was not found.\n\n" +
                                $"Please ensure the file is present in the application directory.",
                                "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _isLoaded = true;
                return;
            }

            try
            {
                // 2. Lettura del file
                string[] lines = File.ReadAllLines(fullPath);
                // Cleared before parsing so a retry starts from an empty table.
                _csvCache.Clear();

                // 3. Parsing (Salta header alla riga 0)
                foreach (string line in lines.Skip(1))
                {
                    if (string.IsNullOrWhiteSpace(line)) continue;

                    string[] parts = line.Split(';');
                    // Lines with only a key are skipped.
                    if (parts.Length < 2) continue;

                    // Parsing Esadecimale
                    string hexKey = parts[0].Trim().Replace("0x", "").Replace("0X", "");
                    string version = parts[1].Trim();
                    // A missing third field gives an empty description, not the "Unknown firmware"
                    // default.
                    string desc = parts.Length > 2 ? parts[2].Trim() : "";

                    // The key is hex even when it has only digits: "10" means 0x10. A later line
                    // with the same key overwrites the earlier one.
                    if (uint.TryParse(hexKey, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint key))
                    {
                        // Underscores become dots, so "1_2_3" is shown as "1.2.3".
                        _csvCache[key] = new FirmwareInfo { 
                            Version = version.Replace("_", "."), 
                            Description = desc 
                        };
                    }
                }

                _isLoaded = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error while loading the firmware database:\n{ex.Message}", "Critical Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                _isLoaded = true;
            }
        }

        public static string GetVersionName(uint crc)
        {
            Initialize();
            return _csvCache.TryGetValue(crc, out var info) ? info.Version : "Unknown";
        }

        public static string GetDescription(uint crc)
        {
            Initialize();
            return _csvCache.TryGetValue(crc, out var info) ? info.Description : "No description available";
        }
        public static FirmwareInfo Resolve(uint crc)
        {
            Initialize();
            if (_csvCache.TryGetValue(crc, out var info))
            {
                return info;
            }
            // An unknown CRC returns the defaults "Unknown" and "Unknown firmware", whose
            // description differs from GetDescription's fallback text.
            return new FirmwareInfo();
        }

        public class FirmwareInfo
        {
            public string Version { get; set; } = "Unknown";
            public string Description { get; set; } = "Unknown firmware";
        }
    }
}
