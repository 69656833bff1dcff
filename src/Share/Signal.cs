namespace IxraLin.Share
{
    public enum EnumDetectorType
    {
        Null,
    };

    /// <summary>
    /// One published signal of an instrument; only its unit is read.
    /// </summary>
    public class Signal
    {
        public string MUnit { get; }
        public Signal( string constName, string dlyName, string unit, double min, double max, bool show, bool save, EnumDetectorType type )
        {
            MUnit = unit;
        }
    }
}
