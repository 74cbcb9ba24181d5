/*
 * Four static getters (key ID, flash date, rental end date, tech-support end date) that each
 * consult licence sources in a fixed priority: the file licence first, then a connected network
 * key, then a local Guard or Rocket hardware key. The hardware path locks lockObject, stores the
 * chosen reader singleton in the shared static grd, logs in, reads one value and calls HaspLogout
 * before returning it. When no source answers, each getter returns -1 or DateTime.MinValue.
 */
using System;
using System.Windows.Forms;
using hasp;

namespace ARM
{
    public static partial class CheckHasp
    {
        /// <summary>
        /// Идентификатор электронного ключа
        /// </summary>
        public static int getECKeyId()
        {
            if (useFileLic)
            {
                // The file licence's ClientID is cast to int.
                return (int)_license.Instance.ClientID;
            }
            // NetConnect runs only when network mode is on, because && short-circuits; a connected
            // network key returns -2, so callers can tell it apart from -1 (no key found).
            if (useNetworkHasp && NetConnect())
            {
                return -2;
            }
            if (useGuard || useRocket)
            {
                // The lock serializes the hardware path because grd is a shared static field that
                // every getter here reassigns.
                lock (lockObject)
                {
                    if (useRocket)
                        grd = RocketReader.getInstance();
                    else
                        grd = GuardReader.getInstance();
                    // If login fails, HaspLogout is not called and control falls through to the
                    // final return.
                    if (grd.login())
                    {
                        int res = grd.getHaspId();
                        // The value is copied into res first, so HaspLogout runs before the method
                        // returns it.
                        HaspLogout();
                        return res;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Дата прошивки
        /// </summary>
        public static DateTime getFlashDate()
        {
            if (useFileLic)
            {
                return _license.Instance.StartDate;
            }
            if (useNetworkHasp && NetConnect())
            {
                // The network path yields no flash date and returns the same MinValue as the
                // no-key case.
                return DateTime.MinValue;
            }
            if (useGuard || useRocket)
            {
                lock (lockObject)
                {
                    if (useRocket)
                        grd = RocketReader.getInstance();
                    else
                        grd = GuardReader.getInstance();
                    if (grd.login())
                    {
                        DateTime res = grd.getFlashDate();
                        HaspLogout();
                        return res;
                    }
                }
            }
            return DateTime.MinValue;
        }
        /// <summary>
        /// Дата окончания аренды
        /// </summary>
        public static DateTime getEndDate()
        {
            if (useFileLic)
            {
                // Date drops the time of day, so only the calendar day is compared.
                return _license.Instance.EndDate.Date;
            }
            int daysLeft;
            if (useNetworkHasp && NetConnect())
            {
                daysLeft = CheckHaspTimeExpiration_Network();
                // For example, daysLeft of 30 gives today plus 30 days, while zero or a negative
                // count returns MinValue.
                if (daysLeft > 0)
                {
                    return DateTime.Today.AddDays(daysLeft);
                }
                else return DateTime.MinValue;
            }
            if (useGuard || useRocket)
            {
                lock (lockObject)
                {
                    if (useRocket)
                        grd = RocketReader.getInstance();
                    else
                        grd = GuardReader.getInstance();
                    if (grd.login())
                    {
                        DateTime res = grd.getDateEnd();
                        HaspLogout();
                        return res;
                    }
                }
            }
            return DateTime.MinValue;
        }
        /// <summary>
        /// Дата окончания Аренды с учетом технической поддержки
        /// </summary>
        public static DateTime getTechEndDate()
        {
            if (useFileLic)
            {
                // This getter alone checks _license for null and revalidates the licence file with
                // CheckLic on every call.
                if (_license == null)
                {
                    return DateTime.MinValue;
                }
                if (CheckLic(_license.FilePath))
                {
                    return _license.Instance.TechEndDate.Date;
                }
                else return DateTime.MinValue;
            }
            int daysLeft;
            if (useNetworkHasp && NetConnect())
            {
                daysLeft = GetTechEndExpiration_Network();
                // Unlike getEndDate, a non-positive count is not filtered out, so a daysLeft of -5
                // gives a date five days before today.
                return DateTime.Today.AddDays(daysLeft);
            }
            if (useGuard || useRocket)
            {
                lock (lockObject)
                {
                    if (useRocket)
                        grd = RocketReader.getInstance();
                    else
                        grd = GuardReader.getInstance();
                    if (grd.login())
                    {
                        DateTime res = grd.getDateTechEnd();
                        HaspLogout();
                        return res;
                    }
                }
            }
            return DateTime.MinValue;
        }
    }
}
