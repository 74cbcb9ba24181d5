/*
 * Reads and writes a licence record kept in a Guardant key's memory. getInstance gives one shared
 * reader, which holds the open key and the record type read from address 0. login opens the key
 * once and caches that type, and each getter calls login first, so a getter also works without an
 * explicit login. A getter picks its address from the cached type and answers -1, 0, an empty
 * string or a fixed date when there is no key or the field does not apply. writeInfo builds a
 * whole record for a chosen type and writes it from address 0.
 */
using System;
using System.Text;

namespace ARM
{
    /// <summary>
    /// Работа с ключом Guardant. Запись в ключе та же, что у HaspReader: те же коды типа по адресу 0,
    /// те же адреса полей и те же значения при ошибке.
    /// </summary>
    public class GuardReader
    {
        // переменные для определения типа ключа
        const int secureCod     = 624613;
        /// <summary>
        /// getHaspType reads each code back as an Int32 from the 4 bytes at address 0, in
        /// BitConverter order; it maps secureCod to 1 and these three codes to 2, 3 and 4.
        /// </summary>
        const int secureCod2    = 867328122;
        const int secureCod3    = 456228122;
        const int secureCodWriter = 811956075;

        private static GuardReader instance;

        /// <summary>
        /// Null while no key is open; every read, write and crypt call goes through it.
        /// </summary>
        private Guardant.GuardantKey key;

        // тип ключа
        public int haspType = -1;

        private GuardReader()
        {

        }

        /// <summary>
        /// An open key returns true at once without reading the type again, so haspType keeps the
        /// value from the first login; after writeInfo changes the code at address 0, a logout and
        /// a login are needed before the new type is seen.
        /// </summary>
        public bool login()
        {
            if (key != null)
                return true;
            key = Guardant.GuardantKey.open();
            if (key == null)
                return false;
            haspType = getHaspType();
            return true;
        }

        /// <summary>
        /// haspType is not reset here, so it keeps its last value until the next login reads it
        /// again.
        /// </summary>
        public void logout()
        {
            // разъединяемся с ключом
            if (key != null)
                key.close();
            key = null;
        }

        /// <summary>
        /// Прочесть length байт с адреса address; null, если чтение не удалось
        /// </summary>
        private byte[] read(int address, int length)
        {
            // A failed read returns null, not the partly filled buffer, and callers treat null as
            // a missing value.
            byte[] tmp = new byte[length];
            if (key == null || !key.read(address, tmp))
                return null;
            return tmp;
        }

        /// <summary>
        /// The 8 bytes are taken as DateTime.ToBinary output; a failed read, or bits that
        /// FromBinary rejects, give the fallback value the caller passes.
        /// </summary>
        private DateTime readDate(int address, DateTime failed)
        {
            byte[] tmp = read(address, 8);
            if (tmp == null)
                return failed;
            try
            {
                return DateTime.FromBinary(BitConverter.ToInt64(tmp, 0));
            }
            catch
            {
                return failed;
            }
        }

        private int getHaspType()
        {
            // Never written (all 0xFF) gives -2, an unknown code or a read error -1.
            byte[] tmp = read(0, 4);
            if (tmp == null)
                return -1;
            if (tmp[0] == 0xFF && tmp[1] == 0xFF && tmp[2] == 0xFF && tmp[3] == 0xFF)
                return -2;
            // Example: the 4 bytes that writeInfo copies from secureCod2 read back as type 2.
            switch (BitConverter.ToInt32(tmp, 0))
            {
                case secureCod:
                    return 1;
                case secureCod2:
                    return 2;
                case secureCod3:
                    return 3;
                case secureCodWriter:
                    return 4;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// получить xml с информацией о ключе
        /// </summary>
        public string getInfo()
        {
            // Gives an empty string when no key is open; the XML carries only the key's ID.
            if (key == null)
                return "";
            return "<guardant_info><haspid>" + key.id + "</haspid></guardant_info>";
        }

        /// <summary>
        /// вчитать ID ключа
        /// </summary>
        public string KeyID()
        {
            return key == null ? "" : key.id;
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes in place with the key and returns that same array. Gives null
        /// when no key is open or encryption fails. It does not call login.
        /// </summary>
        public byte[] strEncrypt(string info)
        {
            if (key == null)
                return null;
            byte[] buf = Encoding.GetEncoding("UTF-8").GetBytes(info);
            if (!key.encrypt(buf))
                return null;
            return buf;
        }

        /// <summary>
        /// Decrypts the caller's array in place, so the array holds plain bytes afterwards. Each
        /// byte then becomes one char with the same code, not a UTF-8 decode. Gives an empty string
        /// when no key is open or decryption fails.
        /// </summary>
        public string strDecrypt(byte[] data)
        {
            if (key == null || !key.decrypt(data))
                return "";
            string retVal = "";
            for (int i = 0; i < data.Length; ++i)
                retVal = retVal + (char)data[i];
            return retVal;
        }

        public string getFirmName()
        {
            // Type-1 layout: [8..11] name length in bytes, [12..] name in the ANSI code page.
            if (!login() || haspType == 2)
                return "";
            try
            {
                // A failed read gives null, which makes ToInt32 or GetString throw, and a negative
                // length makes the array allocation throw; the catch turns each of these into an
                // empty string. Example: "Firm", stored with length 4 at address 8, is read from
                // bytes 12..15.
                byte[] tmp = read(8, 4);
                return Encoding.Default.GetString(read(12, BitConverter.ToInt32(tmp, 0)));
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Address 4 holds licenseCounters in records of types 1 to 3 and dayCount in a type-0
        /// record. -1 comes from a missing key or a failed read.
        /// </summary>
        public int getLicenseCounters()
        {
            if (!login())
                return -1;
            byte[] tmp = read(4, 4);
            return tmp == null ? -1 : BitConverter.ToInt32(tmp, 0);
        }

        public int getHaspId()
        {
            if (!login())
                return -1;
            // Types below 2, including a blank key (-2) and an unknown one (-1), have no ID or
            // mask field and answer 0 without reading; -1 comes only from a missing key or a
            // failed read.
            if (haspType < 2)
                return 0;
            byte[] tmp = read(8, 4);
            return tmp == null ? -1 : BitConverter.ToInt32(tmp, 0);
        }

        public int getHaspMask()
        {
            if (!login())
                return -1;
            if (haspType < 2)
                return 0;
            byte[] tmp = read(12, 4);
            return tmp == null ? -1 : BitConverter.ToInt32(tmp, 0);
        }

        public DateTime getFlashDate()
        {
            // Address 16 holds the DateTime.Now that writeInfo stored. Types below 2 and a missing
            // key give DateTime(0).
            if (!login() || haspType < 2)
                return new DateTime(0);
            return readDate(16, new DateTime(0));
        }

        public string getMaxVers()
        {
            if (!login() || (haspType != 2 && haspType != 3))
                return "";
            byte[] tmp = read(haspType == 2 ? 24 : 32, 4);
            if (tmp == null)
                return "";
            // All 0xFF (never written) and all 0x00 (written empty) both mean no version limit.
            if ((tmp[0] == 0xFF && tmp[1] == 0xFF && tmp[2] == 0xFF && tmp[3] == 0xFF)
                || (tmp[0] == 0x00 && tmp[1] == 0x00 && tmp[2] == 0x00 && tmp[3] == 0x00))
                return "";
            return String.Format("{0}.{1}.{2}.{3}", tmp[0], tmp[1], tmp[2], tmp[3]);
        }

        public int getNetCount()
        {
            if (!login() || (haspType != 2 && haspType != 3))
                return -1;
            // The count is one byte at address 28 or 36, and 0x00 and 0xFF both mean not set, so
            // at most 254 is reported. Example: writeInfo with netCount 255 reads back as -1.
            byte[] tmp = read(haspType == 2 ? 28 : 36, 1);
            if (tmp == null || tmp[0] == 0xFF || tmp[0] == 0x00)
                return -1;
            return tmp[0];
        }

        /// <summary>
        /// Type 3 keeps its end date at address 24, which writeInfo sets to today plus dayCount. A
        /// missing key or a failed read gives MinValue.
        /// </summary>
        public DateTime getDateEnd()
        {
            if (!login())
                return DateTime.MinValue;
            // если ключ временной, то запись даты смещена на 8 байт
            return readDate(haspType == 0 ? 8 : 24, DateTime.MinValue);
        }

        public DateTime getDateTechEnd()
        {
            if (!login())
                return DateTime.MinValue;
            // Only type 2 has a separate tech-end date; every other type reuses the licence end
            // date.
            if (haspType != 2)
                return getDateEnd();
            // Address 29 follows the one-byte net count at 28. Example: 31.12.2030 written as a
            // plain date has a zero time of day and comes back unchanged.
            DateTime dateTechEnd = readDate(29, DateTime.MinValue);
            // если время окончания ненулевое, то дату возвращать не будем
            if (dateTechEnd.TimeOfDay != TimeSpan.Zero)
                return DateTime.MinValue;
            return dateTechEnd;
        }

        /// <summary>
        /// Записать данные о ключе в тех же раскладках, что и HaspReader.writeInfo
        /// </summary>
        public bool writeInfo(int licenseCounters, string firmName, int dayCount, int haspId, int haspMask, int hasptype, string _maxvers, byte netCount, long dateTechEnd)
        {
            byte[] maxvers = new byte[4];
            // разбиваем версию по '.' и заносим в буфер
            try
            {
                string[] splitted = _maxvers.Split('.');
                for (int i = 0; i < splitted.Length; ++i)
                    maxvers[i] = byte.Parse(splitted[i]);
            }
            catch
            {
            }
            // соединяемся с ключом
            if (!login())
                return false;
            // The hasptype argument picks the layout, not the type now on the key. Each record is
            // written from address 0 and only buf.Length bytes are replaced, so any bytes past a
            // shorter record keep their old values.
            byte[] buf;
            if (hasptype == 2 || hasptype == 3)
            {
                // 37 bytes: code at 0..3, counters at 4..7, ID at 8..11, mask at 12..15 and write
                // time at 16..23, then a tail that depends on the type and runs up to byte 36.
                buf = new byte[37];
                Buffer.BlockCopy(BitConverter.GetBytes(hasptype == 2 ? secureCod2 : secureCod3), 0, buf, 0, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(licenseCounters), 0, buf, 4, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(haspId), 0, buf, 8, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(haspMask), 0, buf, 12, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(DateTime.Now.ToBinary()), 0, buf, 16, 8);
                if (hasptype == 3)
                {
                    // Type 3 tail: end date (today plus dayCount) at 24..31, version at 32..35 and
                    // net count at 36. Example: dayCount 30 written today reads back through
                    // getDateEnd as today plus 30.
                    Buffer.BlockCopy(BitConverter.GetBytes(DateTime.Today.AddDays(dayCount).ToBinary()), 0, buf, 24, 8);
                    Buffer.BlockCopy(maxvers, 0, buf, 32, 4);
                    buf[36] = netCount;
                }
                else
                {
                    Buffer.BlockCopy(maxvers, 0, buf, 24, 4);
                    buf[28] = netCount;
                    // Type 2 tail: version at 24..27, net count at 28, and dateTechEnd at 29..36;
                    // dateTechEnd is already a ToBinary value from the caller.
                    Buffer.BlockCopy(BitConverter.GetBytes(dateTechEnd), 0, buf, 29, 8);
                }
            }
            else if (hasptype == 1)
            {
                // getFirmName decodes with Encoding.Default too, so the length stored at address 8
                // counts these bytes, not characters. Example: "Firm" gives a 16-byte record.
                byte[] name = Encoding.Default.GetBytes(firmName);
                buf = new byte[name.Length + 12];
                Buffer.BlockCopy(BitConverter.GetBytes(secureCod), 0, buf, 0, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(licenseCounters), 0, buf, 4, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(name.Length), 0, buf, 8, 4);
                Buffer.BlockCopy(name, 0, buf, 12, name.Length);
            }
            else if (hasptype == 0)
            {
                buf = new byte[16];
                Buffer.BlockCopy(BitConverter.GetBytes(secureCod), 0, buf, 0, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(dayCount), 0, buf, 4, 4);
                // Only the low 4 bytes of the 8-byte value are copied; DateTime(0).ToBinary() is
                // 0, so bytes 8..15 are all zero.
                Buffer.BlockCopy(BitConverter.GetBytes(new DateTime(0).ToBinary()), 0, buf, 8, 4);
            }
            else
            {
                return false;
            }
            // производим запись
            return key.write(0, buf);
        }

        /// <summary>
        /// Получить объект работы с ключом, используя шаблон "Одиночка"
        /// </summary>
        public static GuardReader getInstance()
        {
            // The reader is created on first use and never replaced, so every caller shares the
            // open key and haspType.
            if (instance == null)
            {
                instance = new GuardReader();
            }
            return instance;
        }
    }
}
