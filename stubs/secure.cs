// Stand-in for the encryption library. Reading encrypted files is not built: every call refuses.
using System;

namespace secure
{
    public interface ISecure
    {
        void DecryptFile(string file, ref string xmlBuffer, byte[] key, byte[] iv);
    }

    public class CEncodeDecode : ISecure
    {
        public void DecryptFile(string file, ref string xmlBuffer, byte[] key, byte[] iv)
        {
            throw new NotSupportedException("Encrypted files are not read by this build.");
        }
    }
}
