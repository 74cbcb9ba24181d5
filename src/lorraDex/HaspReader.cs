/*
 * Wraps one HASP key session and reads and writes a small license record at the start of the key's
 * default data file. login tries three vendor codes in turn. Once connected, getHaspType reads the
 * record's leading four-byte marker to classify the key. The getters then read fields at fixed
 * byte offsets that depend on that type, matching the layouts writeInfo writes. All methods share
 * the one Hasp session and the haspType value of the instance returned by getInstance. Most
 * getters call login first, so they connect on demand; logout or dispose ends the session.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace lorraDex
{
    public class HaspReader
    {
        // переменные для определения типа ключа
        const int secureCod     = 624613;
        /// <summary>
        /// Markers stored in the first four bytes of the record; getHaspType maps secureCod,
        /// secureCod2 and secureCod3 to types 1, 2 and 3, and writeInfo writes them.
        /// </summary>
        const int secureCod2    = 867328122;
        const int secureCod3    = 456228122;

        /// <summary>
        /// Created lazily by getInstance and shared by every caller.
        /// </summary>
        private static HaspReader instance;

        /// <summary>
        /// Current session; null until the first login and again after dispose.
        /// </summary>
        private Aladdin.HASP.Hasp hasp;
        /// <summary>
        /// Status of the latest Login attempt made by login.
        /// </summary>
        private Aladdin.HASP.HaspStatus status;

        // тип ключа
        public int haspType = -1;
        
        public int dayCount = -1;

        /// <summary>
        /// Private so that instances come only from getInstance.
        /// </summary>
        private HaspReader()
        {
            
        }

        public bool login()
        {
            // An existing session is reused. This also keeps the getHaspType call below from
            // logging in again: it calls login, which returns true here.
            if (hasp != null && hasp.IsLoggedIn())
                return true;

            Aladdin.HASP.HaspFeature feature = Aladdin.HASP.HaspFeature.ProgNumDefault;
            // NotRemote limits the login to a key attached to this machine.
            feature.SetOptions(Aladdin.HASP.FeatureOptions.NotRemote, Aladdin.HASP.FeatureOptions.Default);

            // A new Hasp object is built on every login that gets past the check above, replacing
            // any previous one.
            hasp = new Aladdin.HASP.Hasp(feature);
            // сначала попробуем соединиться с HL-ключом
            status = hasp.Login(VendorCode.Code);
            // Vendor codes are tried in the order Code, VSCode, TimeCode, and the first StatusOk
            // stops the chain.
            if (status != Aladdin.HASP.HaspStatus.StatusOk)
            {
                // потом с HL Vs-ключом
                status = hasp.Login(VendorCode.VSCode);
            }            
            // haspType is preset to 1 and keeps that value if all three logins fail; after a
            // successful login it is replaced by what the record marker says.
            haspType = 1;
            if (status != Aladdin.HASP.HaspStatus.StatusOk)
            {
                // с ключом ограниченной действия
                status = hasp.Login(VendorCode.TimeCode);
                if (status == Aladdin.HASP.HaspStatus.StatusOk)
                    haspType = getHaspType();
            }
            else
            {
                haspType = getHaspType();
            }
            // Reports the real session state, not the last status.
            return hasp.IsLoggedIn();
        }

        public int getHaspType()
        {
            if (login())
            {
                try
                {
                    // получим первую запись
                    Aladdin.HASP.HaspFile hf = hasp.GetFile();
                    hf.FilePos = 0;
                    byte[] tmp = new byte[4];
                    hf.Read(tmp, 0, tmp.Length);
                    // The marker is the four bytes at offset 0. All 0xFF means the record was
                    // never written, which gives -2.
                    if ((byte)tmp[0] == (byte)0xFF && (byte)tmp[1] == (byte)0xFF
                        && (byte)tmp[2] == (byte)0xFF && (byte)tmp[3] == (byte)0xFF)
                        return -2; // если запись не записана, то ключ новый
                    // BitConverter uses the machine byte order, the same one writeInfo uses with
                    // GetBytes, so markers written and read on one platform match.
                    int code = BitConverter.ToInt32(tmp, 0);
                    switch (code) {
                    case secureCod:
                        return 1;
                    case secureCod2:
                        return 2;
                    case secureCod3:
                        return 3;
                    // This value gives type 4, which isFlashed does not accept and writeInfo does
                    // not write.
                    case 811956075:
                        return 4;
                    default:
                        return -1;
                    }
                }
                catch
                {
                }
            }
            else
                return -1;
    
            // Reached when reading the file throws; the exception is swallowed and the type is -1.
            return -1;
        }

        /// <summary>
        /// After Logout, IsLoggedIn is false, so the next login creates a new Hasp object.
        /// </summary>
        public void logout()
        {
            // разъединяемся с ключом
            if (hasp!=null && hasp.IsLoggedIn())
                hasp.Logout();
        }

        /// <summary>
        /// выгрузка ключа
        /// </summary>
        public void dispose()
        {
            try
            {
                if (hasp != null)
                {
                    // Errors from Logout and Dispose are swallowed. hasp is cleared either way
                    // only if neither throws; otherwise the old reference stays.
                    hasp.Logout();
                    hasp.Dispose();
                    hasp = null;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// получить xml с информацией о ключе
        /// </summary>
        /// <returns>xml</returns>
        public string getInfo()
        {
            if (hasp != null && hasp.IsLoggedIn())
            {
                string xmlInfo = null;
                // GetSessionInfo with KeyInfo fills xmlInfo with an XML description of the key; a
                // null result becomes an empty string.
                hasp.GetSessionInfo(Aladdin.HASP.Hasp.KeyInfo, ref xmlInfo);
                if (xmlInfo != null) return xmlInfo;
                else
                    return "";
            }
            else
                return "";
        }

        /// <summary>
        /// Шифруем/дешифруем строку-пароль программы
        /// </summary>
        /// <param name="info">строка</param>
        /// <returns>массив байтов после шифровки/дешифровки</returns>
        public byte[] strEncrypt(string info)
        {
            if (hasp != null && hasp.IsLoggedIn())
            {
                // Encrypt works in place on buf, so the returned array holds the encrypted bytes;
                // null means no session or a failed call.
                byte[] buf = Encoding.GetEncoding("UTF-8").GetBytes(info);
                Aladdin.HASP.HaspStatus hs = hasp.Encrypt(buf);
                if (hs != Aladdin.HASP.HaspStatus.StatusOk)
                    return null;
                return buf;
            }
            else
                return null;
        }

        /// <summary>
        /// Шифруем/дешифруем строку-пароль программы
        /// </summary>
        /// <param name="data">массив байтов</param>
        /// <returns>строка</returns>
        public string strDecrypt(byte[] data)
        {
            if (hasp != null && hasp.IsLoggedIn())
            {
                // Decrypt also works in place, overwriting the caller's array.
                Aladdin.HASP.HaspStatus hs = hasp.Decrypt(data);
                if (hs != Aladdin.HASP.HaspStatus.StatusOk)
                    return "";

                string retVal = "";
                // Each byte becomes one char of the same numeric value, without UTF-8 decoding;
                // for example bytes 0x41 0x42 give "AB".
                for (int i = 0; i < data.Length; ++i)
                    retVal = retVal + (char)data[i];
                return retVal;
            }
            else
                return "";
        }

        /// <summary>
        /// вчитать ID ключа
        /// </summary>
        /// <returns>id ключа</returns>
        public string KeyID()
        {
            string id = "";
            string xmlInfo = getInfo();
            System.Xml.XmlTextReader xtr = new System.Xml.XmlTextReader(new System.IO.StringReader(xmlInfo));
            // A null XmlResolver stops the reader from fetching external entities or DTDs.
            xtr.XmlResolver = null;
            xtr.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
            while (xtr.Read())
            {
                // Takes the text of the first element named haspid; id stays empty if none is
                // found.
                if (xtr.MoveToContent() == System.Xml.XmlNodeType.Element && xtr.Name == "haspid")
                {
                    id = xtr.ReadString();
                    break;
                }
            }
            xtr.Close();
            return id;
        }

        /// <summary>
        /// получить имя фирмы, на которую привязан ключ
        /// </summary>
        /// <returns>имя</returns>
        public string getFirmName()
        {
            if (login())
            {
                // Type 2 records have no firm name, so an empty string is returned without
                // reading.
                if (haspType == 2)
                    return "";
                try
                {
                    Aladdin.HASP.HaspFile hf = hasp.GetFile();
                    hf.FilePos = 0;
                    byte[] tmp = new byte[12];
                    hf.Read(tmp, 0, tmp.Length);
                    // The name length is the int at offset 8 of the type 1 layout written by
                    // writeInfo.
                    int count = BitConverter.ToInt32(tmp, 8);
                    // The second read fills a buffer for header plus name, and the name is copied
                    // from offset 12 of it. For example, a 3-byte name gives count 3, a 15-byte
                    // read, and bytes 12 to 14 copied into a.
                    tmp = new byte[count + 12];
                    byte[] a = new byte[count];
                    hf.Read(tmp, 0, tmp.Length);
                    Buffer.BlockCopy(tmp, 12, a, 0, a.Length);
                    // Encoding.Default matches the encoding writeInfo used for the name.
                    return Encoding.Default.GetString(a);
                }
                catch
                {
                    return "";
                }
            }
            else
                return "";
        }

        public int getLicenseCounters()
        {
            if (login())
            {
                try
                {
                    Aladdin.HASP.HaspFile hf = hasp.GetFile();
                    hf.FilePos = 0;
                    byte[] tmp = new byte[8];
                    hf.Read(tmp, 0, tmp.Length);
                    // Offset 4 holds licenseCounters in the layouts for types 1, 2 and 3; in a
                    // type 0 record the same slot holds dayCount.
                    return BitConverter.ToInt32(tmp, 4);
                }
                catch
                {
                    return -1;
                }
            }
            else
                return -1;
        }

        public int getHaspId()
        {
            if (login())
            {
                // Any type below 2, including -1 and -2, has no id field and gives 0.
                if (haspType < 2)
                    return 0;
                try
                {
                    Aladdin.HASP.HaspFile hf = hasp.GetFile();
                    hf.FilePos = 8;
                    byte[] tmp = new byte[4];
                    hf.Read(tmp, 0, tmp.Length);
                    return BitConverter.ToInt32(tmp, 0);
                }
                catch
                {
                    return -1;
                }
            }
            else
                return -1;
        }

        public string getMaxVers()
        {
            if (login())
            {
                if (haspType < 2)
                    return "";
                try
                {
                    Aladdin.HASP.HaspFile hf = hasp.GetFile();
                    // The version sits at offset 24 in the type 2 layout and at 32 in type 3.
                    if (haspType == 2)
                        hf.FilePos = 24;
                    else if (haspType == 3)
                        hf.FilePos = 32;
                    else return "";
                    byte[] tmp = new byte[4];
                    hf.Read(tmp, 0, tmp.Length);
                    if (tmp[0] == 0xFF && tmp[1] == 0xFF && tmp[2] == 0xFF && tmp[3] == 0xFF)
                        return "";
                    if (tmp[0] == 0x00 && tmp[1] == 0x00 && tmp[2] == 0x00 && tmp[3] == 0x00)
                        return "";
                    return String.Format("{0}.{1}.{2}.{3}", tmp[0], tmp[1], tmp[2], tmp[3]);
                }
                catch
                {
                    return "";
                }
            }
            else
                return "";
        }

        public int getNetCount()
        {
            if (login())
            {
                if (haspType < 2)
                    return -1;
                try
                {
                    Aladdin.HASP.HaspFile hf = hasp.GetFile();
                    // The net count is the single byte right after the version.
                    if (haspType == 2)
                        hf.FilePos = 28;
                    else if (haspType == 3)
                        hf.FilePos = 36;
                    else return -1;
                    byte[] tmp = new byte[1];
                    hf.Read(tmp, 0, tmp.Length);
                    // 0xFF and 0 both mean not set, so the counts returned run from 1 to 254.
                    if (tmp[0] == 0xFF || tmp[0] == 0x00)
                            return -1; 
                    return tmp[0];
                }
                catch
                {
                    return -1;
                }
            }
            else
                return -1;
        }

        public int getHaspMask()
        {
            if (login())
            {
                if (haspType < 2)
                    return 0;
                try
                {
                    Aladdin.HASP.HaspFile hf = hasp.GetFile();
                    // The mask is the int at offset 12, after the marker, license count and id.
                    hf.FilePos = 12;
                    byte[] tmp = new byte[4];
                    hf.Read(tmp, 0, tmp.Length);
                    return BitConverter.ToInt32(tmp, 0);
                }
                catch
                {
                    return -1;
                }
            }
            else
                return -1;
        }

        /// <summary>
        /// вчитать дату прошивки ключа
        /// </summary>
        /// <returns>дата прошивки</returns>
        public DateTime getFlashDate()
        {
            if (login())
            {
                if (haspType < 2)
                    return new DateTime(0);
                try
                {
                    Aladdin.HASP.HaspFile hf = hasp.GetFile();
                    hf.FilePos = 16;
                    byte[] tmp = new byte[8];
                    hf.Read(tmp, 0, tmp.Length);
                    // Offset 16 holds DateTime.ToBinary of the moment writeInfo ran; FromBinary
                    // restores both the value and its Kind.
                    return DateTime.FromBinary(BitConverter.ToInt64(tmp, 0));
                }
                catch
                {
                    return new DateTime(0);
                }
            }
            else
                return new DateTime(0);
        }

        /// <summary>
        /// узнать количество дней, установленное в ключе
        /// </summary>
        /// <returns>количество дней в ключе</returns>
        public int getDayCount()
        {
            // проверим, вчитается ли ключ
            if (login())
            {
                // Only a type 0 record carries a day count, so any other type gives 0.
                if (haspType != 0)
                    return 0;
                try
                {
                    // получим первую запись
                    Aladdin.HASP.HaspFile hf = hasp.GetFile();
                    hf.FilePos = 0;
                    // занесем кол-во байт, считанных в массив tmp
                    byte[] tmp = new byte[16];
                    hf.Read(tmp, 0, tmp.Length);
                    // The day count is the int at offset 4, right after the marker.
                    return BitConverter.ToInt32(tmp, 4);
                }
                catch
                {
                    return -1;
                }
            }
            else
                return -1;
        }

        /// <summary>
        /// вчитать дату окончания лицензии (дата, не включая день окончания)
        /// </summary>
        /// <returns>дата окончания</returns>
        public DateTime getDateEnd()
        {
            DateTime dateEnd = DateTime.MinValue;
            // проверим, вчитается ли ключ
            if (login())
            {
                try
                {
                    // получим первую запись
                    Aladdin.HASP.HaspFile hf = hasp.GetFile();
                    // если ключ временной, то запись даты смещена на 8 байт
                    if (haspType == 0)
                        hf.FilePos = 8;
                    else
                        hf.FilePos = 24;
                    
                    byte[] tmp = new byte[8];
                    hf.Read(tmp, 0, tmp.Length);
                    // DateTime.MinValue from dateEnd is returned on read errors or when there is
                    // no session.
                    return DateTime.FromBinary(BitConverter.ToInt64(tmp, 0));
                }
                catch
                {
                    return dateEnd;
                }
            }
            else
                return dateEnd;
        }

        public DateTime getDateTechEnd()
        {
            DateTime dateTechEnd = DateTime.MinValue;
            // проверим, вчитается ли ключ
            if (login())
            {
                try
                {
                    // получим первую запись
                    Aladdin.HASP.HaspFile hf = hasp.GetFile();
                    // Only type 2 stores a separate tech end date. Other types fall back to
                    // getDateEnd, so type 3 gets its license end date.
                    if (haspType != 2)
                        return getDateEnd();
                    // Offset 29 follows the net count byte in the type 2 layout.
                    hf.FilePos = 29;

                    byte[] tmp = new byte[8];
                    hf.Read(tmp, 0, tmp.Length);
                    DateTime dateTechEndBF = DateTime.FromBinary(BitConverter.ToInt64(tmp, 0));
                    // если время окончания ненулевое, то дату возвращать не будем
                    if (dateTechEndBF.Hour != 0 || dateTechEndBF.Minute != 0
                        || dateTechEndBF.Second != 0 || dateTechEndBF.Millisecond != 0)
                        return dateTechEnd;
                    return dateTechEndBF;
                }
                catch
                {
                    return dateTechEnd;
                }
            }
            else
                return dateTechEnd;
        }

        /// <summary>
        /// Узнать, прошит ли ключ
        /// </summary>
        /// <returns>true — прошит, false — нет</returns>
        public bool isFlashed()
        {
            if (login())
            {
                try
                {
                    // получим первую запись
                    Aladdin.HASP.HaspFile hf = hasp.GetFile();
                    hf.FilePos = 0;
                    byte[] tmp = new byte[4];
                    hf.Read(tmp, 0, tmp.Length);
                    int code = BitConverter.ToInt32(tmp, 0);
                    // Returns true only for the three markers writeInfo writes. Blank keys and the
                    // type 4 marker give false.
                    if (secureCod2 == code || secureCod3 == code || secureCod == code)
                        return true;
                }
                catch
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Записать данные о ключе
        /// </summary>
        /// <param name="licenseCounters">кол-во лицензий</param>
        /// <param name="firmName">название фирмы</param>
        /// <param name="dayCount">длительность действия в днях</param>
        /// <param name="haspId">id ключа</param>
        /// <param name="haspMask">маска ключа</param>
        /// <param name="hasptype">тип ключа: 0 - временной, 1 - постоянный, 2 - постоянный v3, 3 - временной v3</param>
        /// <param name="_maxvers">макс. версия программы</param>
        /// <param name="netCount">кол-во лицензий (сетевой ключ)</param>
        /// <param name="dateTechEnd">время окончания новой прошивки в ключе</param>
        public bool writeInfo(int licenseCounters, string firmName, int dayCount, int haspId, int haspMask, int hasptype, string _maxvers, byte netCount, long dateTechEnd)
        {
            byte[] maxvers = new byte[4];
            // разбиваем версию по '.' и заносим в буфер
            try
            {
                // Up to four dot-separated parts fill maxvers, and an exception stops the loop
                // with the rest left zero. So "5.1" gives 5,1,0,0, "5.x.2" gives 5,0,0,0, and a
                // fifth part is dropped when its index overflows the array.
                string[] splitted = _maxvers.Split('.');
                for (int i = 0; i < splitted.Length; ++i)
                    maxvers[i] = byte.Parse(splitted[i]);
            }
            catch
            {
            }
            // соединяемся с ключом
            if (login())
            {
                Aladdin.HASP.HaspFile hf = hasp.GetFile();
                // Every layout starts at offset 0 and overwrites the start of the existing record.
                hf.FilePos = 0;
                byte[] buf;
                
                // Types 2 and 3 both use 37 bytes: marker 0-3, licenseCounters 4-7, haspId 8-11,
                // haspMask 12-15 and the time of writing 16-23. Type-specific fields follow up to
                // byte 36.
                if (hasptype == 2 || hasptype == 3)
                {
                    // длина структуры данных
                    if (hasptype == 2) {
                        buf = new byte[37];
                        Buffer.BlockCopy(BitConverter.GetBytes(secureCod2), 0, buf, 0, 4);
                    } else {
                        buf = new byte[37];
                        Buffer.BlockCopy(BitConverter.GetBytes(secureCod3), 0, buf, 0, 4);
                    }
                    Buffer.BlockCopy(BitConverter.GetBytes(licenseCounters), 0, buf, 4, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes(haspId), 0, buf, 8, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes(haspMask), 0, buf, 12, 4);
                    // The time of writing is what getFlashDate reads back.
                    DateTime d = DateTime.Now;
                    Buffer.BlockCopy(BitConverter.GetBytes(d.ToBinary()), 0, buf, 16, 8);
                    if (hasptype == 3)
                    {
                        // Type 3 stores an end date counted from today at midnight; with dayCount
                        // 30 it is 30 days after today. The version goes at 32 and the net count
                        // at 36.
                        DateTime dateend = DateTime.Today.AddDays(dayCount);
                        Buffer.BlockCopy(BitConverter.GetBytes(dateend.ToBinary()), 0, buf, 24, 8);
                        Buffer.BlockCopy(maxvers, 0, buf, 32, 4);
                        buf[36] = netCount;
                    }
                    else 
                    {
                        // Type 2 stores the version at 24, the net count at 28, and the caller's
                        // raw dateTechEnd value at 29-36, which getDateTechEnd decodes with
                        // FromBinary.
                        Buffer.BlockCopy(maxvers, 0, buf, 24, 4);
                        buf[28] = netCount;
                        Buffer.BlockCopy(BitConverter.GetBytes(dateTechEnd), 0, buf, 29, 8);
                    }
                }
                else if (hasptype == 1)
                {
                    // The size is the name bytes, plus 4 for licenseCounters, plus 8 for the
                    // marker and name length; a 3-byte name gives 15 bytes.
                    buf = new byte[Encoding.Default.GetBytes(firmName).Length + BitConverter.GetBytes(licenseCounters).Length + 8];
                    // соединяем все байтовые массивы в один, который будем записывать в ключ
                    Buffer.BlockCopy(BitConverter.GetBytes(secureCod), 0, buf, 0, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes(licenseCounters), 0, buf, 4, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes(Encoding.Default.GetBytes(firmName).Length), 0, buf, 8, 4);
                    Buffer.BlockCopy(Encoding.Default.GetBytes(firmName), 0, buf, 12, Encoding.Default.GetBytes(firmName).Length);
                }
                else if (hasptype == 0)
                {
                    // Type 0 writes the same marker as type 1, so getHaspType reports such a
                    // record as 1.
                    buf = new byte[16];
                    Buffer.BlockCopy(BitConverter.GetBytes(secureCod), 0, buf, 0, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes(dayCount), 0, buf, 4, 4);
                    DateTime d = new DateTime(0);
                    // DateTime(0) is zero in binary form, so bytes 8 to 15 of the buffer stay
                    // zero.
                    Buffer.BlockCopy(BitConverter.GetBytes(d.ToBinary()), 0, buf, 8, 4);
                }
                else
                {
                    // Unknown types write nothing and report failure.
                    return false;
                }
                // производим запись
                Aladdin.HASP.HaspStatus hs = hf.Write(buf, 0, buf.Length);
                // записываем
                return hs == Aladdin.HASP.HaspStatus.StatusOk;
            }
            else
                return false;
        }

        /// <summary>
        /// Получить объект работы с ключом, используя шаблон "Одиночка"
        /// </summary>
        /// <returns>объект работы с ключом haspReader</returns>
        public static HaspReader getInstance()
        {
            // Created on the first call; later callers share the same session and haspType.
            if (instance == null)
            {
                instance = new HaspReader();
            }
            return instance;
        }
    }
}
