/*
 * Decides whether the program may run under a valid license, trying a license file first, then a
 * network dongle, then a local Rocket or Guard key. For a local key it logs in, reads the key type
 * into the shared isReserv, isSlave, isDomestic, isTestKey and time-demo flags, and stores the
 * maximum version in mvers. It then logs out again. Any exception is written to the log and the
 * method reports no license.
 */
using haspdotnet;
using R4SmartClass.exception;
using System;

namespace ARM
{
    public static partial class CheckHasp
    {
        public static bool HaspExists()
        {
            // The branches run in a fixed order of preference: a license file wins over the
            // network dongle, and the network dongle wins over a local key.
            useFileLic = LicExists();
            if (useFileLic)
            {
                // With a file license, isSlave depends only on whether the loaded license object
                // is a cLicenseSlave.
                isSlave = _license != null && _license is cLicenseSlave;
                return true;
            }
            else if (useNetworkHasp)
                return HaspExists_Network();
            else
                #region Default hasp
                lock (lockObject)
                    try
                    {
                        //проверка HASP
                        if (useGuard || useRocket)
                        {
                            // Rocket is used when both useRocket and useGuard are set.
                            if (useRocket)
                                grd = RocketReader.getInstance();
                            else
                                grd = GuardReader.getInstance();

                            if (grd != null)
                                lock (grd)
                                {
                                    // Login is skipped when isl already says a session is open.
                                    if (!isl)
                                        isl = grd.login();
                                    if (isl)
                                    {
                                        // These flags are cleared first so that values from an
                                        // earlier check do not carry over.
                                        isDomestic = false;
                                        isSlave = false;
                                        isReserv = false;
                                        isTestKey = false;

                                        // Only key types 2, 3 and 5 through 12 are accepted. For
                                        // example, type 4 logs out and returns false.
                                        if (grd.haspType != 2 && grd.haspType != 3 && grd.haspType != 5 && grd.haspType != 6 && grd.haspType != 7
                                            && grd.haspType != 8 && grd.haspType != 9 && grd.haspType != 10 && grd.haspType != 11 && grd.haspType != 12)
                                        {
                                            HaspLogout();
                                            return false;
                                        }

                                        if (grd.haspType == 0)
                                        {
                                            isTimeDemo = true;
                                            isTimeDemo2 = false;
                                        }
                                        else if (grd.haspType == 3 || grd.haspType == 6 || grd.haspType == 8 || grd.haspType == 10 || grd.haspType == 12)
                                        {
                                            // Within each pair, the second type (3, 6, 8, 10 or
                                            // 12) marks a time-limited key. For example, type 8
                                            // sets both isTimeDemo2 and isSlave, while type 7 sets
                                            // only isSlave.
                                            isTimeDemo = false;
                                            isTimeDemo2 = true;
                                        }

                                        if (grd.haspType == 5 || grd.haspType == 6)
                                            isReserv = true;
                                        else if (grd.haspType == 7 || grd.haspType == 8)
                                            isSlave = true;
                                        else if (grd.haspType == 9 || grd.haspType == 10)
                                            isDomestic = true;
                                        else if (grd.haspType == 11 || grd.haspType == 12)
                                            isTestKey = true;

                                        // The maximum version is read while the session is still
                                        // logged in.
                                        mvers = grd.getMaxVers();
                                    }
                                    if (isl)
                                    {
                                        // After a successful check, the session is closed before
                                        // true is returned.
                                        HaspLogout();
                                        return true;
                                    }
                                }
                        }
                        // This is reached when neither key kind is enabled, no reader instance is
                        // returned, or login fails.
                        return false;
                    }
                #endregion
                catch (Exception ex)
                {
                    // The exception is logged and execution falls through to return false.
                    ToLog(ARM.Properties.CommonResource.cException + ex);
                }
            return false;
        }
    }
}
