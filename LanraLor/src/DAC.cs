using System;
using System.Linq;
using System.Threading;
using Linear.FTSyncFifoDeviceNet;

namespace Linear.LanraLor
{
    /// <summary>
    /// The DAC board (DC2085) over the sync-FIFO device. Its layout:
    ///   SPI registers: 1 power (bit 0 device, bit 1 DAC), 2 clocks (bit 0 clock, bit 1 LVDS clock),
    ///     3 data enable, 4 gain adjust, 5 temperature readout, 6 LMX enable, 7 number of bits;
    ///     0x20 to 0x9F the on-chip pattern, 64 samples LSB first;
    ///   FPGA registers: 0 status (bit 0 loaded), 1 control (bit 0 dual port, bit 1 playing),
    ///     2 to 5 the sample count, LSB first;
    ///   an I2C EEPROM at 0x50 holding the board ID "name,memory depth in samples".
    /// Registers are reached in MPSSE mode, sample data goes through the FIFO.
    /// </summary>
    public class DAC : IDAC
    {
        public const string Description = "DC2085";
        private const int NumRegisters = 8;
        private const int PowerRegister = 1, ClockRegister = 2, DataRegister = 3, GainRegister = 4,
            TemperatureRegister = 5, LmxRegister = 6, BitsRegister = 7, OnChipRegister = 0x20;
        private const int FpgaStatusRegister = 0, FpgaControlRegister = 1, FpgaSizeRegister = 2;
        private const byte DualPort = 1, Playing = 2;
        private const int EepromAddress = 0x50;
        private const int MinSize = 1 << 10;
        /// <summary>
        /// Time the board is given after each reset step.
        /// </summary>
        private const int SettleMilliseconds = 100;

        private readonly Device device = new Device();

        public string Name { get; private set; }
        public int[] Sizes { get; private set; }

        /// <summary>
        /// Opens the board and reads its ID; throws NoDeviceException when no board is found.
        /// </summary>
        public DAC()
        {
            try
            {
                device.OpenByDescription(Description);
                device.FPGAI2CSetAddress(EepromAddress);
                device.FPGAI2CStart();
                device.FPGAI2CWrite(0);
                device.FPGAI2CStart();
                var id = device.FPGAI2CReadString(64).Split(',');
                device.FPGAI2CStop();
                Name = id[0];
                int depth = int.Parse(id[1]);
                Sizes = Enumerable.Range(0, 31).Select(i => MinSize << i).TakeWhile(n => n > 0 && n <= depth).ToArray();
            }
            catch
            {
                device.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Opens and resets the board, then hands it, or the error, to finished. Runs on a
        /// background thread.
        /// </summary>
        public static void Connect(ConnectProgressCallback progress, CheckCancelledCallback cancelled, ConnectFinishedCallback finished)
        {
            DAC dac = null;
            try
            {
                dac = new DAC();
                dac.ResetDac(progress, cancelled);
            }
            catch (Exception ex)
            {
                if (dac != null)
                    dac.Dispose();
                finished(null, ex);
                return;
            }
            finished(dac, null);
        }

        public static RegisterParams GetRegisterParams(byte[] registers)
        {
            return new RegisterParams
            {
                DevicePoweredUp = (registers[PowerRegister] & 1) != 0,
                DacPoweredUp = (registers[PowerRegister] & 2) != 0,
                ClockPresent = (registers[ClockRegister] & 1) != 0,
                LvdsClockPresent = (registers[ClockRegister] & 2) != 0,
                DacDataEnabled = (registers[DataRegister] & 1) != 0,
                GainAdjust = registers[GainRegister],
                TempReadEnabled = (registers[TemperatureRegister] & 1) != 0,
                LmxEnabled = (registers[LmxRegister] & 1) != 0,
                NumBits = registers[BitsRegister],
            };
        }

        public byte[] ReadAll()
        {
            return device.SPIReadBytes(0, NumRegisters);
        }

        public void SetByte(int address, byte value)
        {
            device.SPIWriteByte(address, value);
        }

        private void setBit(int address, int bit, bool on)
        {
            byte value = device.SPIReadByte(address);
            SetByte(address, (byte)(on ? value | bit : value & ~bit));
        }

        public void PowerUpDevice(bool powerUp)
        {
            setBit(PowerRegister, 1, powerUp);
        }

        public void PowerUpDac(bool powerUp)
        {
            setBit(PowerRegister, 2, powerUp);
        }

        public void EnableData(bool enable)
        {
            setBit(DataRegister, 1, enable);
        }

        public void AdjustGain(byte gain)
        {
            SetByte(GainRegister, gain);
        }

        public void EnableTemperatureRead(bool enable)
        {
            setBit(TemperatureRegister, 1, enable);
        }

        public FpgaStatus GetFpgaStatus()
        {
            device.FPGAWriteAddress(FpgaStatusRegister);
            if ((device.FPGAReadData() & 1) == 0)
                return FpgaStatus.NoFpga;
            if ((device.SPIReadByte(ClockRegister) & 1) == 0)
                return FpgaStatus.NoClock;
            return FpgaStatus.OK;
        }

        private void writeFpga(int address, byte value)
        {
            device.FPGAWriteAddress(address);
            device.FPGAWriteData(value);
        }

        /// <summary>
        /// Resets the FPGA and powers the device and DAC up with data enabled, reporting progress
        /// and polling cancelled between steps (OperationCanceledException once it says so).
        /// Returns the flags (clock present, LVDS clock present, FPGA loaded).
        /// </summary>
        public Tuple<bool, bool, bool> ResetDac(ConnectProgressCallback progressCallback, CheckCancelledCallback cancelCallback)
        {
            Action[] steps =
            {
                () => device.FPGASetReset(Device.PinState.Low),
                () => device.FPGASetReset(Device.PinState.High),
                () => PowerUpDevice(true),
                () => PowerUpDac(true),
                () => EnableData(true),
            };
            for (int i = 0; i < steps.Length; ++i)
            {
                if (cancelCallback())
                    throw new OperationCanceledException("Connecting was cancelled");
                steps[i]();
                Thread.Sleep(SettleMilliseconds);
                progressCallback(100 * (i + 1) / steps.Length);
            }
            var registers = GetRegisterParams(ReadAll());
            return Tuple.Create(registers.ClockPresent, registers.LvdsClockPresent, GetFpgaStatus() != FpgaStatus.NoFpga);
        }

        public void SendToOnChip(short[] data)
        {
            device.SPIWriteUShorts(OnChipRegister, data);
        }

        public FpgaStatus SendToFPGA(short[] data, bool isDualPort)
        {
            var status = StartSendToFPGA(data.Length, isDualPort);
            if (status == FpgaStatus.OK)
            {
                MiddleSendToFPGA(data);
                FinishSendToFPGA();
            }
            return status;
        }

        /// <summary>
        /// Stops the playback, gives the FPGA the size and port mode, and turns the device to FIFO
        /// mode for the data.
        /// </summary>
        public FpgaStatus StartSendToFPGA(int size, bool isDualPort)
        {
            var status = GetFpgaStatus();
            if (status != FpgaStatus.OK)
                return status;
            writeFpga(FpgaControlRegister, isDualPort ? DualPort : (byte)0);
            for (int i = 0; i < 4; ++i)
                writeFpga(FpgaSizeRegister + i, (byte)(size >> (8 * i)));
            device.Purge();
            device.SetMode(Device.Mode.FIFO);
            return FpgaStatus.OK;
        }

        public void MiddleSendToFPGA(short[] data)
        {
            device.FIFOSendUShorts(data);
        }

        /// <summary>
        /// Turns the device back to register mode and starts the playback.
        /// </summary>
        public void FinishSendToFPGA()
        {
            device.SetMode(Device.Mode.MPSSE);
            device.FPGAWriteAddress(FpgaControlRegister);
            writeFpga(FpgaControlRegister, (byte)(device.FPGAReadData() | Playing));
        }

        public void Dispose()
        {
            device.Dispose();
        }
    }
}
