/*
 * WeightItem holds the latest weight and raises a property-change notification only when the value
 * actually changes. It describes itself as one signal in grams, bounded by the shared minimum and
 * maximum weight limits.
 */
using IxraLin.Share;
using System.Collections.Generic;

using System;
namespace IxraLin.Communication
{
    public enum EnumWeightName
    {
        Weight01,
        Weight02,
    };
    public class WeightItem : BaseInstrument
    {
        private double m_weightGet = 0;
        public double MWeight
        {
            set
            {
                if ( m_weightGet == value ) return;

                m_weightGet = value;
                OnPropertyChanged("MWeight");
            }
            get
            {
                return m_weightGet;
            }
        }
        public string MCDUnit
        {
            get
            {
                // Needs at least one entry in m_list, since it reads the unit of the first signal.
                return m_list[0].MUnit;
            }
        }

        public WeightItem()
        {
            // Names come from EnumWeightName, and the first, Weight01, is the default.
            MConstNameList = Enum.GetNames(typeof(EnumWeightName));
            MConstName = MConstNameList[0];
            return;
        }
        public override List<Signal> CreateSignalList()
        {
            List<Signal> list = new List<Signal>();
            list.Add(new Signal(this.MConstName, this.MDlyName, "g", StaticValue.s_minWeight, StaticValue.s_maxWeight, true, true, EnumDetectorType.Null));

            return list;
        }
    }
}
