/*
 * Wraps a double in a mutable class instance, so every holder of one reference reads and sets the
 * same value.
 */
using System;

namespace IxraLin.Share.Common
{
    public class MDouble
    {
        public Double MValue { get; set; }
        public MDouble(Double value)
        {
            MValue = value;
        }
    }
}
