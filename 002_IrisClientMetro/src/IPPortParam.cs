namespace IrisClientMetro
{
    /*
     * This IP Port param is for combobox, IP text, Port text.
     */
    public class IPPortParam<T1>
    {
        /// <summary>
        /// The address type is left open so one holder can serve a combobox item, a text address or
        /// a host object.
        /// </summary>
        public T1 address;
        public int nPort;
        public int nResIdx;     // resource index
        public object objData;

        public IPPortParam(T1 defaultAddress, int nDefaultPort, object objDefaultData = null)
        {
            address = defaultAddress;
            nPort   = nDefaultPort;
            objData = objDefaultData;
        }
    }
}
