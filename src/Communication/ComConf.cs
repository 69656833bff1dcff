using IxraLin.Share;
using System.Collections.Generic;

namespace IxraLin.Communication
{
    /// <summary>
    /// One instrument's link settings, and the signal items it publishes.
    /// </summary>
    public class ComConf
    {
        public EnumCommunMode MCommunMode { get; set; }
        public string MPortName { get; set; }
        public string MAddress { get; set; }
        public string MPort { get; set; }
        public string MModel { get; set; }
        public string MVersion { get; set; }
        public List<BaseInstrument> MList { get; } = new List<BaseInstrument>();
    }
}
