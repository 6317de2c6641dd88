/*
 * Five exception types that only pass a message to ApplicationException; Device.throwOnError picks
 * one by native error code and fills it with the dll's error text.
 */
using System;

namespace Linear.FTSyncFifoDeviceNet {
    public class FTDIException : ApplicationException {
        public FTDIException(string msg) : base(msg) { }
    }

    public class OpenFailedException : ApplicationException {
        public OpenFailedException(string msg) : base(msg) { }
    }

    public class ReadException : ApplicationException {
        public ReadException(string msg) : base(msg) { }
    }

    public class WriteException : ApplicationException {
        public WriteException(string msg) : base(msg) { }
    }

    /// <summary>
    /// Opening by description or serial number also throws this whenever the dll returns no handle,
    /// whatever the underlying cause.
    /// </summary>
    public class NoDeviceException : ApplicationException {
        public NoDeviceException(string msg) : base(msg) { }
    }
}
