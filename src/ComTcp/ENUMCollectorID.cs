namespace IxraLin.ComTcp
{
    /// <summary>
    /// Collector types; EnumCollectorInfo.SType takes one.
    /// </summary>
    public enum ENUMCollectorID
    {
        QBH_DLY,
        TECAN,
    };
}
