/*
 * Gets license day counts: one from a locally computed date difference, and two from a server that
 * gets a one-byte command over a shared TcpClient and replies with a 4-byte integer. Both network
 * queries call NetConnect first and return 0 if it reports failure.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Windows;
using Guardant;

namespace ARM
{
    public static partial class CheckHasp
    {
        /// <summary>
        /// Shared by both network queries, which touch it only after NetConnect returns true.
        /// </summary>
        private static TcpClient client = null;


        public static int CheckTechEndExpiration()
        {

            // Example: an end date two days ahead gives 2, and yesterday gives -1.
            int days = (getTechEndDate().Date - DateTime.Today).Days;

            if (days<0)
            {
                return days;
            }
            return days;
        }

        private static int CheckHaspTimeExpiration_Network()
        {
            if (!NetConnect())
                return 0;

            try
            {
                byte[] result = new byte[4];
                client.GetStream().Write(new byte[] { 102 /* f */}, 0, 1);
                client.GetStream().Read(result, 0, result.Length);

                // The reply is decoded in this machine's byte order.
                return BitConverter.ToInt32(result, 0);
            }
            catch
            {
                return 0;
            }
        }

        private static int GetTechEndExpiration_Network()
        {
            if (!NetConnect())
                return 0;

            try
            {
                byte[] result = new byte[4];
                client.GetStream().Write(new byte[] { 108 /* l */}, 0, 1); 
                client.GetStream().Read(result, 0, result.Length);

                return BitConverter.ToInt32(result, 0);
            }
            catch
            {
                // Unlike a failed connection, which returns 0, a failed exchange returns this
                // value.
                return -1000000;
            }
        }

    }
}
