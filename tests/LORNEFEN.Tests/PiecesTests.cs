/*
 * Checks pieces of the program outside the main flows: CrcStream's CRC over the bytes read and
 * SetupTilt's handling of an invalid angle and of readings after it closes. FirmwareManager is
 * checked twice: copying a chosen image to the folder named by FLD_BOOT_DRIVE, and throwing when
 * that folder is missing. Both firmware tests save FLD_BOOT_DRIVE first and restore it in finally,
 * so later tests see the value it had before.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace LORNEFEN.Tests
{
    public class PiecesTests
    {
        [Fact]
        public void CrcStream_GivesCrc32OfBytesReadAndClosesInnerStream()
        {
            // 123456789 is the standard CRC-32 check input, whose CRC-32 is 0xCBF43926.
            MemoryStream inner = new MemoryStream(Encoding.ASCII.GetBytes("123456789"));
            CrcStream crc = new CrcStream(inner);
            byte[] buffer = new byte[16];

            // Only the bytes read, where they were put, go into the CRC.
            Assert.Equal(4, crc.Read(buffer, 3, 4));
            // This read asks for 16 bytes, but only the 5 left come back, bringing the total to
            // all 9.
            Assert.Equal(5, crc.Read(buffer, 0, buffer.Length));
            Assert.Equal(0xCBF43926u, crc.ReadCrc);

            // Closing the CrcStream closes the MemoryStream too, which then reports CanRead false.
            crc.Close();
            Assert.False(inner.CanRead);
        }

        [Fact]
        public void SetupTilt_NotValidAngleIsNotAppliedAndLateMessageIgnored()
        {
            Ui.Run(() =>
            {
                LCDES form = Ui.Start();
                SetupTilt tilt = new SetupTilt(form);
                tilt.Show();
                Label angle = Ui.Get<Label>(tilt, "labelAngle");
                Button apply = Ui.Get<Button>(tilt, "buttonApply");

                // A reading of 180 is shown as Not valid and leaves Apply disabled.
                tilt.MessageReceived(form, 180);
                Assert.Equal("Not valid", angle.Text);
                Assert.False(apply.Enabled);

                // Even if Apply is reached, 180 is not given to the probes and the form stays.
                Ui.Click(tilt, "buttonApply_Click", apply);
                Assert.False(tilt.IsDisposed);
                // Every probe's TILTOffset staying at 0 shows that nothing was applied.
                Assert.All(Ui.Get<List<LCDES.MIVORIAVariable>>(form, "Elements"), p => Assert.Equal(0f, p.TILTOffset));

                // LCDES never unsubscribes the form, so a reading after closing must change nothing.
                tilt.Close();
                tilt.MessageReceived(form, 3.5f);
                Assert.Equal("Not valid", angle.Text);
                Assert.False(apply.Enabled);
            });
        }

        [Fact]
        public void Job17_UpdaterCopiesChosenImageToBootDrive()
        {
            string drive = Path.Combine(Path.GetTempPath(), "fld_boot_" + Guid.NewGuid().ToString("N"));
            string image = Path.Combine(Path.GetTempPath(), "fld_image_" + Guid.NewGuid().ToString("N") + ".bin");
            // The prior value is kept so the finally block can put it back.
            string saved = Environment.GetEnvironmentVariable("FLD_BOOT_DRIVE");
            Directory.CreateDirectory(drive);
            File.WriteAllBytes(image, new byte[] { 1, 2, 3, 250 });
            try
            {
                Environment.SetEnvironmentVariable("FLD_BOOT_DRIVE", drive);
                Ui.Run(() =>
                {
                    // A cancelled dialog copies nothing and says nothing.
                    FirmwareManager.RunFullUpdateProcess(null);
                    Assert.Empty(Directory.GetFiles(drive));
                    Assert.Empty(Ui.Messages);

                    Ui.Files.Enqueue(image);
                    // With a file queued, this call copies it under its own name into the drive
                    // folder.
                    FirmwareManager.RunFullUpdateProcess(null);

                    string copy = Path.Combine(drive, Path.GetFileName(image));
                    Assert.Equal(File.ReadAllBytes(image), File.ReadAllBytes(copy));
                    Assert.Contains(Ui.Messages, m => m.StartsWith("Firmware image copied to") && m.Contains(copy));
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("FLD_BOOT_DRIVE", saved);
                Directory.Delete(drive, true);
                File.Delete(image);
            }
        }

        [Fact]
        public void FirmwareManager_MissingBootDriveIsReported()
        {
            string drive = Path.Combine(Path.GetTempPath(), "fld_no_drive_" + Guid.NewGuid().ToString("N"));
            // GetTempFileName creates a real empty file, so only the drive folder is missing.
            string image = Path.GetTempFileName();
            string saved = Environment.GetEnvironmentVariable("FLD_BOOT_DRIVE");
            try
            {
                Environment.SetEnvironmentVariable("FLD_BOOT_DRIVE", drive);
                Ui.Run(() =>
                {
                    Ui.Files.Enqueue(image);
                    // The missing drive surfaces as an IOException naming the path, and the call
                    // does not create the folder.
                    IOException error = Assert.Throws<IOException>(() => FirmwareManager.RunFullUpdateProcess(null));
                    Assert.Contains(drive + " was not found", error.Message);
                    Assert.False(Directory.Exists(drive));
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("FLD_BOOT_DRIVE", saved);
                File.Delete(image);
            }
        }
    }
}
