namespace IxraLin.TubeStand
{
    /// <summary>
    /// One tube stand: its tubes' volume and count, the safe fill volume of one tube and the layout.
    /// </summary>
    public class TubeStandItem
    {
        public double MCollVolume { get; set; }
        public double MVolume { get; set; }
        public int MCount { get; set; }
        public int MRow { get; set; }
        public int MCol { get; set; }
    }
}
