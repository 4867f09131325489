/*
 * Holds credentials for reaching a streamer in one of two forms: a password hash, given directly
 * or computed from a password string by IRISUtil.ComputeHash, or an OSC domain, user name,
 * password and optional personal code.
 */
using System;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace IrisClientMetro
{
    public class StreamerSecurityCode
    {
        public string password = "";
        public int force_auth;//0: Don't request OSC pinging for remote auth, 1: Request OSC pinging for remote auth
        public byte[] pwdHash;
        public string domain = "";
        public string username = "";
        public string personalcode = "";

        public StreamerSecurityCode(byte[] szPassword)
        {
            pwdHash = szPassword;
        }

        public StreamerSecurityCode(String strPassword)
        {
            pwdHash = IRISUtil.ComputeHash(strPassword);
        }

        /// <summary>
        /// pwdHash stays null and force_auth stays 0 on this path.
        /// </summary>
        public StreamerSecurityCode(string strOSCDomain, string strOSCUserName, string strOSCPassword, string strPersonalCode="")
        {
            domain = strOSCDomain;
            username = strOSCUserName;
            password = strOSCPassword;
            personalcode = strPersonalCode;
        }
    }
}
