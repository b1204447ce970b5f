using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

namespace LORNEFEN
{
    /// <summary>
    /// Firmware update through the bootloader's drive: the chosen image is copied to the root of
    /// that drive, and the bootloader flashes it.
    /// </summary>
    public static class FirmwareManager
    {
        /// <summary>
        /// Asks for the firmware image and copies it to the bootloader drive. Nothing is sent over
        /// the port.
        /// </summary>
        public static void RunFullUpdateProcess(SerialPort port)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "Firmware image (*.bin)|*.bin";
                openFileDialog.Title = "Select the FLD firmware image";
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                    return;

                string target = CopyToBootDrive(openFileDialog.FileName);
                MessageBox.Show("Firmware image copied to " + target + ".", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Copies the image to the root of the bootloader drive, E:\ unless FLD_BOOT_DRIVE names
        /// another folder, and returns the copy's path.
        /// </summary>
        internal static string CopyToBootDrive(string imagePath)
        {
            string bootDrive = Environment.GetEnvironmentVariable("FLD_BOOT_DRIVE");
            if (string.IsNullOrEmpty(bootDrive))
                bootDrive = @"E:\";
            if (!Directory.Exists(bootDrive))
                throw new IOException("The bootloader drive " + bootDrive + " was not found. Is the FLD in bootloader mode?");

            string target = Path.Combine(bootDrive, Path.GetFileName(imagePath));
            File.Copy(imagePath, target, true);
            return target;
        }
    }
}
