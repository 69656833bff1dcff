namespace IxraLin.Tecan
{
    /// <summary>
    /// The Tecan sampler's tube counts and its six trays.
    /// </summary>
    public class TecanInfo
    {
        public int MCountL { get; set; }
        public int MCountR { get; set; }
        public TrayInfo[] MArrTrayInfo { get; } = new TrayInfo[6];

        public TecanInfo()
        {
            for ( int ii = 0; ii < MArrTrayInfo.Length; ii++ )
            {
                MArrTrayInfo[ii] = new TrayInfo();
            }
        }
    }

    public class TrayInfo
    {
        public int MCount { get; set; }      // tubes on the tray
        public double MVolume { get; set; }  // one tube's maximum volume
    }
}
