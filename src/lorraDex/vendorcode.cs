using System;
using System.Text;
using System.IO;

namespace lorraDex
{
    public class VendorCode
    {
        public VendorCode() {}

        private static string vendorCodeString = 
        "VENDOR_CODE_PLACEHOLDER";

        /// <summary>
        /// Получить код вендора для hasp 
        /// </summary>
        /// <returns>массив байт с кодом</returns>
        public static byte[] Code
        {
            get
            {
                // Encoding.Default is the system ANSI code page, so these bytes match the string
                // only while it stays ASCII.
                byte[] retVal = Encoding.Default.GetBytes(vendorCodeString);
                return retVal;
            }
        }


        private static string VSvendorCodeString =
        "VS_VENDOR_CODE_PLACEHOLDER";

        private static string TimevendorCodeString =
        "TIME_VENDOR_CODE_PLACEHOLDER";

        /// <summary>
        /// Получить код вендора для hasp Vs
        /// </summary>
        public static byte[] VSCode
        {
            get
            {
                byte[] retVal = Encoding.Default.GetBytes(VSvendorCodeString);
                return retVal;
            }
        }

        /// <summary>
        /// Получить код вендора для hasp ограниченной действия
        /// </summary>
        public static byte[] TimeCode
        {
            get
            {
                byte[] retVal = Encoding.Default.GetBytes(TimevendorCodeString);
                return retVal;
            }
        }

        /// <summary>
        /// Получить код вендора для hasp из внешнего файла
        /// </summary>
        public static byte[] fromFile(string fileName)
        {
            // A missing file throws, but a read failure returns an empty array and leaves the
            // stored code unchanged.
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException(String.Format("File {0} not found.",fileName));
            }
            try
            {
                // A successful read replaces the code that Code returns for the rest of the
                // process.
                vendorCodeString = Encoding.Default.GetString(File.ReadAllBytes(fileName));
            }
            catch (Exception)
            {
                return new byte[0];
            }
            return Encoding.Default.GetBytes(vendorCodeString);
        }

        
    }
}
