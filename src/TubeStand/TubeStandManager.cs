using IxraLin.TubeStand.DAL;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace IxraLin.TubeStand
{
    /// <summary>
    /// The tube stand table, read from TubeStand/DAL/TubeStand.csv beside the program: one stand a
    /// line, its fields in the order of EnumTubeStand.
    /// </summary>
    public class TubeStandManager
    {
        private List<TubeStandItem> m_list = new List<TubeStandItem>();

        public TubeStandManager()
        {
            foreach ( string line in File.ReadAllLines( Path.Combine( AppContext.BaseDirectory, "TubeStand", "DAL", "TubeStand.csv" ) ) )
            {
                string[] field = line.Split( ',' );
                TubeStandItem item = new TubeStandItem();
                item.MCollVolume = Double.Parse( field[(int)EnumTubeStand.CollVolume], CultureInfo.InvariantCulture );
                item.MVolume = Double.Parse( field[(int)EnumTubeStand.Volume], CultureInfo.InvariantCulture );
                item.MCount = Int32.Parse( field[(int)EnumTubeStand.Count] );
                item.MRow = Int32.Parse( field[(int)EnumTubeStand.Row] );
                item.MCol = Int32.Parse( field[(int)EnumTubeStand.Col] );
                m_list.Add( item );
            }
        }

        /// <summary>
        /// Fills item from the stand whose tube volume and count equal volume and count; with none,
        /// the whole volume is safe and the tubes stand in one column.
        /// </summary>
        public void GetItem( double volume, int count, TubeStandItem item )
        {
            TubeStandItem stand = m_list.Find( it => it.MVolume == volume && it.MCount == count );
            if ( stand == null )
            {
                item.MCollVolume = volume;
                item.MRow = count;
                item.MCol = 1;
                return;
            }
            item.MCollVolume = stand.MCollVolume;
            item.MRow = stand.MRow;
            item.MCol = stand.MCol;
        }
    }
}
