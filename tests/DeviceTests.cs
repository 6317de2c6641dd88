/*
 * Checks Device against the board: opening by description or serial number, the exception class
 * each failure raises, FIFO loopback with trimmed reads and purge, and SPI, FPGA and I2C access
 * read back. PromptTests answers the driver dialog through Helpers.Answer and checks whether the
 * embedded installer is written to a fresh folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Linear.FTSyncFifoDeviceNet;
using PromptInstallDrivers;
using Xunit;
using static Tests.Helpers;

namespace Tests
{
    public class DeviceTests
    {
        [Fact]
        public void OpensByDescriptionOrSerialNumberAndRefusesOthers()
        {
            using (var d = new Device())
            {
                // The unmatched first entry is passed over, and "SYNC FIFO A" finds the board
                // described as "DC2085 SYNC FIFO A".
                d.OpenByDescription(new[] { "NO SUCH BOARD", "SYNC FIFO A" });
                Assert.Equal("DC2085 SYNC FIFO A", d.GetDescription());
                string serial = d.GetSerialNumber();
                d.Close();
                d.OpenBySerialNumber(serial);
                d.Close();
                d.OpenByDescription(new string[0]);
            }
            using (var d = new Device())
            {
                var e = Assert.Throws<NoDeviceException>(() => d.OpenByDescription("NO SUCH BOARD"));
                Assert.Contains("no device", e.Message);
                Assert.Throws<NoDeviceException>(() => d.OpenBySerialNumber("XX"));
            }
        }

        [Fact]
        public void EachErrorCodeReachesItsExceptionClass()
        {
            using (var d = new Device())
            {
                // Calls before open fail with ArgumentNullException, as do calls after Dispose
                // below.
                Assert.Throws<ArgumentNullException>(() => d.Purge());
                d.OpenByDescription("");
                Assert.Throws<ArgumentException>(() => d.SPIReadBytes(0, -1, new byte[4]));
                // Before SetMode(FIFO), FIFO writes and reads each fail with their own exception
                // class.
                Assert.Throws<WriteException>(() => d.FIFOSendBytes(new byte[2]));
                Assert.Throws<ReadException>(() => d.FIFOReceiveBytes(2));
                d.SetMode(Device.Mode.FIFO);
                var e = Assert.Throws<FTDIException>(() => d.SPIReadByte(1));
                Assert.Contains("MPSSE", e.Message);
                // Asking for 8 bytes into a 4-byte buffer is refused as an argument error.
                Assert.Throws<ArgumentException>(() => d.SPIReadBytes(0, 8, new byte[4]));
                d.Close();
                d.Dispose();
                Assert.Throws<ArgumentNullException>(() => d.SetMode(Device.Mode.FIFO));
            }
        }

        [Fact]
        public void FifoLoopsBackAndTrimsAShortRead()
        {
            using (var d = new Device())
            {
                d.OpenByDescription("SYNC FIFO");
                d.SetMode(Device.Mode.FIFO);
                // The three shorts go out as six bytes, low byte first, and byte 9 follows them.
                d.FIFOSendUShorts(new short[] { 1, -2, 3 });
                d.FIFOSendBytes(new byte[] { 9 });
                Assert.Equal(new short[] { 1, -2 }, d.FIFOReceiveUShorts(2));
                // Only 3 bytes are left, so the 8-byte request is trimmed to the low and high
                // bytes of 3, then 9.
                Assert.Equal(new byte[] { 3, 0, 9 }, d.FIFOReceiveBytes(8));
                d.FIFOSendBytes(new byte[] { 5 });
                // Purge drops the unread byte 5.
                d.Purge();
                Assert.Empty(d.FIFOReceiveBytes(4));
            }
        }

        [Fact]
        public void RegistersAndBoardIdAreReadBack()
        {
            using (var d = new Device())
            {
                d.OpenByDescription("");
                d.SPIWriteUShorts(0x10, new short[] { 0x1234 });
                // The word comes back low byte first.
                Assert.Equal(new byte[] { 0x34, 0x12 }, d.SPIReadBytes(0x10, 2));
                d.FPGAWriteAddress(1);
                d.FPGAWriteData(0x5A);
                Assert.Equal(0x5A, d.FPGAReadData());
                d.FPGAI2CSetAddress(0x50);
                d.FPGAI2CStart();
                d.FPGAI2CWrite(0);
                Assert.StartsWith("DC2085", d.FPGAI2CReadString(30));
                d.FPGAI2CStop();
                d.FPGAI2CSetAddress(0x51);
                // After reading the ID string at I2C address 0x50, starting at 0x51 throws
                // FTDIException.
                Assert.Throws<FTDIException>(() => d.FPGAI2CStart());
            }
        }
    }

    public class PromptTests
    {
        [Fact]
        public void YesWritesTheInstallerAndWaitsForItNoWritesNothing()
        {
            string dir = Path.Combine(Path.GetTempPath(), "PromptTests" + Guid.NewGuid());
            string installer = Path.Combine(dir, "LinearCDMDrivers20814.exe");
            // Each answer is armed before the call, because PromptInstallDrivers waits on the
            // modal box.
            Answer("Driver Installation", DialogResult.No);
            Prompt.PromptInstallDrivers(Devices.Dc2085, dir);
            Assert.False(File.Exists(installer));
            Answer("Driver Installation", DialogResult.Yes);
            Prompt.PromptInstallDrivers(Devices.Dc2085 | Devices.Dc590, dir);
            Assert.True(File.Exists(installer));
            // The written file loads as an assembly named after the embedded resource.
            Assert.Equal("LinearCDMDrivers20814", System.Reflection.AssemblyName.GetAssemblyName(installer).Name);
            Directory.Delete(dir, true);
        }
    }
}
