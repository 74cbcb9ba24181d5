/*
 * Answers license queries from one of three sources picked by static flags shared across the
 * partial class: a network license server, a Guardant or Rocket key, or a license file. Every
 * network query first calls NetConnect. On first use NetConnect opens the shared TcpClient, runs a
 * random-challenge handshake and starts a ping thread; later calls only ping the open socket. Each
 * query then writes one command byte and reads one reply byte. Reserve-mode key calls take
 * lockObject, log in through the reader stored in grd, and release it with HaspLogout.
 */
using System.Net.Sockets;
using System;
using System.Windows.Forms;

using Guardant;
using ARM.Properties;

namespace ARM
{
    public static partial class CheckHasp
    {
        #region NetworkHasp

        /// <summary>
        /// True only when NetConnect succeeds and the server answers byte 100 with 1. Any
        /// exception, including a read timeout, turns into false.
        /// </summary>
        private static bool HaspExists_Network()
        {
            
           if (!NetConnect()) return false;
            try
            {
                client.GetStream().Write(new byte[] { 100 }, 0, 1);
                return client.GetStream().ReadByte() == 1;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs on the thread that NetConnect starts after a successful handshake. After each
        /// pingDelay sleep it expects reply 41 to byte 40. A wrong reply, a timeout or any other
        /// exception closes the socket and clears client, so the next NetConnect redoes the full
        /// handshake. It then signals the window winPtr with WM_ecHASP_disconnect.
        /// </summary>
        private static void PingThreadMethod()
        {
            while (client!=null && client.Connected)
            {
                try
                {
                    System.Threading.Thread.Sleep(pingDelay);
                    client.GetStream().Write(new byte[] { 40 }, 0, 1);
                    if (client.GetStream().ReadByte()!=41)
                    {
                        throw new Exception();
                    }
                }
                catch (Exception)
                {
                    client.Close();
                    client = null;
                    SendMessage(winPtr, WM_ecHASP_disconnect,IntPtr.Zero,IntPtr.Zero);
                    break;
                }
            }

        }

        /// <summary>
        /// Returns true when there is a live, verified connection, either newly handshaken or
        /// pinged successfully.
        /// </summary>
        private static bool NetConnect()
        {
            if (client == null)
            {
                try
                {
                    client = new TcpClient(ip, port);
                    var s = client.GetStream();
                    // Without these 20-second limits a silent server would block ReadByte
                    // indefinitely; with them the read throws, the catch clears client and the
                    // method returns false.
                    s.ReadTimeout = 20000;
                    s.WriteTimeout = 20000;
                    // ReadByte gives -1 when the server has closed the stream, so that case also
                    // fails this check.
                    int temp = s.ReadByte();
                    
                    if (temp != 10)
                    {
                        throw new Exception(temp.ToString());
                    }

                    var dt = new byte[100];
                    // Ten random bytes go out as the challenge, and the server must acknowledge
                    // them with 42 before the local comparison.
                    var rnd = new byte[10];
                    
                    using (var r = System.Security.Cryptography.RandomNumberGenerator.Create())
                        r.GetBytes(rnd);
                    s.Write(rnd, 0, rnd.Length);
                    
                    temp = s.ReadByte();
                    if (temp!=42)
                    {
                        throw new Exception(temp.ToString());
                    }

                    // Whatever MagicProc returns is decrypted and compared with the challenge
                    // bytes read as ASCII. The verdict byte, 0 for a match and 111 otherwise, is
                    // sent back to the server. Only on 0 does the ping thread start and the method
                    // return true.
                    string actual = MagicProc == null ? "" : Cryptor_AES.Dec(MagicProc.Invoke(), false);

                    string expected = System.Text.Encoding.ASCII.GetString(rnd);
                    dt[0] =  (actual== expected) ? (byte)0 : (byte)111 ;
                    s.Write(dt, 0, 1);
                    if (dt[0]==0)
                    {
                        pingThread = new System.Threading.Thread(PingThreadMethod);
                        pingThread.Start();
                        return true;
                    }
                }
                catch 
                {
                    // Clearing client makes the next call start a new connection and handshake
                    // instead of reusing this one.
                    client = null;
                    return false;
                }
                return false;
            }
            
                // This is the path for an existing connection: a single 40/41 round trip. A
                // failure here returns false but leaves client set.
                if (client.Connected)
                {
                        try
                        {
                            client.GetStream().Write(new byte[] { 40 }, 0, 1);
                            return client.GetStream().ReadByte() == 41;
                        }
                        catch
                        {
                        }
                }
                return false;
            

        }



            #endregion


            /// <summary>
            /// Проверка лицензии на время работы
            /// </summary>
            /// <returns></returns>
            public static bool isHaspTime()
        {
            // With a license file, a missing license counts as not time-limited.
            if (useFileLic)
            {

                if (_license == null)
                {
                    return false;
                }

                // Temp and test licenses always count as time-limited. Other licenses are
                // time-limited unless their EndDate falls on the same day as DateTime.MaxValue,
                // which returns false.
                if (_license is cLicenseTemp || _license is cLicenseTest)
                {
                    return true;
                }
                return _license.Instance.EndDate.Date != DateTime.MaxValue.Date;
            }
            else if (useNetworkHasp)
            {
                return IsHaspTime_Network();
            }
            else
            {
                // With no file or network license, only the demo flags decide.
                return isTimeDemo || isTimeDemo2;
            }
        }

        /// <summary>
        /// Проверка лицензии на ключ резерва
        /// </summary>
        /// <returns></returns>
        public static bool isReservedKey()
        {
            return isReserv;
        }

        /// <summary>
        /// Сколько дней ключ в резерве
        /// </summary>
        /// <returns></returns>
        public static int GetDaysCountInReservedMode()
        {
            // The inner lock on the same object is re-entrant and does not block. Results: 0 when
            // there is no Guardant or Rocket key or reserve mode is off, and -1 when login fails
            // or no start date is stored. Otherwise the result is the number of whole days since
            // the start date, so a start yesterday gives 1.
            lock (lockObject)
            {
                if (CheckHasp.useGuard || CheckHasp.useRocket)
            {
                if (isReserv)
                {
                    
                    lock (lockObject) // Блокировка
                    {
                        if (useRocket)
                        {
                            grd = RocketReader.getInstance(); // Создание объекта
                        }
                        else
                        {
                            grd = GuardReader.getInstance(); // Создание объекта
                        }

                        if (grd.login())
                        {

                            DateTime d = grd.getReservStartDate();
                            // Logout happens right after reading the date, so both later return
                            // paths leave the key released. HaspLogout locks lockObject2, not
                            // lockObject.
                            HaspLogout();

                            if (d == DateTime.MinValue)
                            {
                                return -1;
                            }
                            return (DateTime.Today.Date - d.Date).Days;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                }

            }

            return 0;
            }
        }

        /// <summary>
        /// Запустить резерв
        /// </summary>
        /// <returns></returns>
        public static bool StartReservMode()
        {
            // Returns the result of writing the reserve start date. It returns false when reserve
            // mode is off, no supported key is in use, or login fails.
            lock (lockObject)
            {
                if (CheckHasp.useGuard || CheckHasp.useRocket)
                {
                    if (isReserv)
                    {
                        
                        if (useRocket)
                        {
                            grd = RocketReader.getInstance(); // Создание объекта
                        }
                        else
                        {
                            grd = GuardReader.getInstance(); // Создание объекта
                        }
                        if (grd.login())
                        {
                            bool d = grd.wrReservStartDate();
                            // The write result is saved first so the key session can be closed
                            // before returning.
                            HaspLogout();

                            return d;
                        }

                    }

                }

                return false;
            }

        }

        private static bool IsHaspTime_Network()
        {
            // Same pattern as HaspExists_Network, using command byte 105.
            if (!NetConnect()) return false;
                try
                {
                    client.GetStream().Write(new byte[] { 105 }, 0, 1);
                    return client.GetStream().ReadByte() == 1;
                }
                catch
                {
                    return false;
                }
            

        }

        public static string getMaxVers()
        {
            // An empty mvers is reported as "99.0".
            if (mvers == "") { return "99.0"; }
            return mvers;
        }

        /// <summary>
        /// Завершить работу с ключом
        /// </summary>
        public static void HaspLogout()
        {
            // Uses lockObject2, separate from lockObject, so the reserve-mode methods can call
            // this while holding lockObject. It clears the handle and isl so the next key access
            // logs in again. Exceptions are logged and not rethrown.
            lock (lockObject2)
            {
                try
            {
                // Only the handle for the key type currently in use is released; the other one is
                // left as it is.
                if (CheckHasp.useGuard || CheckHasp.useRocket)
                {
                    
                    if (grd != null)
                    {
                        grd.logout();
                    }

                    grd = null;
                    isl = false;
                }
                else
                {
                    
                    if (hsp != null)
                    {
                        hsp.Logout();
                    }
                    
                    hsp = null;
                    isl = false;
                }
            }
            catch (Exception ex)
            {
                ToLog(CommonResource.cException + ex);
            }
        }
        }

        /// <summary>
        /// Завершение работы после синхронизации со сторонними ИЗ (только сетевая версия ИЗ)
        /// </summary>
        public static void HaspClose()
        {
            if (useNetworkHasp)
            {
                HaspClose_Network();
            }
        }
        public static void LicClose()
        {
            // Dropping the reference is all that happens; no other cleanup is done on the license.
            if (_license != null)
            {
                _license = null;
            }

        }


        private static void HaspClose_Network()
        {
            // When no connection exists, NetConnect opens and verifies one just to send this
            // command. The server's reply byte is read and ignored, and errors are swallowed.
            if (!NetConnect()) return;
            try
            {
                client.GetStream().Write(new byte[] { 107 }, 0, 1);
                client.GetStream().ReadByte();
            }
            catch
            {

            }
        }

        
    }
}
