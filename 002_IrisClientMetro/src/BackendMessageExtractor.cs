/*
 * Turns the JSON and XML replies of a back-end service into the program's own objects: feature
 * lists, verify results, relay and service keys, server, tag and team lists, and status notices.
 * Each JSON parser reads a top-level numeric "result" and reads the payload only for 20200; the
 * verify, feature and error parsers instead join the "messages" strings into the caller's result
 * for any other code. Lookups mostly go through the private JsonObjectGetNamed helpers, which turn
 * any exception, including one from a null parent object, into null or a given default, so a
 * missing branch just leaves fields unset. Output goes into caller-owned lists and objects that
 * are appended to and never cleared, and parseTagsListInfo has to fill the tag list before
 * parseServerListInfo can give servers tag names. Parse failures are logged as warnings through
 * App.logManager rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Windows.Data.Json;
using System.Xml;
using System.IO;
using Windows.UI.Popups;

namespace IrisClientMetro
{
    /// <summary>
    /// Implements the function of parsing the message which back-end server returns for every management request.
    /// </summary>
    public class BackendMessageExtractor
    {
        // Define static variables
        public static object Result { get; set; }

        // Helper function
        static JsonArray JsonObjectGetNamedArray(JsonObject obj, string key)
        {
            JsonArray outPut;

            // get the results
            try
            {
                // GetNamedArray throws when the key is absent or holds another JSON type, and a
                // null obj throws here too; the catch turns every one of these into a null return,
                // so callers can chain lookups and test only the final value.
                outPut = obj.GetNamedArray(key);
            }
            catch (Exception)
            {
                return null;
            }

            return outPut;
        }

        static JsonObject JsonObjectGetNamedObject(JsonObject obj, string key)
        {
            JsonObject outPut;

            // get the results
            try
            {
                // Same pattern as the array helper: a missing key, a non-object value or a null
                // obj yields null, so asking a null "data" for "business_team" gives null instead
                // of throwing.
                outPut = obj.GetNamedObject(key);
            }
            catch (Exception)
            {
                return null;
            }

            return outPut;
        }

        static string JsonObjectGetNamedString(JsonObject obj, string key, string def)
        {
            // Returns def when the key is missing, when obj is null, or when the value is not a
            // JSON string; a numeric value such as "port": 8443 therefore gives def.
            string outPut = def;

            // get the results
            try
            {
                outPut = obj.GetNamedString(key);
            }
            catch (Exception)
            {
                return outPut;
            }

            return outPut;
        }

        static double JsonObjectGetNamedNumber(JsonObject obj, string key, double def)
        {
            // Returns def on any failure; callers cast the double, so a stored 20200.0 becomes
            // 20200 and a fractional value is truncated toward zero.
            double outPut = def;

            // get the results
            try
            {
                outPut = obj.GetNamedNumber(key);
            }
            catch (Exception)
            {
                return outPut;
            }

            return outPut;
        }

        static bool JsonObjectGetNamedBoolean(JsonObject obj, string key, bool def)
        {
            // Returns def on any failure, so a flag sent as a string or a number reads as def.
            bool outPut = def;

            // get the results
            try
            {
                outPut = obj.GetNamedBoolean(key);
            }
            catch (Exception)
            {
                return outPut;
            }

            return outPut;
        }

        // Feature
        public static void parseFeatureListInfo(string strJson, List<FeatureInfo> featureList, BEVerifyResult result)
        {
            // The whole parse is one try block: bad JSON, a non-object feature item or a
            // non-string message ends the parse with a logged warning, and features already added
            // to featureList stay there.
            try {
                JsonValue beResponse = JsonValue.Parse(strJson);
                // A missing "result" gives 0, which takes the default branch.
                result.StatusCode = (uint)JsonObjectGetNamedNumber(beResponse.GetObject(), "result", 0);

                switch (result.StatusCode) {
                    case 20200: {
                            // Records whether the list already held a feature whose code is
                            // exactly "tp" (case-sensitive), so the business_team fallback below
                            // adds one only when none came in.
                            bool tp_feature = false;
                            JsonObject data = JsonObjectGetNamedObject(beResponse.GetObject(), "data");
                            // If "data" is missing, data is null and this helper returns null too,
                            // so the loop is skipped rather than failing.
                            JsonArray features = JsonObjectGetNamedArray(data, "features");
                            if (features != null) {
                                foreach (JsonValue item in features) {
                                    JsonObject feature = item.GetObject();
                                    FeatureInfo f_item = new FeatureInfo();
                                    f_item.m_strCode = JsonObjectGetNamedString(feature, "code", "");
                                    f_item.m_strKind = JsonObjectGetNamedString(feature, "kind", "");
                                    // A feature without "time_left" gets Int32.MaxValue, widened
                                    // to long.
                                    f_item.m_nTimeLeft = (long)JsonObjectGetNamedNumber(feature, "time_left", Int32.MaxValue);
                                    if (f_item.m_strCode.Equals("tp")) {
                                        tp_feature = true;
                                    }

                                    featureList.Add(f_item);
                                }
                            }

                            // Example: features lists only "abc", and business_team has
                            // enabled_seat true and time_left 30; featureList then gets a second
                            // entry with code "tp", kind "manually" and time left 30. Without
                            // enabled_seat true, nothing is added.
                            if (!tp_feature) { //For New structure 
                                JsonObject business_team = JsonObjectGetNamedObject(data, "business_team");
                                if (business_team != null) {
                                    bool enable_seat = JsonObjectGetNamedBoolean(business_team, "enabled_seat", false);
                                    if (enable_seat) {
                                        FeatureInfo f_item = new FeatureInfo();
                                        f_item.m_strCode = "tp";
                                        f_item.m_strKind = "manually";
                                        f_item.m_nTimeLeft = (long)JsonObjectGetNamedNumber(business_team,"time_left", Int32.MaxValue);

                                        featureList.Add(f_item);
                                    }
                                }
                            }
                        } break;
                    default: {  //Error 
                            JsonArray messages = JsonObjectGetNamedArray(beResponse.GetObject(), "messages");
                            if (messages != null) {
                                foreach (JsonValue item in messages) {
                                    // Messages are joined with CRLF: with Error empty, ["a","b"]
                                    // gives "a\r\nb"; if Error already held text, the first new
                                    // message goes after a CRLF.
                                    if (result.Error != "")
                                        result.Error += "\r\n";
                                    result.Error += item.GetString();
                                }
                            }
                        } break;
                }
            } catch (Exception exp) {
                App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, String.Format("parseFeatureListInfo error: "), exp);
            }
        }

        // Error Message
        public static string ParseErrorCodeMessage(String strMsg) {
            // Returns the text of the last element named error, matched case-insensitively, or an
            // empty string when there is none; "<r><Error>Bad token</Error></r>" gives "Bad
            // token".
            string DetailError = "";
            XmlReaderSettings settings = new XmlReaderSettings();
            // Ignoring DTDs lets a document with a DOCTYPE be read instead of being rejected under
            // the reader's default Prohibit setting.
            settings.DtdProcessing = DtdProcessing.Ignore;
            using (XmlReader xmlReader = XmlReader.Create(new StringReader(strMsg), settings))
            {
                while (true) {
                    bool bRead = false;
                    try {
                        // A read failure is logged and leaves bRead false, which ends the loop and
                        // returns whatever text was found before the bad input.
                        bRead = xmlReader.Read();
                    } catch (Exception exp) {
                        App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, String.Format("parseErrorCodeMessage error: "), exp);
                    }

                    if (!bRead) break;

                    switch (xmlReader.NodeType) {
                        case XmlNodeType.Element:
                            {
                                if (xmlReader.Name.ToUpperInvariant() == "ERROR") {
                                    try {
                                        // Steps to the node right after the start tag; only a text
                                        // node is taken, so an empty error element or one holding
                                        // a nested element leaves DetailError unchanged. The outer
                                        // Read then moves past that text node.
                                        xmlReader.Read();
                                    } catch (Exception exp) {
                                        App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, String.Format("parseErrorCodeMessage error: "), exp);
                                    }
                                    if (xmlReader.NodeType == XmlNodeType.Text)
                                        DetailError = xmlReader.Value;
                                }
                            }
                            break;
                    }
                }
            }
            return DetailError;
        }

        // Parse an device response to the verify request
        public static string ParseVerifyJson(string strJson, BEVerifyResult result)
        {
            string DetailError = "";
            try {
                JsonValue beResponse = JsonValue.Parse(strJson);
                // A missing "result" keeps the StatusCode the caller had already set rather than
                // resetting it to 0.
                result.StatusCode = (uint)JsonObjectGetNamedNumber(beResponse.GetObject(), "result", result.StatusCode);
                switch (result.StatusCode) {
                    case 20200: {
                            JsonObject data = JsonObjectGetNamedObject(beResponse.GetObject(), "data");
                            if (data != null) {
                                JsonObject user = JsonObjectGetNamedObject(data, "user");
                                // The reply's 20200 is refined by the user's activated flag: true
                                // keeps 20200, false or absent changes it to 20201. Without data
                                // or user, the status stays 20200 and AuthToken is not touched.
                                if (user != null) {
                                    //Auth Token
                                    if (JsonObjectGetNamedBoolean(user, "activated", false)) {
                                        result.StatusCode = 20200;
                                    } else {
                                        result.StatusCode = 20201;
                                    }
                                    // AuthToken becomes an empty string when the user object has
                                    // no "auth_token".
                                    result.AuthToken = JsonObjectGetNamedString(user, "auth_token", "");
                                }
                            }

                            JsonObject commands = JsonObjectGetNamedObject(beResponse.GetObject(), "commands");
                            if (commands != null) {
                                // Api Tracking
                                bool api_tracking = JsonObjectGetNamedBoolean(commands, "api_tracking", false);                                
                                // Force Logoff
                                bool force_logoff = JsonObjectGetNamedBoolean(commands, "force_logoff", false);
                            }

                            // An empty or absent notifications array leaves NotificationText as it
                            // was; a first item without "text" sets it to an empty string.
                            JsonArray notifications = JsonObjectGetNamedArray(beResponse.GetObject(), "notifications");
                            if (notifications != null) {
                                foreach (JsonValue item in notifications) {
                                    JsonObject notification = item.GetObject();
                                    result.NotificationText = JsonObjectGetNamedString(notification, "text", "");                                    
                                    break;     // only copy the first message, currently not use translation
                                }
                            }
                        }
                        break;
                    default: {  // error
                            // Same CRLF joining of "messages" into result.Error as in
                            // parseFeatureListInfo.
                            JsonArray messages = JsonObjectGetNamedArray(beResponse.GetObject(), "messages");
                            if (messages != null) {
                                foreach (JsonValue item in messages) {
                                    if (result.Error != "")
                                        result.Error += "\r\n";
                                    result.Error += item.GetString();
                                }
                            }
                        }
                        break;
                }
            } catch (Exception exp) {
                App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, String.Format("ParseVerifyJson error: "), exp);
            }
            return DetailError;
        }

        public static void ParseErrorMessageJson(string strJson, BEVerifyResult result)
        {
            // For replies whose payload is not needed: 20200 leaves result.Error alone, while any
            // other code, including a status kept from the caller when "result" is missing,
            // appends the "messages" strings to result.Error.
            try {
                JsonValue beResponse = JsonValue.Parse(strJson);
                result.StatusCode = (uint)JsonObjectGetNamedNumber(beResponse.GetObject(), "result", result.StatusCode);
                switch (result.StatusCode) {
                    case 20200:
                        break;
                    default: {  // error
                            JsonArray messages = JsonObjectGetNamedArray(beResponse.GetObject(), "messages");
                            if (messages != null) {
                                foreach (JsonValue item in messages) {
                                    if (result.Error != "")
                                        result.Error += "\r\n";
                                    result.Error += item.GetString();
                                }
                            }
                        }
                        break;
                }
            } catch (Exception exp) {
                App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, String.Format("ParseAccountCreateJson error: "), exp);
            }
        }

        public static StreamerInfo parseRelayInfo(String strJson)
        {
            // Always returns a new StreamerInfo; its fields are set only for result 20200 with
            // data.relay_info present, otherwise they keep the values the StreamerInfo constructor
            // gives them.
            StreamerInfo info = new StreamerInfo();
            try {
                JsonValue beResponse = JsonValue.Parse(strJson);
                uint result = (uint)JsonObjectGetNamedNumber(beResponse.GetObject(), "result", 0);
                switch (result) {
                    case 20200: {
                            JsonObject data = JsonObjectGetNamedObject(beResponse.GetObject(), "data");
                            if (data != null) {
                                JsonObject relayInfo = JsonObjectGetNamedObject(data, "relay_info");
                                if (relayInfo != null) {
                                    info.s_key = JsonObjectGetNamedString(relayInfo, "relay_key_src", "");
                                    info.relayAddress = JsonObjectGetNamedString(relayInfo, "fqdn", "");
                                    // The host prefers "fqdn" and falls back to "ip_addr" when
                                    // fqdn is missing or empty.
                                    if(info.relayAddress == "") info.relayAddress = JsonObjectGetNamedString(relayInfo, "ip_addr", "");
                                    // The port is tried as a string first; a numeric port makes
                                    // that read return "", so it is re-read as a number: "port":
                                    // 8443 gives "8443", and no port at all gives "443".
                                    info.relayPort = JsonObjectGetNamedString(relayInfo, "port", "");
                                    if (info.relayPort == "") info.relayPort = Convert.ToString((int)JsonObjectGetNamedNumber(relayInfo, "port", 443));
                                }
                            }
                        } break;
                }
            } catch (Exception exp) {
                App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, String.Format("parseRelayInfo error: "), exp);
            }
            return info;
        }

        public static StreamerInfo parseServiceInfo(String strJson)
        {
            // Reads data.service_token: the credential from its "info" object into s_key, and
            // "spid" and "dev_uuid" from its "server" object; either part may be missing without
            // affecting the other.
            StreamerInfo info = new StreamerInfo();
            try {
                JsonValue beResponse = JsonValue.Parse(strJson);
                uint result = (uint)JsonObjectGetNamedNumber(beResponse.GetObject(), "result", 0);
                switch (result) {
                    case 20200: {
                            JsonObject data = JsonObjectGetNamedObject(beResponse.GetObject(), "data");
                            if (data != null) {
                                JsonObject token = JsonObjectGetNamedObject(data, "service_token");
                                if (token != null) {

                                    JsonObject s_info = JsonObjectGetNamedObject(token, "info");
                                    if (s_info != null) {
                                        info.s_key = JsonObjectGetNamedString(s_info, "credential", "");
                                    }

                                    //Detect the SPID
                                    JsonObject s_info2 = JsonObjectGetNamedObject(token, "server");
                                    if (s_info2 != null) {
                                        info.s_spid  = JsonObjectGetNamedString(s_info2, "spid", "");
                                        info.uuid = JsonObjectGetNamedString(s_info2, "dev_uuid", "");
                                    }
                                }
                            }
                        } break;
                }
            } catch (Exception exp) {
                App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, String.Format("parseRelayInfo error: "), exp);
            }
            return info;
        }

        public static StreamerInfo parseSRSServiceToken(String strJson)
        {
            // s_key is set from service_token.token only when service_token.status is true; a
            // false or missing status leaves it unset.
            StreamerInfo info = new StreamerInfo();
            try {
                JsonValue beResponse = JsonValue.Parse(strJson);
                uint result = (uint)JsonObjectGetNamedNumber(beResponse.GetObject(), "result", 0);
                switch (result) {
                    case 20200: {
                            JsonObject data = JsonObjectGetNamedObject(beResponse.GetObject(), "data");
                            if (data != null) {
                                JsonObject token = JsonObjectGetNamedObject(data, "service_token");
                                if (token != null && JsonObjectGetNamedBoolean(token, "status", false)) {
                                    info.s_key = JsonObjectGetNamedString(token, "token", ""); 
                                }
                            }
                        } break;
                }
            } catch (Exception exp) {
                App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, String.Format("parseRelayInfo error: "), exp);
            }
            return info;
        }

        private static void GetServers(JsonObject data, bool share, List<StreamerInfo> streamerList, List<TagInfo> tagList)
        {
            // Builds one StreamerInfo per entry of "shared_servers" (share true) or "servers"
            // (share false) and appends it to streamerList. The array is read with GetNamedArray
            // directly, so a missing array throws, is logged and adds nothing; an exception on one
            // server drops that server and every one after it, while those already appended stay.
            ContactInfo info = null;
            try {
                // Get the servers array
                JsonArray servers;
                if (share) {
                    servers = data.GetObject().GetNamedArray("shared_servers");
                } else {
                    servers = data.GetObject().GetNamedArray("servers");
                }

                foreach (JsonValue item in servers) {
                    JsonObject server = item.GetObject();
                    StreamerInfo PushValue = new StreamerInfo();
                    PushValue.share = share;
                    PushValue.name = JsonObjectGetNamedString(server, "name", "");
                    PushValue.uuid = JsonObjectGetNamedString(server, "dev_uuid", "");
                    PushValue.version = JsonObjectGetNamedString(server, "version", "");
                    // Missing "os" defaults to 5 and missing "capability" to 0; extra_info below
                    // may replace both.
                    PushValue.os = (int)JsonObjectGetNamedNumber(server, "os", 5 /*OS_SERVER*/);
                    PushValue.capability = (uint)JsonObjectGetNamedNumber(server, "capability", 0);
                    // This calls JsonObject directly instead of a helper, so an exception here is
                    // caught only by the outer try and ends the whole loop.
                    PushValue.isOnLine = server.GetNamedBoolean("online", false);
                    // Only shared servers get "spid" and "share_token"; for the user's own servers
                    // these fields stay at their defaults.
                    if (share) {
                        PushValue.s_spid = JsonObjectGetNamedString(server, "spid", "");
                        PushValue.s_token = JsonObjectGetNamedString(server, "share_token", "");
                    }

                    // Tag
                    JsonArray tag_ids = JsonObjectGetNamedArray(server, "tag_ids");
                    // Takes the first tag id found in tagList: with tag_ids [7, 3] and tagList
                    // holding only id 3 named "Lab", 7 is skipped and the server gets tag 3 and
                    // name "Lab". Ids absent from tagList are ignored, so tagList must be filled
                    // first.
                    if (tag_ids != null) {
                        foreach (JsonValue tagItem in tag_ids) {
                            // Numbers are truncated to int before comparing with TagInfo.id.
                            int tagID = (int)tagItem.GetNumber();
                            for (int i = 0; i <= tagList.Count - 1; i++) {
                                if (tagID == tagList[i].id) {
                                    PushValue.tag_id = tagID;
                                    PushValue.tag_name = tagList[i].name;
                                    break;
                                }
                            }
                            // Stops scanning further tag ids once one has resolved to a positive
                            // id.
                            if (PushValue.tag_id > 0) break;
                        }
                    }

                    // Relay Interface
                    JsonObject tRelayObj = JsonObjectGetNamedObject(server, "relay_interface");
                    // The relay route is added to contactLists before any network interface, as a
                    // non-P2P, non-wireless contact named "Relay".
                    if (tRelayObj != null) {
                        //Relay information
                        PushValue.relayAddress = JsonObjectGetNamedString(tRelayObj, "fqdn", "");
                        // A missing port becomes "0"; the ContactInfo below copies the same
                        // address, port and key.
                        PushValue.relayPort = Convert.ToString((int)JsonObjectGetNamedNumber(tRelayObj, "port", 0));
                        PushValue.key = JsonObjectGetNamedString(tRelayObj, "relay_key_src", "");

                        info = new ContactInfo();
                        info.IsWireless = false;
                        info.IsP2P = false;
                        info.address = PushValue.relayAddress;
                        info.port = Convert.ToString(PushValue.relayPort);
                        info.name = "Relay";
                        info.key = PushValue.key;

                        PushValue.contactLists.Add(info);
                    }

                    // Network Interface Array
                    JsonArray networks = JsonObjectGetNamedArray(server, "network_interfaces");
                    // Every interface except kind LOCALRELAY, in any case, becomes a P2P contact,
                    // in array order after the relay entry.
                    if (networks != null) {
                        // Add all the p2p information
                        foreach (JsonValue interfaceItem in networks) {
                            JsonObject interface1 = interfaceItem.GetObject();

                            // Read the interface and add it
                            string kind = JsonObjectGetNamedString(interface1, "kind", "");
                            if (kind.ToUpperInvariant() != "LOCALRELAY") {
                                info = new ContactInfo();
                                info.IsP2P = true;
                                // Kinds WLAN and WIFI, in any case, mark the contact wireless;
                                // other kinds leave IsWireless at the ContactInfo default.
                                if (kind.ToUpperInvariant() == "WLAN" || kind.ToUpperInvariant() == "WIFI")          // For the future server change
                                    info.IsWireless = true;
                                info.address = JsonObjectGetNamedString(interface1, "ip_addr", "");
                                // A missing port becomes "0".
                                info.port = Convert.ToString((int)JsonObjectGetNamedNumber(interface1, "port", 0));
                                info.name = JsonObjectGetNamedString(interface1, "name", "");
                                info.key = JsonObjectGetNamedString(interface1, "key", "");
                                info.macAddr = JsonObjectGetNamedString(interface1, "mac_addr", "");

                                PushValue.contactLists.Add(info);
                            }
                        }
                    }

                    // Extra Information
                    JsonObject extra = JsonObjectGetNamedObject(server, "extra_info");
                    if (extra != null) {
                        // When extra_info exists, its values override the top-level ones; a key
                        // missing from it keeps the top-level value.
                        PushValue.os = (int)JsonObjectGetNamedNumber(extra, "os", PushValue.os);
                        // force_auth is set only when extra_info exists, and then defaults to 0 if
                        // the key is missing.
                        PushValue.force_auth = (int)JsonObjectGetNamedNumber(extra, "force_auth", 0);
                        PushValue.capability = (uint)JsonObjectGetNamedNumber(extra, "capability", PushValue.capability);
                    }

                    // The server is appended only after all its parts are read, so a server whose
                    // parse threw is not in the list.
                    streamerList.Add(PushValue);
                }
            } catch (Exception exp) {
                App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, String.Format("parseServerListInfo error: "), exp);
            }
        }

        // Parse the server list information on the Device
        public static void parseServerListInfo(string strJson, List<StreamerInfo> streamerList, List<TagInfo> tagList)
        {
            // Appends shared servers first, then the user's own servers, to streamerList; the list
            // is not cleared, so a repeated call appends the same servers again.
            try {
                JsonValue beResponse = JsonValue.Parse(strJson);
                // Uses JsonObject's default-value overload directly, so a missing "result" reads
                // as 0, while a missing "data" makes GetNamedObject throw, which is logged and
                // adds no servers.
                uint result = (uint)beResponse.GetObject().GetNamedNumber("result", 0);
                switch (result) {
                    case 20200: {
                            JsonObject data = beResponse.GetObject().GetNamedObject("data");

                            // Get Servers
                            GetServers(data, true, streamerList, tagList);
                            GetServers(data, false, streamerList, tagList);
                        }
                        break;

                    default: {

                        }
                        break;
                }
            } catch (Exception exp) {
                App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, String.Format("parseServerListInfo error: "), exp);
            }
        }

        public static void parseTagsListInfo(string strJson, List<TagInfo> tagList)
        {
            // Appends one TagInfo per tag with a nonzero "tag_id"; a tag without one reads as 0
            // and is skipped. Existing entries of tagList are kept.
            try {
                JsonValue beResponse = JsonValue.Parse(strJson);
                uint result = (uint)JsonObjectGetNamedNumber(beResponse.GetObject(), "result", 0);
                switch (result) {
                    case 20200: {
                            JsonObject data = JsonObjectGetNamedObject(beResponse.GetObject(), "data");
                            if (data != null) {
                                JsonArray tags= JsonObjectGetNamedArray(data, "tags");
                                if (tags != null) {
                                    foreach (JsonValue item in tags) {
                                        // GetObject sits outside the inner try, so a tag entry
                                        // that is not an object ends the loop with a logged
                                        // warning, while an error inside the inner try skips just
                                        // that tag without logging.
                                        JsonObject tag = item.GetObject();
                                        TagInfo tagItem = new TagInfo();
                                        try {
                                            // Tag ids are truncated to int, matching how
                                            // GetServers reads a server's tag ids.
                                            tagItem.id = (int)JsonObjectGetNamedNumber(tag, "tag_id", 0);
                                            if (tagItem.id == 0) continue;
                                            tagItem.name = JsonObjectGetNamedString(tag, "tag_name", "");
                                            tagList.Add(tagItem);
                                        } catch (Exception) { }
                                    }
                                }
                            }
                        }
                        break;

                    default: {

                        }
                        break;
                }
            } catch (Exception exp) {
                App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, String.Format("parseTagsListInfo error: "), exp);
            }
        }


        public static void parseTeamsListInfo(string strJson, TeamsInfo TeamsInfo)
        {
            // Adds up to two TeamInfo entries to TeamsInfo.teamInfo, the business team and then
            // the support team. An entry is added whenever the team object exists, even when its
            // id is missing or not positive; such an entry has none of its fields set here.
            try {
                JsonValue beResponse = JsonValue.Parse(strJson);
                JsonObject js_team = null;
                TeamInfo teamData = null;
                uint result = (uint)JsonObjectGetNamedNumber(beResponse.GetObject(), "result", 0);
                switch (result) {
                    case 20200: {
                            JsonObject data = JsonObjectGetNamedObject(beResponse.GetObject(), "data");
                            if (data != null) {
                                //Business Team
                                js_team = JsonObjectGetNamedObject(data, "business_team");
                                if (js_team != null) {
                                    teamData = new TeamInfo();
                                    try {
                                        int id = (int)JsonObjectGetNamedNumber(js_team, "id", 0);
                                        if (id > 0) {
                                            teamData.id = Convert.ToString(id);
                                            teamData.name = JsonObjectGetNamedString(js_team, "name", "");
                                            teamData.owner = JsonObjectGetNamedString(js_team, "owner", "");
                                            // time_left defaults to Int32.MaxValue, so a team
                                            // without it counts as having time left.
                                            teamData.nTimeLeft = (int)JsonObjectGetNamedNumber(js_team, "time_left", Int32.MaxValue);
                                            JsonObject jsonUser = JsonObjectGetNamedObject(js_team, "user");
                                            if (jsonUser != null) {
                                                teamData.user_role = JsonObjectGetNamedString(jsonUser, "role", "");
                                                teamData.user_status = JsonObjectGetNamedBoolean(jsonUser, "status", false);
                                            }
                                            // stb_permission is only ever set to true here and
                                            // only from the business team: it needs the user's
                                            // status true and time_left above 0, so time_left 0
                                            // leaves it as it was.
                                            if (teamData.user_status && teamData.nTimeLeft > 0) {
                                                TeamsInfo.stb_permission = true;
                                            }
                                                                                       
                                        }
                                        TeamsInfo.teamInfo.Add(teamData);
                                        
                                    } catch (Exception) { }
                                }

                                //Support Team
                                js_team = JsonObjectGetNamedObject(data, "support_team");
                                // The support team is read the same way but never affects
                                // stb_permission.
                                if (js_team != null) {
                                    teamData = new TeamInfo();
                                    try {
                                        int id = (int)JsonObjectGetNamedNumber(js_team, "id", 0);
                                        if (id > 0) {
                                            teamData.id = Convert.ToString(id);
                                            teamData.name = JsonObjectGetNamedString(js_team, "name", "");
                                            teamData.owner = JsonObjectGetNamedString(js_team, "owner", "");
                                            teamData.nTimeLeft = (int)JsonObjectGetNamedNumber(js_team, "time_left", Int32.MaxValue);
                                            JsonObject jsonUser = JsonObjectGetNamedObject(js_team, "user");
                                            if (jsonUser != null) {
                                                teamData.user_role = JsonObjectGetNamedString(jsonUser, "role", "");
                                                teamData.user_status = JsonObjectGetNamedBoolean(jsonUser, "status", false);
                                            }
                                        }
                                        TeamsInfo.teamInfo.Add(teamData);
                                    } catch (Exception) { }
                                }
                            }
                        }
                        break;

                    default: {

                        }
                        break;
                }
            } catch (Exception exp) {
                App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, String.Format("parseTeamsListInfo error: "), exp);
            }
        }

        // This method parses the device status reponse
        public static bool parseBEStatus(string InputXml, ref BEStatusResult beStatus)
        {
            // Returns false for null or empty input, otherwise whether the XML was read to its
            // end; beStatus fields are filled as their nodes are met, so a document that fails
            // midway still leaves the earlier values set.
            bool retVal = true;

            if (string.IsNullOrEmpty(InputXml))
            {
                retVal = false;
            }
            else
            {
                // Holds the names of open elements, so a text node can be matched to the element
                // that directly contains it.
                Stack<string> elementStack = new Stack<string>();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Ignore;

                using (XmlReader xmlReader = XmlReader.Create(new StringReader(InputXml), settings))
                {
                    while (true)
                    {
                        try
                        {
                            retVal = xmlReader.Read();
                        }
                        catch (Exception exp)
                        {
                            App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, String.Format("parseBEStatus error: "), exp);
                        }

                        if (!retVal) break;

                        switch (xmlReader.NodeType)
                        {
                            case XmlNodeType.Element:
                                {
                                    // Pushed before the name switch so every start tag is tracked,
                                    // not only INFO.
                                    elementStack.Push(xmlReader.Name);
                                    String elementName = xmlReader.Name.ToUpperInvariant();
                                    switch (elementName)
                                    {
                                        case "INFO":
                                            {
                                                // handle attributes
                                                if (xmlReader.HasAttributes)
                                                {
                                                    // Attribute names on INFO are matched
                                                    // case-insensitively; <info kind="x" no="12"> sets
                                                    // Kind to "x" and Number to "12", and other
                                                    // attributes are skipped.
                                                    while (xmlReader.MoveToNextAttribute())
                                                    {
                                                        if (xmlReader.Name.ToUpperInvariant() == "KIND")
                                                            beStatus.Kind = xmlReader.Value;
                                                        else if (xmlReader.Name.ToUpperInvariant() == "NO")
                                                            beStatus.Number = xmlReader.Value;
                                                        else if (xmlReader.Name.ToUpperInvariant() == "SEVERITY")
                                                            beStatus.Severity = xmlReader.Value;
                                                        else if (xmlReader.Name.ToUpperInvariant() == "UNTIL")
                                                            beStatus.Until = xmlReader.Value;
                                                    }
                                                    
                                                }
                                            }
                                            break;
                                    }
                                }
                                break;

                            case XmlNodeType.Text:
                                {
                                    // Text directly inside INFO or TEXT becomes NotificationText
                                    // and text inside LINK becomes URL; when several match, the
                                    // last one in document order wins.
                                    string elementName = elementStack.Peek().ToUpperInvariant();
                                    switch (elementName)
                                    {
                                        case "INFO":
                                            {
                                                beStatus.NotificationText = xmlReader.Value;
                                            }
                                            break;
                                        case "TEXT":
                                            {
                                                beStatus.NotificationText = xmlReader.Value;
                                            }
                                            break;
                                        case "LINK":
                                            {
                                                beStatus.URL = xmlReader.Value;
                                            }
                                            break;
                                    }
                                }
                                break;

                            case XmlNodeType.EndElement:
                                {
                                    // Removes the name pushed for the matching start tag.
                                    elementStack.Pop();
                                }
                                break;
                        }
                    }
                    // The loop ends at the end of the document and also after a logged read
                    // error; only a document read to its end counts as parsed.
                    retVal = (xmlReader.ReadState == ReadState.EndOfFile);
                }
            }

            return retVal;
        }
    }
}
