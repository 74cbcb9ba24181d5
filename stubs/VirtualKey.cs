// Stand-in shared by the HASP and Guardant dongle stand-ins: not a driver, but a virtual key kept in
// a file. The file's bytes are the key's memory, its name without the extension is the key's ID.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Stubs
{
    internal class VirtualKey
    {
        public readonly string path;
        public readonly string id;

        private VirtualKey(string path)
        {
            this.path = path;
            this.id = Path.GetFileNameWithoutExtension(path);
        }

        /// <summary>
        /// Ключ, файл которого назван переменной окружения, или null, если ключа нет
        /// </summary>
        public static VirtualKey attach(string variable)
        {
            string path = Environment.GetEnvironmentVariable(variable);
            if (String.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            return new VirtualKey(path);
        }

        public bool read(int address, byte[] buffer, int offset, int count)
        {
            byte[] memory = File.ReadAllBytes(path);
            if (!fits(memory, address, buffer, offset, count))
                return false;
            Buffer.BlockCopy(memory, address, buffer, offset, count);
            return true;
        }

        public bool write(int address, byte[] buffer, int offset, int count)
        {
            byte[] memory = File.ReadAllBytes(path);
            if (!fits(memory, address, buffer, offset, count))
                return false;
            Buffer.BlockCopy(buffer, offset, memory, address, count);
            File.WriteAllBytes(path, memory);
            return true;
        }

        private static bool fits(byte[] memory, int address, byte[] buffer, int offset, int count)
        {
            return address >= 0 && offset >= 0 && count >= 0
                && address + count <= memory.Length && offset + count <= buffer.Length;
        }

        /// <summary>
        /// Шифрует или расшифровывает данные на месте: XOR с потоком SHA-256 от ID ключа и номера
        /// блока, так что второй вызов возвращает исходные данные, а другой ключ их не прочтёт
        /// </summary>
        public void crypt(byte[] data)
        {
            using (SHA256 sha = SHA256.Create())
            {
                for (int block = 0; block * 32 < data.Length; ++block)
                {
                    byte[] stream = sha.ComputeHash(Encoding.UTF8.GetBytes(id + ":" + block));
                    for (int i = 0; i < 32 && block * 32 + i < data.Length; ++i)
                        data[block * 32 + i] ^= stream[i];
                }
            }
        }
    }
}
