/*
 * Checks EnumCollectorInfo's static tray setup for the Tecan sampler and for another collector,
 * its naming branches, and EnumPressureUnitInfo's unit switch. Each test sets SType or calls Init
 * before it asserts, since the static state carries over from whichever test ran before.
 */
using IxraLin.ComTcp;
using IxraLin.Communication;
using IxraLin.Share;
using IxraLin.Tecan;
using Xunit;

namespace IxraLin.Tests
{
    /// <summary>
    /// One class, so that the tests of EnumCollectorInfo's static state run one after the other.
    /// </summary>
    public class CollectorTests
    {
        [Fact]
        public void Tecan_SixTraysFromTheSamplerAndTheTable()
        {
            EnumCollectorInfo.SType = ENUMCollectorID.TECAN;
            TecanInfo info = new TecanInfo();
            info.MCountL = 60;
            info.MCountR = 40;
            int[] counts = { 60, 40, 96, 15, 24, 7 };
            double[] volumes = { 10, 25, 3, 60, 50, 100 };
            for ( int ii = 0; ii < 6; ii++ )
            {
                info.MArrTrayInfo[ii].MCount = counts[ii];
                info.MArrTrayInfo[ii].MVolume = volumes[ii];
            }
            // MTecanInfo is assigned before Init, which reads the Tecan counts from it.
            EnumCollectorInfo.MTecanInfo = info;

            EnumCollectorInfo.Init();
            // 60 left and 40 right give a Count of 100; the names run L1 to L60 and then R1 to
            // R40, so index 99 is R40.
            Assert.Equal( 100, EnumCollectorInfo.Count );
            Assert.Equal( "L1", EnumCollectorInfo.NameList[0] );
            Assert.Equal( "R40", EnumCollectorInfo.NameList[99] );
            // s_ArrCount holds the six tray counts in tray order.
            Assert.Equal( counts, EnumCollectorInfo.s_ArrCount );

            EnumCollectorInfo.SetBottleCollVol();
            EnumCollectorInfo.ReSetBottleCollVol();
            // The last tray matches no stand: its whole tube volume is safe.
            Assert.Equal( new double[] { 8, 20, 2.5, 50, 40, 100 }, EnumCollectorInfo.s_ArrBTJ );
            Assert.Equal( new[] { 12, 5, 8, 5 }, new[] { EnumCollectorInfo.RowL, EnumCollectorInfo.ColL, EnumCollectorInfo.RowR, EnumCollectorInfo.ColR } );
        }

        [Fact]
        public void OtherCollector_TwoTraysOnly()
        {
            EnumCollectorInfo.SType = ENUMCollectorID.QBH_DLY;
            // Seeding index 2 shows that this path writes only the first two entries of s_ArrBTJ.
            EnumCollectorInfo.s_ArrBTJ[2] = 999999.99;
            EnumCollectorInfo.Init( 90, 7 );
            EnumCollectorInfo.SetBottleCollVol( 5, 2 );
            EnumCollectorInfo.ReSetBottleCollVol();
            // The slice [0..3] covers indices 0 to 2, so the third entry is the 999999.99 seeded
            // above.
            Assert.Equal( new[] { 4, 2, 999999.99 }, EnumCollectorInfo.s_ArrBTJ[0..3] );
            Assert.Equal( new[] { 15, 6, 7, 1 }, new[] { EnumCollectorInfo.RowL, EnumCollectorInfo.ColL, EnumCollectorInfo.RowR, EnumCollectorInfo.ColR } );
        }

        [Fact]
        public void Init_NamingBranches()
        {
            EnumCollectorInfo.Init( 192, 0 );
            Assert.Equal( 192, EnumCollectorInfo.Count );
            Assert.Equal( 384, EnumCollectorInfo.NameList.Count );
            Assert.Equal( "A1", EnumCollectorInfo.NameList[0] );
            // 384 names, two for each of the 192 positions, run from A1 to D96: four letters times
            // 96.
            Assert.Equal( "D96", EnumCollectorInfo.NameList[383] );

            EnumCollectorInfo.Init( 2, 1, true );
            // The third argument adds one Out name after the L and R names, here for two left and
            // one right.
            Assert.Equal( new[] { "L1", "L2", "R1", "Out1" }, EnumCollectorInfo.NameList );

            EnumCollectorInfo.Init( 0, 0 );
            Assert.Equal( 1, EnumCollectorInfo.Count );
            // With nothing on either side, Count becomes 1 with a single null name rather than 0.
            Assert.Equal( new[] { "null" }, EnumCollectorInfo.NameList );
        }

        [Fact]
        public void PressureUnit_Switches()
        {
            EnumPressureUnitInfo.Init( true );
            Assert.Equal( "bar", EnumPressureUnitInfo.PT );
            EnumPressureUnitInfo.Init( false );
            Assert.Equal( "MPa", EnumPressureUnitInfo.PT );
        }
    }
}
