/*
 * Exercises DAC and the main window against the board: connect progress and cancellation, register
 * writes read back, FIFO sends gated on the FPGA state, and on-chip patterns with their text and
 * file forms. Private fields are reached by reflection through Helpers.Field. Several tests switch
 * the device into FIFO mode to read back the words a send queued. Window tests run the form's own
 * handlers and pump messages until the expected state shows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Linear;
using Linear.FTSyncFifoDeviceNet;
using Linear.LanraLor;
using Xunit;
using static Tests.Helpers;

namespace Tests
{
    public class DacTests
    {
        /// <summary>
        /// Reads back what a send left in the FIFO. Asking for one word more than expected shows
        /// that nothing extra was queued, since a short read comes back trimmed. The mode is
        /// returned to MPSSE because register calls fail in FIFO mode.
        /// </summary>
        static short[] LoopedBack(DAC dac, int n)
        {
            var device = Field<Device>(dac, "device");
            device.SetMode(Device.Mode.FIFO);
            var data = device.FIFOReceiveUShorts(n + 1);
            device.SetMode(Device.Mode.MPSSE);
            return data;
        }

        [Fact]
        public void ConnectResetsTheBoardAndReportsProgress()
        {
            var progress = new List<int>();
            IDAC connected = null;
            // The completion callback must have run before Connect returns, because connected is
            // used at once; a non-null error fails the test inside it.
            DAC.Connect(progress.Add, () => false, (dac, error) => { Assert.Null(error); connected = dac; });
            using (var dac = (DAC)connected)
            {
                // Five progress reports in steps of 20 end at 100.
                Assert.Equal(new[] { 20, 40, 60, 80, 100 }, progress);
                Assert.Equal("DC2085A", dac.Name);
                // Range(10, 11) gives exponents 10 to 20, so the sizes run from 1024 to 1048576 in
                // eleven powers of two.
                Assert.Equal(Enumerable.Range(10, 11).Select(i => 1 << i), dac.Sizes);
                var registers = DAC.GetRegisterParams(dac.ReadAll());
                Assert.True(registers.DevicePoweredUp && registers.DacPoweredUp && registers.DacDataEnabled && registers.LmxEnabled);
                Assert.False(registers.TempReadEnabled);
                Assert.Equal(16, registers.NumBits);
                Assert.Equal(Tuple.Create(true, true, true), dac.ResetDac(p => { }, () => false));
                dac.SetByte(2, 1);
                // Writing 1 to byte 2 turns the middle item of ResetDac's result false, where it
                // was true just before.
                Assert.Equal(Tuple.Create(true, false, true), dac.ResetDac(p => { }, () => false));
            }
        }

        [Fact]
        public void CancelledConnectHandsBackTheErrorAndFreesTheBoard()
        {
            var progress = new List<int>();
            Exception failure = null;
            // The cancel check turns true once two reports have arrived, so progress stops at 40
            // and the callback gets a null DAC together with the error.
            DAC.Connect(progress.Add, () => progress.Count == 2, (dac, error) => { Assert.Null(dac); failure = error; });
            Assert.IsType<OperationCanceledException>(failure);
            Assert.Equal(new[] { 20, 40 }, progress);
            // Opening and closing a fresh DAC shows that the cancelled connect let go of the
            // board.
            new DAC().Dispose();
        }

        [Fact]
        public void RegisterWritesAreReadBack()
        {
            using (var dac = new DAC())
            {
                dac.PowerUpDevice(true);
                dac.PowerUpDac(true);
                // Powering the device down leaves the DAC's own power bit set, so the two bits are
                // written separately.
                dac.PowerUpDevice(false);
                dac.EnableData(true);
                dac.EnableTemperatureRead(true);
                dac.AdjustGain(200);
                var registers = DAC.GetRegisterParams(dac.ReadAll());
                Assert.False(registers.DevicePoweredUp);
                Assert.True(registers.DacPoweredUp && registers.DacDataEnabled && registers.TempReadEnabled);
                Assert.Equal(200, registers.GainAdjust);
                dac.EnableData(false);
                Assert.False(DAC.GetRegisterParams(dac.ReadAll()).DacDataEnabled);
            }
        }

        [Fact]
        public void SendsAreRefusedUnlessTheFpgaIsReady()
        {
            using (var dac = new DAC())
            {
                var data = new short[] { 1, 2, 3 };
                // Holding the FPGA in reset gives NoFpga before any clock check.
                Field<Device>(dac, "device").FPGASetReset(Device.PinState.Low);
                Assert.Equal(FpgaStatus.NoFpga, dac.SendToFPGA(data, true));
                Field<Device>(dac, "device").FPGASetReset(Device.PinState.High);
                dac.SetByte(2, 0);
                // With byte 2 at 0, both the whole send and the started send are refused. The
                // empty read-back shows that neither one queued a word.
                Assert.Equal(FpgaStatus.NoClock, dac.SendToFPGA(data, true));
                Assert.Equal(FpgaStatus.NoClock, dac.StartSendToFPGA(3, true));
                Assert.Empty(LoopedBack(dac, 3));
                // A value of 3 in byte 2 lets the send through, and the words come back unchanged.
                dac.SetByte(2, 3);
                Assert.Equal(FpgaStatus.OK, dac.SendToFPGA(data, false));
                Assert.Equal(data, LoopedBack(dac, 3));
            }
        }

        [Fact]
        public void TheWindowConnectsWritesRegistersAndStreamsScaledCounts()
        {
            var form = new MainForm();
            form.Show();
            Click(Field<Button>(form, "connectButton"));
            // Connecting finishes while messages are pumped, so the test waits up to 20 seconds
            // for the control panel to be enabled.
            Assert.True(PumpUntil(() => Field<Panel>(form, "dacControlsPanel").Enabled));
            var dac = Field<IDAC>(form, "dac");
            try
            {
                Assert.Equal("DC2085A", Field<Label>(form, "dacNameLabel").Text);
                // Setting the check box and the updown writes the registers at once, as the read
                // right after shows.
                Field<CheckBox>(form, "tempReadCheck").Checked = true;
                Field<UpdownTextBox>(form, "gainUpdown").Value = 7;
                var registers = DAC.GetRegisterParams(dac.ReadAll());
                Assert.True(registers.TempReadEnabled);
                Assert.Equal(7, registers.GainAdjust);

                // 3 << 16 is 196608 samples of a sine at 0.9 of full scale.
                var data = Enumerable.Range(0, 3 << 16).Select(i => Math.Sin(i / 100.0) * 0.9).ToArray();
                Assert.Equal(FpgaStatus.OK, form.SendToDac(data));
                // The expected words come from scaling a copy with the same call, so this checks
                // the send path rather than the scaling itself.
                var counts = (double[])data.Clone();
                SigGenMath.ScaleToCounts(counts, 1 << 15, 0xFFFF);
                Assert.Equal(counts.Select(c => (short)c), LoopedBack((DAC)dac, data.Length));
                Assert.Equal("FPGA: OK", Field<Label>(form, "fpgaStatusLabel").Text);
            }
            finally
            {
                // Disposing in finally frees the board for the tests that follow, even when an
                // assertion fails.
                dac.Dispose();
                form.Close();
            }
        }

        [Fact]
        public void WithNoBoardTheWindowOffersTheDriver()
        {
            var form = new MainForm();
            form.Show();
            using (var other = new Device())
            {
                // A second device holds the board first, so the window's connect finds none.
                other.OpenByDescription("");
                // The answer is armed before the click because the prompt is modal: its timer
                // fires inside the box's own message loop.
                var prompt = Answer("Driver Installation", DialogResult.No);
                Click(Field<Button>(form, "connectButton"));
                Assert.True(PumpUntil(() => prompt() != null));
                Assert.Equal("No board found", Field<Label>(form, "dacNameLabel").Text);
                Assert.False(Field<Panel>(form, "dacControlsPanel").Enabled);
            }
            form.Close();
        }

        [Fact]
        public void OnChipPatternsAtABitCountReachTheBoard()
        {
            var pattern = new OnChipPatternDetails();
            pattern.SineWave(1, 12);
            // One cycle over 64 samples puts the peak at index 16; at 12 bits the range is -2048
            // to 2047.
            Assert.Equal(new short[] { 0, 2047, 0, -2048 }, new[] { 0, 16, 32, 48 }.Select(i => pattern.Data[i]));
            using (var dac = new DAC())
            {
                dac.SendToOnChip(pattern.Data);
                // The 64 words fill 128 bytes from SPI address 0x20, low byte first.
                var bytes = Field<Device>(dac, "device").SPIReadBytes(0x20, 128);
                Assert.Equal(pattern.Data, Enumerable.Range(0, 64).Select(i => (short)(bytes[2 * i] | bytes[2 * i + 1] << 8)));
            }
            pattern.SquareWave(2, 16);
            // Two cycles over 64 samples give a half cycle every 16 samples, so the samples read
            // alternate between 32767 and -32767.
            Assert.Equal(new short[] { 32767, -32767, 32767, -32767 }, new[] { 0, 16, 32, 48 }.Select(i => pattern.Data[i]));
            pattern.TriangleWave(1, 16);
            // The triangle climbs from 0 to 32767 over the first half and falls back, so index 48
            // mirrors index 16.
            Assert.Equal(new short[] { 0, 16383, 32767, 16383 }, new[] { 0, 16, 32, 48 }.Select(i => pattern.Data[i]));
        }

        [Fact]
        public void PatternCodecAndFilesRejectBadCharactersAndLengths()
        {
            var pattern = new OnChipPatternDetails();
            pattern.SineWave(3, 14);
            var text = pattern.EncodeData();
            // 64 samples at four hex digits each make 256 characters.
            Assert.Equal(256, text.Length);
            var decoded = new OnChipPatternDetails();
            decoded.DecodeData(text);
            Assert.Equal(pattern.Data, decoded.Data);

            string path = Path.GetTempFileName();
            // 32 lines of two words give the 64 words a pattern needs; fffe reads as -2.
            File.WriteAllText(path, string.Join("\n", Enumerable.Repeat("0001 fffe", 32)));
            decoded.LoadPatternFile(path);
            Assert.Equal(new short[] { 1, -2 }, decoded.Data.Take(2));
            // 63 words are one short of a pattern and are refused.
            File.WriteAllText(path, string.Join(" ", Enumerable.Repeat("0001", 63)));
            Assert.Throws<ApplicationException>(() => decoded.LoadPatternFile(path));
            File.WriteAllText(path, "G" + new string('0', 255));
            Assert.Throws<ApplicationException>(() => decoded.LoadPatternFile(path));
            // Data[0] is still 1, so the rejected files left the loaded pattern unchanged.
            Assert.Equal(1, decoded.Data[0]);
        }
    }
}
