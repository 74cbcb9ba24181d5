/*
 * Answers licence queries (counter value, application mask, firm name, key type and key id) by
 * picking a source from static flags: the file licence in _license, a network server reached
 * through NetConnect and client, a RocketReader or GuardReader instance, or, for the firm name,
 * the HASP assembly through reflection. Each method tests the flags in a fixed order, so when
 * several are set the earlier branch wins. Reader paths take lockObject, store the reader
 * singleton in the shared grd field, call login, read one value and then call HaspLogout. The
 * network helpers each write one command byte to client's stream and read the reply from the same
 * stream.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Reflection;



namespace ARM
{
    public static partial class CheckHasp
    {
        /// <summary>
        /// Returns the counter for the active licence source. A missing file licence, or one that
        /// fails CheckLic, gives 0; the reader path gives -1 when it cannot log in or throws.
        /// </summary>
        public static int getLicenseCounters()
        {
            if (useFileLic)
            {
                if (_license == null)
                    return 0;
                // The licence is checked again through CheckLic on every call rather than trusting
                // the cached _license object, and a failed check yields 0.
                if (CheckLic(_license.FilePath))
                {
                    // Each licence subclass is cast on its own so getMeterCnt is called on the
                    // concrete type; any other licence type gets the fixed value 2.
                    if (_license is cLicenseSlave)
                    {
                        return ((cLicenseSlave)(_license)).getMeterCnt();
                    }
                    else if (_license is cLicenseTemp)
                    {
                        return ((cLicenseTemp)(_license)).getMeterCnt();
                    }
                    else if (_license is cLicenseTest)
                    {
                        return ((cLicenseTest)(_license)).getMeterCnt();
                    }
                    else if (_license != null)
                    {
                        return 2;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
            else if (useNetworkHasp)
            {
                return GetLicenseCounters_Network();
            }
            else
            {
                // In time-demo mode the counter is the constant 10, and no reader is touched.
                if (isTimeDemo)
                {
                    return 10;
                }
                else
                {
                    try
                    {
                        if (useGuard || useRocket)
                        {
                            // lockObject serialises the whole fetch, login, read and logout
                            // sequence, because grd is a shared static field that every reader
                            // method overwrites.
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

                                if (grd != null)
                                {
                                    // The reader instance is also locked for the login and the
                                    // read; the other methods here lock only lockObject.
                                    lock (grd)
                                    {
                                        if (grd.login())
                                        {
                                            // The counter is stored in cnt so HaspLogout can run
                                            // before the value is returned.
                                            int cnt = grd.getLicenseCounters();
                                            HaspLogout();
                                            return cnt;
                                        }
                                        else
                                        {
                                            // After a failed login the session is released, the
                                            // singleton is fetched again and login is tried once
                                            // more; a second failure returns -1.
                                            HaspLogout();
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
                                                int cnt = grd.getLicenseCounters();
                                                HaspLogout();
                                                return cnt;
                                            }
                                            return -1; // ошибка!
                                        }
                                    }
                                }
                                else
                                {
                                    return -1;
                                }
                            }


                        }
                        else
                        {
                            return -1;
                        }

                    }
                    catch
                    {
                    }

                }
            }
            // Reached when the reader path throws, because the empty catch lets control fall
            // through to here.
            return -1;
        }

        /// <summary>
        /// Sends one command byte and reads a 4-byte reply, which BitConverter decodes in the
        /// machine's byte order; on a little-endian machine, bytes 05 00 00 00 give 5. No
        /// connection or any exception gives 0, not the -1 of the reader path.
        /// </summary>
        static int GetLicenseCounters_Network()
        {
            if (!NetConnect())
            {
                return 0;
            }
            // посылаем количество лицензий
            try
            {
                byte[] result = new byte[4];
                client.GetStream().Write(new byte[] { 0x6a }, 0, 1);
                client.GetStream().Read(result, 0, result.Length);
                return BitConverter.ToInt32(result, 0);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Gives 1 for a file licence, the server's value for a network key, or the reader's mask.
        /// Every failure, including a failed login or an exception, gives 0.
        /// </summary>
        public static int getAppMask()
        {
            if (useFileLic)
            {
                return 1;
            }
            else if (useNetworkHasp)
            {
                return GetAppMask_Network();
            }
            else
            {
                try
                {
                    if (useGuard || useRocket)
                    {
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
                            if (grd != null)
                            {
                                // There is no second login attempt here, so a failed login returns
                                // 0 at once.
                                if (grd.login())
                                {
                                    int code = grd.getHaspMask();
                                    HaspLogout();
                                    return code;
                                }
                                else
                                {
                                    return 0; // ошибка??
                                }
                            }
                            else
                            {
                                return 0;
                            }


                        }
                    }
                    else
                    {
                        return 0;
                    }

                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Uses the same exchange as GetLicenseCounters_Network with a different command byte: one
        /// byte out, four bytes in, read as an Int32, and 0 on no connection or error.
        /// </summary>
        static int GetAppMask_Network()
        {
            if (!NetConnect())
            {
                return 0;
            }
            try
            {
                byte[] result = new byte[4];
                client.GetStream().Write(new byte[] { 0x65 }, 0, 1);
                client.GetStream().Read(result, 0, result.Length);
                return BitConverter.ToInt32(result, 0);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// useFileLic is not tested here, so with a file licence and no network or reader flag,
        /// control reaches the HASP branch. Reader keys always give an empty string.
        /// </summary>
        public static string getFirmName()
        {
            if (useNetworkHasp)
            {
                return GetFirmName_Network();
            }
            else
            {
                try
                {
                    if (useGuard || useRocket)
                    {
                        return "";
                    }
                    else
                    {
                        Type fileType = null;
                        // When isl is true, the || short-circuits and hsp.Login is not called;
                        // otherwise Login must succeed or the method returns an empty string.
                        if (isl || hsp.Login())
                        {
                            // The HASP types are looked up by name in hsp.haspAssembly at run
                            // time, so the calls below go through reflection.
                            fileType = hsp.haspAssembly.GetType("Aladdin.HASP.HaspFile");
                            System.Reflection.MethodInfo mInfo;
                            // An empty parameter-type array selects the parameterless GetFile
                            // overload.
                            mInfo = hsp.haspAssembly.GetType("Aladdin.HASP.Hasp").GetMethod
                                (
                                "GetFile",
                                 new Type[0]
                                );
                            object file = mInfo.Invoke(hsp.hasp, null);
                            byte[] data = new byte[8];
                            int i = 0;
                            // Binds the (byte[], int, int) overload of Read; i only supplies the
                            // Int32 type.
                            mInfo = fileType.GetMethod("Read", new Type[]{ 
													data.GetType(),
												i.GetType(),
													i.GetType()});
                            // The first 8 bytes are a header, and bytes 4 to 7 hold nVK, the
                            // length of the text that follows.
                            mInfo.Invoke(file, new object[] { data, 0, 0x08 });
                            int nVK = BitConverter.ToInt32(data, 4);
                            // The file is read again from offset 0 with room for header plus text,
                            // then the header is dropped; for nVK = 12, 20 bytes are read and
                            // bytes 8 to 19 are copied into comment.
                            byte[] txt = new byte[nVK + 0x08];
                            mInfo.Invoke(file, new object[] { txt, 0, txt.Length });
                            byte[] comment = new byte[nVK];
                            Buffer.BlockCopy(txt, 8, comment, 0, comment.Length);
                            HaspLogout();
                            // Decoded with the system default code page, while the network path
                            // uses ASCII.
                            return Encoding.Default.GetString(comment);
                        }
                    }

                }
                catch
                {
                }
                return "";
            }
        }

        /// <summary>
        /// The reply is a one-byte length followed by that many ASCII bytes, so a name is at most
        /// 255 bytes. A failed connection returns a localised error text, not an empty string.
        /// </summary>
        static string GetFirmName_Network()
        {
            if (!NetConnect())
            {
                return Properties.CommonResource.cNetHaspConnectError;
            }
            try
            {
                client.GetStream().Write(new byte[] { 0x67 }, 0, 1);
                // At end of stream ReadByte gives -1, so the array allocation throws and the catch
                // returns an empty string.
                int l = client.GetStream().ReadByte();
                byte[] result = new byte[l];
                client.GetStream().Read(result, 0, result.Length);
                return Encoding.ASCII.GetString(result);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// For a file licence the code comes from the licence class and end date; a connected
        /// network key gives -1, and reader keys give their own code.
        /// </summary>
        public static int getKeyType()
        {
            if (useFileLic)
            {
                if (_license is cLicenseTemp)
                {
                    return 3; // временная
                }
                else if (_license is cLicenseTest)
                    return 12; // пробный ярлык
                else if (_license.Instance.EndDate.Year - DateTime.Today.Year > 3)
                {
                    // Only calendar years are compared. An end date four years after the current
                    // year gives 4, which is over 3, so code 2; three years ahead gives 3 and
                    // falls to code 3.
                    return 2; // постоянная
                }
                else
                {
                    return 3;  // годовая
                }
            }
            else if (useNetworkHasp && NetConnect())
            {
                // If NetConnect fails, this branch is skipped and control moves on to the reader
                // checks.
                return -1; // нет инфы о типе!
            }
            else if (useGuard || useRocket)
            {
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
                    // This method has no try/catch, so an exception from the reader reaches the
                    // caller.
                    if (grd.login())
                    {
                        int code = grd.getHaspType();
                        HaspLogout();
                        return code;
                    }
                    else
                    {
                        return -1; // ошибка??
                    }


                }
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Gives the ClientID of a file licence or the reader's KeyID, and an empty string for a
        /// connected network key or a failed login.
        /// </summary>
        public static string getKeyId()
        {
            if (useFileLic)
            {
                return _license.Instance.ClientID.ToString(); // получаем подписчика
            }
            else if (useNetworkHasp && NetConnect())
            {
                // As in getKeyType, a failed NetConnect falls through to the reader branch.
                return "";
            }
            else if (useGuard || useRocket)
            {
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
                        string code = grd.KeyID();
                        HaspLogout();
                        return code;
                    }
                    else
                    {
                        return ""; // ошибка??
                    }


                }
            }
            else
            {
                return "";
            }
        }
    }
}
