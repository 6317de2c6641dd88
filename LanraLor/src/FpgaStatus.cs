/*
 * Three FPGA states returned by IDAC status and send calls; the default value is NoFpga.
 */
namespace Linear.LanraLor
{
    public enum FpgaStatus
    {
        NoFpga,
        NoClock,
        OK,
    }
}
