namespace IrisClientMetro {
    public class BEVerifyResult {
        /// <summary>
        /// Every string field starts as an empty string, not null, so reading any string property
        /// that was never set returns "" and callers can use it without a null check.
        /// </summary>
        private string m_strError = "";
        /// <summary>
        /// This field has no initializer, so StatusCode reads as zero until a caller assigns it.
        /// </summary>
        private uint m_StatusCode;
        private string m_strKind = "";
        private string m_strNumber = "";
        private string m_strSeverity = "";
        private string m_strUntil = "";
        private string m_strText = "";
        private string m_strURL = "";
        private string m_strAuthToken = "";

        public BEVerifyResult() {
        }

        public uint StatusCode {
            get { return m_StatusCode; }
            set { m_StatusCode = value; }
        }

        public string Error {
            get { return m_strError; }
            set { m_strError = value; }
        }

        public string Kind {
            get { return m_strKind; }
            set { m_strKind = value; }
        }

        public string Number {
            get { return m_strNumber; }
            set { m_strNumber = value; }
        }

        public string Severity {
            get { return m_strSeverity; }
            set { m_strSeverity = value; }
        }

        public string Until {
            get { return m_strUntil; }
            set { m_strUntil = value; }
        }

        /// <summary>
        /// NotificationText reads and writes m_strText, so the property and its field have
        /// different names.
        /// </summary>
        public string NotificationText {
            get { return m_strText; }
            set { m_strText = value; }
        }

        public string URL {
            get { return m_strURL; }
            set { m_strURL = value; }
        }

        public string AuthToken {
            get { return m_strAuthToken; }
            set { m_strAuthToken = value; }
        }
    }


    /// <summary>
    /// BEStatusResult adds no members of its own. It inherits every property and its empty or zero
    /// defaults, so any code that takes a BEVerifyResult also accepts it.
    /// </summary>
    public class BEStatusResult : BEVerifyResult {
        public BEStatusResult() {
        }
    }

}
