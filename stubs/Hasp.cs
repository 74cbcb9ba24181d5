// Stand-in for the HASP dongle and its .NET API (Aladdin.HASP): not a driver. The key is a file named by
// the variable HASP_KEY (see VirtualKey); only the members that HaspReader calls are here.
using Stubs;

namespace Aladdin.HASP
{
    public enum HaspStatus
    {
        StatusOk,
        KeyNotFound,
        NotLoggedIn,
        InvalidParameter
    }

    public enum FeatureOptions
    {
        Default,
        NotRemote
    }

    public class HaspFeature
    {
        public static HaspFeature ProgNumDefault
        {
            get { return new HaspFeature(); }
        }

        /// <summary>
        /// Все виртуальные ключи локальные, так что параметры ничего не меняют
        /// </summary>
        public void SetOptions(FeatureOptions add, FeatureOptions remove)
        {
        }
    }

    public class Hasp
    {
        public const string KeyInfo = "keyinfo";

        internal VirtualKey key;

        public Hasp(HaspFeature feature)
        {
        }

        /// <summary>
        /// vendorCode is ignored: this stub logs in whenever the file named by HASP_KEY exists,
        /// while the real Login checks the vendor code and fails when it is wrong.
        /// </summary>
        public HaspStatus Login(byte[] vendorCode)
        {
            key = VirtualKey.attach("HASP_KEY");
            return key == null ? HaspStatus.KeyNotFound : HaspStatus.StatusOk;
        }

        public bool IsLoggedIn()
        {
            return key != null;
        }

        public HaspStatus Logout()
        {
            if (key == null)
                return HaspStatus.NotLoggedIn;
            key = null;
            return HaspStatus.StatusOk;
        }

        public void Dispose()
        {
            key = null;
        }

        public HaspFile GetFile()
        {
            return new HaspFile(this);
        }

        public HaspStatus GetSessionInfo(string format, ref string info)
        {
            if (key == null)
                return HaspStatus.NotLoggedIn;
            info = "<hasp_info><haspid>" + key.id + "</haspid></hasp_info>";
            return HaspStatus.StatusOk;
        }

        public HaspStatus Encrypt(byte[] data)
        {
            return crypt(data);
        }

        public HaspStatus Decrypt(byte[] data)
        {
            return crypt(data);
        }

        private HaspStatus crypt(byte[] data)
        {
            if (key == null)
                return HaspStatus.NotLoggedIn;
            key.crypt(data);
            return HaspStatus.StatusOk;
        }
    }

    public class HaspFile
    {
        private readonly Hasp hasp;

        internal HaspFile(Hasp hasp)
        {
            this.hasp = hasp;
        }

        public int FilePos { get; set; }

        public HaspStatus Read(byte[] buffer, int offset, int count)
        {
            if (hasp.key == null)
                return HaspStatus.NotLoggedIn;
            return hasp.key.read(FilePos, buffer, offset, count) ? HaspStatus.StatusOk : HaspStatus.InvalidParameter;
        }

        public HaspStatus Write(byte[] buffer, int offset, int count)
        {
            if (hasp.key == null)
                return HaspStatus.NotLoggedIn;
            return hasp.key.write(FilePos, buffer, offset, count) ? HaspStatus.StatusOk : HaspStatus.InvalidParameter;
        }
    }
}
