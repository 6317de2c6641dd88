/*
 * Reads the embedded driver installer from the assembly's manifest resources and returns it as a
 * byte array, copying the whole stream again on each get.
 */
using System.IO;

namespace CyleFen.Properties
{
    /// <summary>
    /// The embedded driver installer.
    /// </summary>
    internal class Resources
    {
        internal static byte[] LinearCDMDrivers20814
        {
            get
            {
                using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("CyleFen.Properties.Resources.LinearCDMDrivers20814"))
                using (var bytes = new MemoryStream())
                {
                    stream.CopyTo(bytes);
                    return bytes.ToArray();
                }
            }
        }
    }
}
