using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace Linear.FTSyncFifoDeviceNet {
    /// <summary>
    /// An object representing an FTSyncFIFO device.
    /// </summary>
    /// <remarks>
    /// The Device is a .NET class that encapsulates all LFT functionality. 
    /// It performs .net marshalling and memory handling. 
    /// The Device class is <see cref="IDisposable" /> and should be wrapped in a using statement.
    /// The default constructor does nothing.  It is necessary to open the Device using one of the two
    /// Open operations, <see cref="OpenByDescription" /> or <see cref="OpenBySerialNumber" />.
    /// To get the serial number of the Device it is necessary to have at least a dummy
    /// Device object that has been opened with OpenByDescription.
    /// </remarks>
    public class Device: IDisposable {
        #region Fields
        /// <summary>
        /// Set once Dispose has run, so a later Dispose or the finalizer does not close the handle
        /// again.
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// Pointer to the dll object that holds all of the relevant device state
        /// </summary>
        private IntPtr device = IntPtr.Zero;

        // A helper constant for string character allocation
        private const int LFT_MaxErrChars = 112;
        #endregion Fields

        #region Enums
        /// <summary>
        /// Acknowledge request sent with an I2C write
        /// </summary>
        public enum AckReq : int {
            /// <summary>
            /// Passed as int to the native calls, so these values must match the native numbering.
            /// </summary>
            None = 0,
            ReqAck = 1,
            ReqNack = 2,
        }

        /// <summary>
        /// Acknowledge sent after an I2C read
        /// </summary>
        public enum AckType : int {
            Ack = 0,
            Nack = 1,
        }

        /// <summary>
        /// Error codes reported by the native dll
        /// </summary>
        private enum Error : int {
            /// <summary>
            /// Codes not listed here, such as 6, fall to the generic ApplicationException at the
            /// end of throwOnError.
            /// </summary>
            OK = 0,
            FTDI = 1,
            NoDevice = 2,
            OpenFailed = 3,
            WriteFailed = 4,
            ReadFailed = 5,
            NullDevice = 7,
            BadArg = 8,
            Unknown = 9,
        }

        /// <summary>
        /// Operating mode of the device
        /// </summary>
        public enum Mode : int {
            /// <summary>
            /// Passed to LFT_SetMode as an int, so the numbers must stay as they are.
            /// </summary>
            MPSSE = 0,
            FIFO = 1,
        }

        /// <summary>
        /// Level of a controlled pin
        /// </summary>
        public enum PinState : int {
            Low = 0,
            High = 1,
        }
        #endregion Enums

        // P/Invoke declarations

        #region Open

        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr LFT_OpenByDescription(
            byte[] descriptions);
        /// <summary>
        /// Takes a packed list of NUL-terminated strings closed by an extra NUL, as built in
        /// OpenByDescription.
        /// </summary>
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern IntPtr LFT_OpenBySerialNumber(
            string descriptions);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void LFT_GetSerialNumber(
            IntPtr device, int nChars, StringBuilder serialNumber);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void LFT_GetDescription(
            IntPtr device, int nChars, StringBuilder description);
        #endregion Open

        #region Device Management

        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_Close(
            IntPtr device);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_SetMode(
            IntPtr device, Mode mode);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_Purge(
            IntPtr device);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void LFT_GetErrorInfo(
            int nChars, StringBuilder message);
        #endregion Device Management

        #region FIFO

        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_FIFOSendUShorts(
            IntPtr device, int nShorts, short[] data);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_FIFOSendBytes(
            IntPtr device, int nBytes, byte[] data);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_FIFOReceiveUShorts(
            IntPtr device, int nShorts, short[] data, ref int nRead);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_FIFOReceiveBytes(
            IntPtr device, int nBytes, byte[] data, ref int nRead);
        #endregion FIFO

        #region FPGA

        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_FPGASetReset(
            IntPtr device, PinState pinState);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_FPGAWriteAddress(
            IntPtr device, int address);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_FPGAWriteData(
            IntPtr device, byte data);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_FPGAReadData(
            IntPtr device, ref byte data);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_FPGAI2CSetAddress(
            IntPtr device, int address);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_FPGAI2CStart(
            IntPtr device);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_FPGAI2CStop(
            IntPtr device);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_FPGAI2CWrite(
            IntPtr device, byte data, AckReq ackReq);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_FPGAI2CRead(
            IntPtr device, ref byte data, AckType ackType);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_FPGAI2CReadBytes(
            IntPtr device, int nBytes, byte[] data);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_FPGAI2CReadString(
            IntPtr device, int nChars, StringBuilder data);
        #endregion FPGA

        #region SPI

        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_SPISetChipSelect(
            IntPtr device, PinState pinState);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_SPIReadByte(
            IntPtr device, int address, ref byte data);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_SPIReadBytes(
            IntPtr device, int address, int numBytes, byte[] data);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_SPIWriteByte(
            IntPtr device, int address, byte data);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_SPIWriteBytes(
            IntPtr device, int address, int numBytes, byte[] data);
        [DllImport("FTSyncFifoDevice.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern Error LFT_SPIWriteUShorts(
            IntPtr device, int address, int NumShorts, short[] data);
        #endregion SPI

        #region Constructor / Destructor / C++ Destroy
        /// <summary>
        /// Create a device object.  Note that OpenByDescription or OpenBySerialNumber must be called before use
        /// </summary>
        public Device() {            
        }

        /// <summary>
        /// Dispose the device
        /// </summary>
        public void Dispose() {
            // Finalization is suppressed because the native handle has already been released here.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Shortcut to Dispose, see dispose for details
        /// </summary>
        ~Device() {
            // Runs only if Dispose was never called, so the native handle is still closed when the
            // object is collected.
            Dispose(false);
        }

        /// <summary>
        /// Close the device and clean up the DLL wrapper
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing) {
            if (_disposed)  {
                return;
            }

            if (device != IntPtr.Zero) {
                // The close result is discarded, so Dispose never throws on a close failure, which
                // also keeps the finalizer from throwing.
                LFT_Close(device);
            }
            // Cleared even when the handle was already zero, and before _disposed is set, so no
            // path can close it twice.
            device = IntPtr.Zero;
            _disposed = true;
        }
        #endregion Constructor / Destructor / C++ Destroy

        #region Utility Operations
        /// <summary>
        /// Internal function to handle native dll exceptions
        /// </summary>
        /// <param name="error">Error code reported from native dll</param>
        private void throwOnError (Error error) {
            // Returns at once on success, so the error text is only fetched after a failure.
            if (error == Error.OK) return;

            // The message must be read before throwing, because the exception carries the driver's
            // last error text.
            StringBuilder message = new StringBuilder(LFT_MaxErrChars);
            LFT_GetErrorInfo(LFT_MaxErrChars, message);
            String messageString = message.ToString();
            switch(error) {
                case Error.FTDI:
                    throw new FTDIException(messageString);
                case Error.OpenFailed:
                    throw new OpenFailedException(messageString);
                case Error.WriteFailed:
                    throw new WriteException(messageString);
                case Error.ReadFailed:
                    throw new ReadException(messageString);
                case Error.NoDevice:
                    throw new NoDeviceException(messageString);
                case Error.NullDevice:
                    // A null-device code is raised as ArgumentNullException with the driver's text
                    // as the parameter name argument.
                    throw new ArgumentNullException(messageString);
                case Error.BadArg:
                    throw new ArgumentException(messageString);
                case Error.Unknown:
                    throw new ApplicationException(messageString);
            }
            // Reached for any code the switch does not map, including values outside the Error
            // enum.
            throw new ApplicationException("Bug, bad error type (" + error + "). Original message was: \"" + messageString + "\"");
        }
        #endregion Utility Operations

        #region Open Operations
        /// <summary>
        /// Open a device from a single string descriptor
        /// </summary>
        /// <param name="description"></param>
        public void OpenByDescription(String description) {
            // Wraps the single string so both overloads share one packing path.
            OpenByDescription(new String[] { description });
        }
        /// <summary>
        /// Open a device from a set of string descriptions.
        /// </summary>
        /// <remarks>
        /// descriptions is an array of strings that contain the 
        /// portable parts of a device descriptor.  It allows users to create devices in a 
        /// portable way if the system has multiple brands of devices connected.  A typical
        /// descriptor string for these devices would be "SYNC FIFO A".
        /// In the case of multiple matches, the tool opens the FIRST matched device.
        /// If no descriptors are passed, the tool opens the first device it sees.
        /// </remarks>
        /// <param name="descriptions"></param>
        public void OpenByDescription(String[] descriptions) {
            // The buffer size is the sum of each string's length plus its terminator, plus one
            // final NUL.
            int dataSize = 0;
            foreach (String s in descriptions) {
                dataSize += s.Length + 1;
            }
            ++dataSize;
            byte[] data = new byte[dataSize];
            int idx = 0;
            foreach (String s in descriptions) {
                // Encoding.ASCII gives at most one byte per char and replaces non-ASCII chars with
                // '?', so s.Length + 1 slots hold each string.
                byte[] bytes = Encoding.ASCII.GetBytes(s);
                for (int x = 0; x < bytes.Length; ++x) {
                    data[idx] = bytes[x];
                    ++idx;
                }
                // The NUL separates this string from the next one in the packed list.
                data[idx] = 0x00;
                ++idx;
            }
            data[idx] = 0x00; // Cap off the array with a null.

            // A zero return means nothing matched or opening failed, and the reason is only
            // available through LFT_GetErrorInfo. A handle already held is closed first.
            Close();
            device = LFT_OpenByDescription(data);
            if (device == IntPtr.Zero) {
                StringBuilder message = new StringBuilder(LFT_MaxErrChars);
                LFT_GetErrorInfo(LFT_MaxErrChars, message);
                throw new NoDeviceException(message.ToString());
            }
        }
        /// <summary>
        /// Open a device with a specified serial number
        /// </summary>
        /// <param name="serialNumber"></param>
        public void OpenBySerialNumber(String serialNumber) {
            // The string is marshalled as ANSI per the CharSet on the import.
            Close();
            device = LFT_OpenBySerialNumber(serialNumber);
            if (device == IntPtr.Zero) {
                StringBuilder message = new StringBuilder(LFT_MaxErrChars);
                LFT_GetErrorInfo(LFT_MaxErrChars, message);
                throw new NoDeviceException(message.ToString());
            }
        }
        /// <summary>
        /// Get the device serial number
        /// </summary>
        /// <returns></returns>
        public String GetSerialNumber() {
            // The serial is cut to the 32-character capacity passed to the driver.
            StringBuilder serialNumber = new StringBuilder(32);
            LFT_GetSerialNumber(device, 32, serialNumber);
            return serialNumber.ToString();
        }
        /// <summary>
        /// Get the device full name
        /// </summary>
        /// <returns></returns>
        public String GetDescription() {
            // The description is cut to the 64-character capacity passed to the driver.
            StringBuilder description = new StringBuilder(64);
            LFT_GetDescription(device, 64, description);
            return description.ToString();
        }
        /// <summary>
        /// Close the device
        /// </summary>
        public void Close() {
            if (device != IntPtr.Zero) {
                // The field is cleared before the native close, so if throwOnError throws, a later
                // Close or Dispose will not close the same handle again.
                IntPtr closing = device;
                device = IntPtr.Zero;
                throwOnError(LFT_Close(closing));
            }
        }
        #endregion Open Operations

        #region Device Management
        /// <summary>
        /// Set the mode
        /// </summary>
        /// <param name="mode">The operating mode, Mode.MPSSE or Mode.FIFO.</param>
        public void SetMode(Mode mode) {
            throwOnError(LFT_SetMode(device, mode));
        }

        /// <summary>
        /// Purge
        /// </summary>
        public void Purge() {
            throwOnError(LFT_Purge(device));
        }
        #endregion Device Management

        #region FIFO Operations
        /// <summary>
        /// Send an array of shorts to the device
        /// The device must be in FIFO mode
        /// </summary>
        /// <param name="data"></param>
        public void FIFOSendUShorts(short[] data) {
            // data.Length is the element count; a null array throws NullReferenceException before
            // the native call is made.
            throwOnError(LFT_FIFOSendUShorts(device, data.Length, data));
        }
        /// <summary>
        /// Send an array of bytes to the device
        /// The device must be in FIFO mode
        /// </summary>
        /// <param name="data"></param>
        public void FIFOSendBytes(byte[] data) {
            throwOnError(LFT_FIFOSendBytes(device, data.Length, data));
        }
        /// <summary>
        /// Read an array of shorts from the devic
        /// The device must be in FIFO mode
        /// </summary>
        /// <param name="nShorts"></param>
        /// <returns></returns>
        public short[] FIFOReceiveUShorts(int nShorts) {
            // nRead starts at 0, so a driver that reports nothing yields an empty result.
            int nRead = 0;
            // A negative nShorts throws OverflowException when the array is created.
            short[] data = new short[nShorts];
            throwOnError(LFT_FIFOReceiveUShorts(device, data.Length, data, ref nRead));
            // A short read returns a trimmed copy. For example, requesting 8 with nRead 5 returns
            // 5 elements. Otherwise the full buffer is returned as is.
            if (nRead < nShorts) {
                short[] result = new short[nRead];
                for (int x = 0; x < nRead; ++x) {
                    result[x] = data[x];
                }
                return result;
            }
            return data;
        }
        /// <summary>
        /// Read an array of bytes from the device
        /// The device must be in FIFO mode
        /// </summary>
        /// <param name="nBytes"></param>
        /// <returns></returns>
        public byte[] FIFOReceiveBytes(int nBytes) {
            int nRead = 0;
            byte[] data = new byte[nBytes];
            throwOnError(LFT_FIFOReceiveBytes(device, data.Length, data, ref nRead));
            // Same trimming as FIFOReceiveUShorts. For example, requesting 512 with nRead 100
            // returns a 100-byte array.
            if (nRead < nBytes) {
                byte[] result = new byte[nRead];
                for (int x = 0; x < nRead; ++x) {
                    result[x] = data[x];
                }
                return result;
            }
            return data;
        }
        #endregion FIFO Operations

        #region FPGA Operations
        /// <summary>
        /// Reset the FPGA
        /// </summary>
        /// <param name="pinState"></param>
        public void FPGASetReset(PinState pinState) {
            throwOnError(LFT_FPGASetReset(device, pinState));
        }
        /// <summary>
        /// Send a WOW WAO address
        /// </summary>
        /// <param name="address"></param>
        public void FPGAWriteAddress(int address) {
            throwOnError(LFT_FPGAWriteAddress(device, address));
        }
        /// <summary>
        /// Send WOW WAO data
        /// </summary>
        /// <param name="data"></param>
        public void FPGAWriteData(byte data) {
            throwOnError(LFT_FPGAWriteData(device, data));
        }
        /// <summary>
        /// Read WOW WAO data
        /// </summary>
        /// <returns></returns>
        public byte FPGAReadData() {
            byte data = 0;
            throwOnError(LFT_FPGAReadData(device, ref data));
            return data;
        }
        /// <summary>
        /// Write the WOW WAO I2C address to the FPGA
        /// 
        /// This address determines the target I2C address for subsequent operations
        /// </summary>
        /// <param name="address"></param>
        public void FPGAI2CSetAddress(int address) {
            throwOnError(LFT_FPGAI2CSetAddress(device, address));
        }
        /// <summary>
        /// Send an I2C start sequence on the WOW WAO
        /// </summary>
        public void FPGAI2CStart() {
            throwOnError(LFT_FPGAI2CStart(device));
        }
        /// <summary>
        /// Send and I2C stop sequence
        /// </summary>
        public void FPGAI2CStop() {
            throwOnError(LFT_FPGAI2CStop(device));
        }
        /// <summary>
        /// Send bytes of data using the FPGAI2C FIFO
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ackReq"></param>
        public void FPGAI2CWrite(byte data, AckReq ackReq = AckReq.ReqAck) {
            throwOnError(LFT_FPGAI2CWrite(device, data, ackReq));
        }
        /// <summary>
        /// Receive a byte of data using the FPGAI2C FIFO
        /// </summary>
        /// <param name="ackType"></param>
        /// <returns></returns>
        public byte FPGAI2CRead(AckType ackType = AckType.Ack) {
            byte data = 0;
            throwOnError(LFT_FPGAI2CRead(device, ref data, ackType));
            return data;
        }
        /// <summary>
        /// Read an array of bytes using the FPGA FIFO
        /// </summary>
        /// <param name="nBytes"></param>
        /// <returns></returns>
        public byte[] FPGAI2CReadBytes(int nBytes) {
            // The array always has nBytes elements, whatever the driver filled.
            byte[] data = new byte[nBytes];
            throwOnError(LFT_FPGAI2CReadBytes(device, nBytes, data));
            return data;
        }
        /// <summary>
        /// Read a string using the FPGA FIFO
        /// </summary>
        /// <param name="nChars"></param>
        /// <returns></returns>
        public String FPGAI2CReadString(int nChars) {
            // One extra slot leaves room for the native terminator. For example, nChars 10 gives a
            // capacity of 11.
            StringBuilder data = new StringBuilder(nChars + 1);
            throwOnError(LFT_FPGAI2CReadString(device, nChars + 1, data));
            return data.ToString();
        }
        #endregion FPGA Operations

        #region SPI Operations
        /// <summary>
        /// Control the chip select from MPSSE mode
        /// </summary>
        /// <param name="pinState"></param>
        public void SetChipSelect(PinState pinState) {
            throwOnError(LFT_SPISetChipSelect(device, pinState));
        }
        /// <summary>
        /// Read a single register value over SPI
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public byte SPIReadByte(int address) {
            byte data = 0;
            throwOnError(LFT_SPIReadByte(device, address, ref data));
            return data;
        }
        /// <summary>
        /// Read multiple register values over SPI
        /// </summary>
        /// <param name="address"></param>
        /// <param name="nBytes"></param>
        /// <returns></returns>
        public byte[] SPIReadBytes(int address, int nBytes) {
            byte[] data = new byte[nBytes];
            throwOnError(LFT_SPIReadBytes(device, address, nBytes, data));
            return data;
        }
        /// <summary>
        /// Read multiple register values over SPI
        /// </summary>
        /// <param name="address"></param>
        /// <param name="dataOut">A pre-allocated array</param>
        public void SPIReadBytes(int address, int nBytes, byte[] dataOut) {
            // This guard stops the native call from writing past dataOut. For example, nBytes 8
            // with a 4-byte array throws before anything is sent.
            if (nBytes > dataOut.Length) {
                throw new ArgumentException("dataOut must be at least nBytes long");
            }
            throwOnError(LFT_SPIReadBytes(device, address, nBytes, dataOut));
        }
        /// <summary>
        /// Write a single register
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        public void SPIWriteByte(int address, byte data) {
            throwOnError(LFT_SPIWriteByte(device, address, data));
        }
        /// <summary>
        /// Write multiple registers
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        public void SPIWriteBytes(int address, byte[] data) {
            // data.Length sets how many bytes are written, starting at address.
            throwOnError(LFT_SPIWriteBytes(device, address, data.Length, data));
        }
        /// <summary>
        /// Write multiple registers as 16-bit values, LSB is sent first
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        public void SPIWriteUShorts(int address, short[] data) {
            // The count passed is the number of 16-bit values, not bytes. For example, 3 shorts
            // are 6 bytes on the wire.
            throwOnError(LFT_SPIWriteUShorts(device, address, data.Length, data));
        }
        #endregion SPI Operations
    }
}
