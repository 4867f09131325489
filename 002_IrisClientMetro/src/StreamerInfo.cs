/*
 * Plain data holders for streamers, their contact addresses, wake-up entries, teams, tags, account
 * forms, features, purchases and notifications. Fields are public and set directly by callers;
 * constructors only give lists and some strings their starting values. Several classes offer a
 * Dispose method that resets fields to empty or zero values rather than releasing resources.
 */
using System;
using System.Collections.Generic;

namespace IrisClientMetro
{
    public class TagInfo
    {
        public int id;
        public string name = "";
    }
    
    public class ContactInfo
    {
        public string key = "";
        public string address = "";
        /// <summary>
        /// The port is kept as a string and defaults to "6783" when not filled in.
        /// </summary>
        public string port = "6783";
        public string name = "";
        public string macAddr = "";

        public bool IsP2P;
        public bool IsWireless;
    }

    public class WakeUpInfo
    {
        public string vendor = "";
        public string status = "";
        public string wakeup = "";
    }

    public class TeamsInfo
    {
        public List<TeamInfo> teamInfo;
        public bool stb_permission;

        public TeamsInfo()
        {
            // The list starts empty, never null, so callers can add teams directly.
            teamInfo = new List<TeamInfo>();
        }
    }

    public class TeamInfo
    {
        public string id = "";
        public string name = "";
        /// <summary>
        /// Time left appears twice, as text and as an integer; nothing here keeps the two in step.
        /// </summary>
        public string time_left = "";
        public string owner = "";
        public string user_role = "";
        public bool user_status;
        public int nTimeLeft;
    }

    public class StreamerInfo
    {
        public string uuid;	//16bytes.
        public string key;
        public string name;	//Maximum 30 chars;	The last character cannot be a white space.        
        public string relayAddress;
        public string relayPort;
        public string macAddress;

        public string version;	//End with '\0'
        public int os;
        public UInt32 capability;
        public int force_auth;//0: Don't request OSC pinging for remote auth, 1: Request OSC pinging for remote auth
        public byte[] pwdHash;

        public List<ContactInfo> contactLists;

        public bool remotewake;
        public List<WakeUpInfo> wakeUpLists;
        public int resolutionIndex;		//Resolution index on loing.
        public bool isOnLine;

        public ControlMsg ctrlMsg;
        public CommandMsgHdr cmdMsg;
        public FileInfo fileInfo;
		
        // For Quickconnect
        public bool share;
        public string s_token;		// access_token
        public string s_spid;
        public string s_key;

        // For Tag
        public int tag_id;
        public string tag_name;
        public string osc_domain;
        public string osc_user;
        public string osc_pwd;
        public string osc_personalCode;

        public StreamerInfo()
        {
            contactLists = new List<ContactInfo>();
            wakeUpLists = new List<WakeUpInfo>();
            // Only relayAddress gets an empty-string start; the other strings stay null until
            // assigned.
            relayAddress = "";
        }

        //Because we don't support efficient way to call delete; destructor. then use function.
        public void Dispose()
        {
            // Resets identity, relay, version, capability, s_spid, s_key and tag fields and sets
            // contactLists to null; wakeUpLists, pwdHash, s_token, the osc fields and the flags
            // keep their values.
            uuid = "";
            key = "";
            name = "";
            relayAddress = "";
            relayPort = "";
            macAddress = "";
            version = "";
            capability = 0;
            s_spid = "";
            s_key = "";
            tag_id = 0;
            tag_name = "";
            contactLists = null;
        }

        /// <summary>
        /// True when at least one contact is both P2P and wired, e.g. a wireless P2P contact plus a
        /// wired non-P2P contact gives false. It reads contactLists, so it throws
        /// NullReferenceException after Dispose.
        /// </summary>
        public bool supportWakeOnLAN
        {
            get
            {
                foreach (ContactInfo address in contactLists)
                    if (address.IsP2P && !address.IsWireless)
                        return true;

                return false;
            }
        }
    }

    public class CreateAccountInfo
    {
        public string account;
        public string password;
        public string confirmationPassword;

        public CreateAccountInfo()
        {
            account = "";        
            password = "";
            confirmationPassword = "";        
        }

        /// <summary>
        /// Puts the object back to its constructed state.
        /// </summary>
        public void Dispose()
        {
            account = "";
            password = "";
            confirmationPassword = "";  
        }
    }

    public class ForgetPasswordInfo
    {
        public string account;

        public ForgetPasswordInfo()
        {
            account = "";
        }

        public void Dispose()
        {
            account = "";
        }
    }

    public class FeatureInfo
    {
        public string m_strCode;
        public string m_strKind;
        public Int64 m_nTimeLeft;

        public FeatureInfo( )
        {
            m_strCode = "";
            m_strKind = "";
            m_nTimeLeft = 0;
        }

        public void Dispose()
        {
            m_strCode = "";
            m_strKind = "";
            m_nTimeLeft = 0;
        }
    }

    public class PurchaseInfo
    {
        public string m_strType = ""; //streamer or viewer
        public string m_strSKU = "";
        /// <summary>
        /// Price and currency start as a fixed default that holds until a caller overwrites them.
        /// </summary>
        public string m_strPrice = "0.99";
        public string m_strCurrency = "USD";
        public string m_strTimestamp = "";
        public string m_strTransaction = "";
        public string m_strReceipt = "";
        /// <summary>
        /// Default platform description string; callers may replace it.
        /// </summary>
        public string m_strInfo = "store=ms,device=2,os=win8,osver=8.0";//defalut value info.        
    }
    public class NotificationContent
    {
        public string m_strText = "";
        /// <summary>
        /// False until a caller marks the notification as shown.
        /// </summary>
        public bool IsShown = false;
    }
}
