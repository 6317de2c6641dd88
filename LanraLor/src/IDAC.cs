/*
 * Declares the DAC device contract: whole register reads, single-byte writes, power, data, gain
 * and temperature switches, waveform transfers, and a reset taking progress and cancellation-check
 * callbacks. Implementations are IDisposable.
 */
using System;

namespace Linear.LanraLor
{
    public interface IDAC : IDisposable
    {
        byte[] ReadAll();
        FpgaStatus GetFpgaStatus();
        void SetByte(int address, byte value);
        void PowerUpDevice(bool powerUp);
        void PowerUpDac(bool powerUp);
        void EnableData(bool enable);
        void AdjustGain(byte gain);
        void EnableTemperatureRead(bool enable);

        void SendToOnChip(short[] data);
        /// <summary>
        /// Whole-buffer transfer that returns an FpgaStatus value as well.
        /// </summary>
        FpgaStatus SendToFPGA(Int16[] data, bool isDualPort);
        FpgaStatus StartSendToFPGA(int size, Boolean isDualPort);
        void MiddleSendToFPGA(Int16[] data);
        void FinishSendToFPGA();

        string Name { get; }
        int[] Sizes { get; }

        Tuple<bool, bool, bool> ResetDac(
            ConnectProgressCallback progressCallback,
            CheckCancelledCallback cancelCallback
            );
    }
}
