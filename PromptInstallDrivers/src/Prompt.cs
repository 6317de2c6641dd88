/*
 * Asks the user, through a Yes/No dialog, whether to install a USB driver for the given evaluation
 * boards, and on Yes writes an installer embedded in the resources to disk and runs it.
 * PromptInstallDrivers is the entry point: it creates the target directory, keeps only device bits
 * 0–15, and passes them to PromptDriver, which builds its text through MakeMessage and
 * FormatFtdiDevices. The installer runs synchronously, so the call blocks until it exits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CyleFen.Properties;

// The "Prompt" class.

namespace PromptInstallDrivers
{
    /// <summary>
    /// Each member is a single bit, so sets of boards combine with |. Bits 0–15 form the group
    /// named in ftdiDevs, while Dc2321 (bit 16) and Direct590 (bit 20) fall outside that mask.
    /// </summary>
    [Flags]
    public enum Devices
    {
        None = 0,
        Dc590 = 1,
        Linduino = 2,
        Dc718 = 4,
        Dc890 = 8,
        Dc1613 = 16,
        Dc2085 = 32,
        Dc2159 = 64,

        Dc2321 = (1 << 16),

        Direct590 = (1 << 20)
    };

    public class Prompt
    {
        /// <summary>
        /// FormatFtdiDevices looks up every set bit below 16 here, so any such bit passed in must
        /// have an entry.
        /// </summary>
        private static readonly Dictionary<Devices, string> ftdiDevs = new Dictionary<Devices, string>
        {
            { Devices.Dc590,    "DC590" },
            { Devices.Linduino, "Linduino (DC2026)" },
            { Devices.Dc718,    "DC718" },
            { Devices.Dc890,    "DC890" },
            { Devices.Dc1613,   "DC1613" },
            { Devices.Dc2085,   "DC2085 (LTC2000 board with HSMC)" },
            { Devices.Dc2159,   "DC2159 (USB FMC board)" }
        };

        // Convert a device bitmask to a user friendly string
        private static string FormatFtdiDevices(Devices devices)
        {
            var sb = new System.Text.StringBuilder();
            var count = 0;

            // Scans bits 0 to 15 in ascending order and clears each one it finds. When none
            // remain, the last name ends with a line break instead of a comma. Example:
            // Dc590|Dc718 (value 5) gives "DC590, DC718\r\n".
            for (var iDev = 0; iDev < 16; iDev++)
            {
                var d = (Devices)(1 << iDev);
                if ((devices & d) != Devices.None)
                {
                    devices &= ~d;
                    count++;
                    if (devices == Devices.None)
                    {
                        sb.Append(ftdiDevs[d] + "\r\n");
                        return sb.ToString();
                    }
                    sb.Append(ftdiDevs[d] + ", ");
                }
            }

            // Reached when no bits were set, giving an empty string, or when bits above 15 remain,
            // leaving a trailing ", ".
            return sb.ToString();
        }

        private static string FormatMessage(string deviceString, string company)
        {
            return "Installing the driver needed by the following device(s):\r\n"
                                             + deviceString + "\r\nNOTE:\r\n" + "The terms and conditions set by " + company
                                             + " require that you install or use their drivers only with their hardware.\r\n"
                                             + "\r\nIf you do not have one of the products named above, you should not install this driver.\r\n\r\n"
                                             + "The terms and conditions for this driver are in the license agreement for this software. You are responsible for complying with the"
                                             + " terms and conditions for this driver.\r\n\r\n"
                                             + "Do you want to install this driver?";
        }

        private static string MakeMessage(Devices devices)
        {
            // The test is exact equality, so Dc2321 combined with any other flag takes the else
            // branch.
            if (devices == Devices.Dc2321)
            {
                return FormatMessage("DC2321\r\n", "Microchip Technology Inc.");
            }
            else
            {
                return FormatMessage(FormatFtdiDevices(devices), "Future Technology Devices Internations, Ltd.");
            }
        }

        // Show a Yes/No dialog, returning TRUE if the user chooses Yes.
        private static bool PromptDriver(Devices devices)
        {
            // Button2 makes No the default, so pressing Enter declines. DefaultDesktopOnly shows
            // the box on the default desktop.
            var result = MessageBox.Show(MakeMessage(devices),
                                         "Driver Installation",
                                         MessageBoxButtons.YesNo,
                                         MessageBoxIcon.Question,
                                         MessageBoxDefaultButton.Button2,
                                         MessageBoxOptions.DefaultDesktopOnly);
            return (result == DialogResult.Yes);
        }

        // Run the given binary using Process
        // Wait for it to close before returning
        private static void RunProcess(string path)
        {
            // Disposing the Process only releases its handle; WaitForExit is what holds the caller
            // until the installer closes.
            using (var process = Process.Start(path))
                process.WaitForExit();
        }

        // Writes FTDI driver to disk and runs it
        private static void InstallFtdi(string driverPath)
        {
            var ftdiDriverPath = Path.Combine(driverPath, "LinearCDMDrivers20814.exe");
            // Replaces any existing file of the same name.
            File.WriteAllBytes(ftdiDriverPath, Resources.LinearCDMDrivers20814);
            RunProcess(ftdiDriverPath);
        }

        /// <summary>
        /// The directory is created before any prompt, so it exists even when the user declines or
        /// no device bits are set.
        /// </summary>
        public static void PromptInstallDrivers(Devices devices, string driverPath)
        {
            // create dirs
            Directory.CreateDirectory(driverPath);

            // If any FTDI devices are given, offer to install the FTDI driver
            var ftdiDevices = devices & (Devices)((1 << 16) - 1);
            // Masking with (1 << 16) - 1 = 0xFFFF keeps bits 0–15, so Dc2321 or Direct590 alone
            // never prompt.
            if (ftdiDevices != Devices.None)
            {
                if (PromptDriver(ftdiDevices))
                {
                    InstallFtdi(driverPath);
                }
            }
        }
    }
}
