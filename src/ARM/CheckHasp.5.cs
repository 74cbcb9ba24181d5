/*
 * Returns how many network clients the license key allows, or zero in demo mode, with no key
 * reader enabled, on failed login, for unlisted key types, or after any exception.
 */
using System.Windows.Forms;
using Guardant;
using System.Security.Cryptography;
using hasp_net_windows;

namespace ARM
{
    public static partial class CheckHasp
    {
		public static ushort getLicenseNetworkClients()
		{
			if (isTimeDemo)
			{
				return 0;
			}
			try
			{
				if (useGuard || useRocket)
				{
					// The lock keeps the shared grd reader in one session from login to logout.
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
							// Only these key types are asked for a count; others log out and give
							// zero.
							if (grd.haspType != 2 && grd.haspType != 3 && grd.haspType != 5 && grd.haspType != 6 && grd.haspType != 7 && grd.haspType != 8 && grd.haspType != 9 && grd.haspType != 10 && grd.haspType != 12)
							{
								HaspLogout();
								return 0;
							}
							var netCount = grd.getNetCount();
							HaspLogout();
							return (ushort)netCount;
						}
					}
				}
			}
			catch
			{
			}
			return 0;
		}
    }
}
