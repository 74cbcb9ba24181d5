/*
 * Computes how many whole days remain before the license expires. File-based licenses are measured
 * from the license instance's end date. Network keys are handed to the network variant. Otherwise,
 * under a shared lock, a rocket or guard reader singleton is logged into and its end date is
 * compared with the current date. Negative results mark failure or expiry.
 */
using _licenseWork;
using hasp_net_windows;
using RGiesecke.DllExport;
using System;

namespace ARM
{
    public static partial class CheckHasp
    {


        public static int CheckHaspTimeExpiration()
        {
            #region используем файловую лицензию?
            if (useFileLic)
            {
                // Temp and test licenses count down to TechEndDate instead of EndDate. Both
                // subtract dates without time, so an end date three days ahead gives 3 and a past
                // end date gives a negative count.
                if (_license is cLicenseTemp || _license is cLicenseTest)
                {
                    return (int)(_license.Instance.TechEndDate.Date - DateTime.Today).TotalDays;
                }
                else
                {
                    return (int)(_license.Instance.EndDate.Date - DateTime.Today).TotalDays;
                }
            }
            #endregion

            #region используем сетевую лицензию?
            if (useNetworkHasp)
            {
                return CheckHaspTimeExpiration_Network();
            }
            #endregion
            int result = 0;
            // The lock serializes use of the shared grd field and the device session between
            // concurrent callers.
            lock (lockObject)
            {
                try
                {
                    if (useGuard || useRocket)
                    {
                        #region HASP GUARD

                        if (useRocket)
                        {
                            grd = RocketReader.getInstance();
                        }
                        else
                        {
                            grd = GuardReader.getInstance();   // биндимся к железке
                        }


                        // -1 remains the result if login fails or the key type falls in neither
                        // group below.
                        result = -1;


                        if (grd.login())
                        {

                            if ((grd.haspType == 3) || (grd.haspType == 6) || (grd.haspType == 8) || (grd.haspType == 10) || (grd.haspType == 12))
                            {
                                DateTime endDate = grd.getDateEnd();

                                // The session is closed as soon as the end date is read, before
                                // any comparison.
                                HaspLogout();

                                // Tomorrow is the reference, so a date-only end date of tomorrow
                                // gives 0 and one of today gives -2.
                                DateTime todayDate = DateTime.Today.AddDays(1).Date;

                                if (todayDate <= endDate)
                                {
                                    // A clock earlier than the fixed cutoff is reported as -2, the
                                    // same value as expiry.
                                    if (todayDate >= new DateTime(2011, 1, 1))
                                    {
                                        TimeSpan spn = endDate.Subtract(todayDate);
                                        result = (int)(spn.TotalDays);
                                    }
                                    else
                                    {
                                        result = -2;
                                    }
                                }
                                else
                                {
                                    result = -2;
                                }

                            }

                            else if (grd.haspType == 2 ||
                                     grd.haspType == 5 ||
                                     grd.haspType == 1 ||
                                     grd.haspType == 7 ||
                                     grd.haspType == 9 ||
                                     grd.haspType == 11)
                            {
                                // No end date is read for these key types; a fixed 365 is
                                // returned.
                                result = 365;
                            }
                        }






                        #endregion
                    }
                    else
                    {
                        // With neither reader enabled the result is -1.
                        result = -1;
                    }
                }
                catch
                {
                    // Any exception returns -1, the same value as a failed login.
                    return -1;
                }
            }
            return result;
        }
    }
}
