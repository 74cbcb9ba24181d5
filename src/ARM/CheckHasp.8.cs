/*
 * Reads identity, mask, dates and license counter from a hardware key through a reader chosen by
 * static flags, and holds static settings and state for key checks, including network-key
 * connection fields. getKeyParams picks the reader, logs in, reads values and logs out inside one
 * lock, returning false on any failure.
 */
using System;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.IO.Compression;
using System.Windows.Forms;
using System.Security.Cryptography;
using HaspLib;
using ShapeSettings;
using DLFWD4Reader.R4.Data;

namespace ARM
{
	/// <summary>
	/// Hasp
	/// </summary>
	public static partial class CheckHasp
	{
		/// <summary>
		/// When both useRocket and useGuard are set, getKeyParams uses the Rocket reader; with
		/// neither set it reads nothing and returns false.
		/// </summary>
		public static bool useGuard = true;        // guard
		public static bool useOnlyGuard = false;
		public static bool useFileLic = false;
        public static bool useRocket = false;

		/// <summary>
		/// Shared static reader handle; its calls are bound at run time, so a missing member fails
		/// only when called.
		/// </summary>
		private static dynamic grd;
		/// <summary>
		/// Получение параметров ключа (id, маска, даты, счетчик лицензий)
		/// </summary>
		/// <returns>success</returns>
		public static bool getKeyParams(out int hid, out int mask,
					   out DateTime dtFlash, out DateTime dtEnd, out DateTime dtTechEnd, out int meterCount)
		{
			// Sentinel defaults (-1, 0, MinValue) are what callers see after any failed path.
			hid = -1;
			mask = 0;
			dtFlash = DateTime.MinValue;
			dtEnd = dtFlash;
			dtTechEnd = dtFlash;
			meterCount = -1;

			// With network mode on, a true result from NetConnect makes this return false before
			// any local read.
			if (useNetworkHasp && NetConnect())
			{
				return false;
			}

			try
			{
				if (useGuard || useRocket)
				{
					// Serializes selection, login, reads and HaspLogout because grd is shared by
					// all callers.
					lock (lockObject)
					{
                        if (useRocket)
                        {
                            grd = RocketReader.getInstance();
                        }
                        else
                        {
                            grd = GuardReader.getInstance();
                        }
						if (grd.login())
						{
							hid = grd.getHaspId();
							dtTechEnd = grd.getDateTechEnd();
							meterCount = grd.getLicenseCounters();

							mask = grd.getHaspMask();
							dtFlash = grd.getFlashDate();
							dtEnd = grd.getDateEnd();

							HaspLogout();

							return true;
						}
					}
				}

				return false;
			}
			catch
			{
				// An exception after reading starts leaves outputs partly filled, e.g. hid set but
				// dtEnd still MinValue.
				return false;
			}
		}
		private static cLicense _license = null;

		public static bool useNetworkHasp = false;
		private static bool isTimeDemo = false;
		private static bool isTimeDemo2 = false;
		private static bool isReserv = false;
		private static bool isSlave = false;
		private static bool isDomestic = false;
		private static bool isTestKey = false;
		private static DateTime endDate = new DateTime(0);
		private static bool isl = false;
		private static string mvers = "";
		private static TcpClient client = null;
		public static string ip = "";
		public static int port = 1212;
		private static TimeSpan pingDelay = new TimeSpan(0, 0, 30);
		public static IntPtr winPtr = IntPtr.Zero;
		public static int WM_ecHASP_disconnect = 2050;
		public static GetMagicNum MagicProc = null;

		static readonly object lockObject = new object();

		static readonly object lockObject2 = new object();
	}
}
