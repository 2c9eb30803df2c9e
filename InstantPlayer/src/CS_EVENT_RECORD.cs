namespace InstantPlay
{
    /// <summary>
    /// One event of the recorder's event search: channel, type (1 motion, 2 sensor, 4 alarm,
    /// 8 continuous), its time as local and as system Unix seconds, and the DST flag.
    /// </summary>
    public class CS_EVENT_RECORD
    {
        public uint dwChannel;
        public uint dwType;
        public uint dwLocal;
        public uint dwSystem;
        public uint bDST;
    }
}
