// Stand-in for the Guardant dongle and its API: not a driver. The key is a file named by the variable
// GUARDANT_KEY (see VirtualKey); only the calls that ARM.GuardReader makes are here.
using Stubs;

namespace Guardant
{
    public class GuardantKey
    {
        private VirtualKey key;

        private GuardantKey(VirtualKey key)
        {
            this.key = key;
        }

        /// <summary>
        /// Найти и открыть подключённый ключ; null, если ключа нет
        /// </summary>
        public static GuardantKey open()
        {
            VirtualKey key = VirtualKey.attach("GUARDANT_KEY");
            return key == null ? null : new GuardantKey(key);
        }

        public void close()
        {
            key = null;
        }

        public string id
        {
            get { return key == null ? "" : key.id; }
        }

        public bool read(int address, byte[] buffer)
        {
            return key != null && key.read(address, buffer, 0, buffer.Length);
        }

        public bool write(int address, byte[] buffer)
        {
            return key != null && key.write(address, buffer, 0, buffer.Length);
        }

        public bool encrypt(byte[] data)
        {
            return crypt(data);
        }

        public bool decrypt(byte[] data)
        {
            return crypt(data);
        }

        private bool crypt(byte[] data)
        {
            if (key == null)
                return false;
            key.crypt(data);
            return true;
        }
    }
}
