/*
 * Drives ComWeightPrecisa end to end: against the PrecisaBalance TCP server, against a port with
 * nothing listening, against a listener that never answers, and through a socat pseudo-terminal.
 * Each test builds a ComConf, and Start adds the model name and one WeightItem. The test then
 * steps the poller with ThreadStatus, Version then WriteOrRead then Abort, and polls the published
 * weight and MCommunState through WaitFor. Each test ends with Abort and waits for Over, so that
 * the background poller has stopped before the test returns.
 */
using IxraLin.Communication;
using IxraLin.Stubs;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace IxraLin.Tests
{
    public class BalanceTests
    {
        private static ComWeightPrecisa Start( ComConf conf )
        {
            conf.MModel = "Precisa";
            conf.MList.Add( new WeightItem() );
            ComWeightPrecisa com = new ComWeightPrecisa( conf );
            com.Start();
            return com;
        }

        private static ComWeightPrecisa StartTcp( int port )
        {
            ComConf conf = new ComConf();
            conf.MCommunMode = EnumCommunMode.TCP;
            conf.MAddress = "127.0.0.1";
            conf.MPort = port.ToString();
            return Start( conf );
        }

        /// <summary>
        /// Index 0 is the weight because Start adds only the one WeightItem.
        /// </summary>
        private static double Weight( ComWeightPrecisa com )
        {
            return (double)com.GetRunDataValueList()[0];
        }

        private static bool WaitFor( Func<bool> done )
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Polls every 50 ms for up to 10 s; the last done() call decides the result, so a
            // condition met right at the limit still passes.
            while ( !done() && watch.Elapsed.TotalSeconds < 10 )
                Thread.Sleep( 50 );
            return done();
        }

        /// <summary>
        /// As the start does it: the check sets the thread back to Free when it ends.
        /// </summary>
        private static string Version( ComWeightPrecisa com )
        {
            com.ThreadStatus( ENUMThreadStatus.Version );
            // A fixed wait rather than a poll, because MVersion stays null when no balance
            // answered, as the closed-port test expects.
            Thread.Sleep( 3000 );
            return com.MComConf.MVersion;
        }

        private static void AbortEndsOver( ComWeightPrecisa com )
        {
            com.ThreadStatus( ENUMThreadStatus.Abort );
            Assert.True( WaitFor( () => com.MCommunState == ENUMCommunicationState.Over ) );
        }

        /// <summary>
        /// As the start runs it: the version check, then reading.
        /// </summary>
        [Fact]
        public void Tcp_FindsTheBalanceAndPublishesTheLoad()
        {
            PrecisaBalance balance = new PrecisaBalance( 0 );
            balance.MLoad = 12.5;
            ComWeightPrecisa com = StartTcp( balance.MPort );
            Assert.Equal( "Precisa", Version( com ) );

            com.ThreadStatus( ENUMThreadStatus.WriteOrRead );
            // Exact equality holds because 12.5 is exact in binary and is sent with three
            // decimals.
            Assert.True( WaitFor( () => Weight( com ) == 12.5 ) );
            Assert.Equal( 12.5, ( (WeightItem)com.MComConf.MList[0] ).MWeight );
            Assert.True( WaitFor( () => com.MCommunState == ENUMCommunicationState.Success ) );

            balance.MLoad = -3;
            // The test expects a load of -3 to be published as 0, not as a negative weight.
            Assert.True( WaitFor( () => Weight( com ) == 0 ) );
            balance.MLoad = 7;
            Assert.True( WaitFor( () => Weight( com ) == 7 ) );

            // Too long for ReadValue: the last weight stays.
            balance.MLoad = 12345678901;
            // 12345678901 formats as 12345678901.000, fifteen characters, which is wider than the
            // ten-byte field; the reply grows past its usual 16 bytes, and the test expects Error
            // with the last weight kept.
            Assert.True( WaitFor( () => com.MCommunState == ENUMCommunicationState.Error ) );
            Assert.Equal( 7, Weight( com ) );
            AbortEndsOver( com );
        }

        [Fact]
        public void Version_NoneWithNothingListening_ThenReadingErrs()
        {
            TcpListener listener = new TcpListener( IPAddress.Loopback, 0 );
            listener.Start();
            int port = ( (IPEndPoint)listener.LocalEndpoint ).Port;
            // Binding to port 0 and stopping at once leaves a free port with nothing listening, so
            // Connect is refused.
            listener.Stop();

            ComWeightPrecisa com = StartTcp( port );
            Assert.Null( Version( com ) );
            com.ThreadStatus( ENUMThreadStatus.WriteOrRead );
            // Without a connection, the read step reports Error rather than hanging.
            Assert.True( WaitFor( () => com.MCommunState == ENUMCommunicationState.Error ) );
            AbortEndsOver( com );
        }

        /// <summary>
        /// The listener takes the connection and never answers, so Abort comes while the check reads.
        /// </summary>
        [Fact]
        public void Abort_DuringTheVersionCheck_EndsOver()
        {
            TcpListener listener = new TcpListener( IPAddress.Loopback, 0 );
            listener.Start();
            ComWeightPrecisa com = StartTcp( ( (IPEndPoint)listener.LocalEndpoint ).Port );
            com.ThreadStatus( ENUMThreadStatus.Version );
            // The socket is accepted and never written to, which keeps the version check in Read's
            // timeout loop when Abort arrives; the using block keeps the socket open until Over is
            // seen.
            using ( TcpClient client = listener.AcceptTcpClient() )
            {
                AbortEndsOver( com );
            }
            listener.Stop();
        }

        /// <summary>
        /// socat gives the program a pseudo-terminal joined to the stand-in's TCP port. Reading alone:
        /// a pty takes 7 data bits and even parity at its first opening only (see the README).
        /// </summary>
        [Fact]
        public void Serial_ReadsTheLoadThroughSocat()
        {
            PrecisaBalance balance = new PrecisaBalance( 0 );
            balance.MLoad = 42.125;
            // A unique temp path for each run keeps repeated or parallel runs from sharing one
            // link name.
            string tty = Path.Combine( Path.GetTempPath(), "ttyBalance" + Guid.NewGuid().ToString( "N" ) );
            // pty,raw,echo=0 makes a raw pseudo-terminal without echo, linked at tty and relayed
            // to the TCP port of the PrecisaBalance server.
            Process socat = Process.Start( "socat", "pty,raw,echo=0,link=" + tty + " tcp:127.0.0.1:" + balance.MPort );
            try
            {
                // socat creates the link on its own schedule, so the test waits for the file
                // before opening it as a serial port.
                Assert.True( WaitFor( () => File.Exists( tty ) ) );
                ComConf conf = new ComConf();
                conf.MCommunMode = EnumCommunMode.Com;
                conf.MPortName = tty;
                ComWeightPrecisa com = Start( conf );
                com.ThreadStatus( ENUMThreadStatus.WriteOrRead );
                Assert.True( WaitFor( () => Weight( com ) == 42.125 ) );
                AbortEndsOver( com );
            }
            finally
            {
                // Runs in finally, so the socat relay is stopped even when an assertion fails.
                socat.Kill();
            }
        }

        [Fact]
        public void WeightItem_RaisesChangedOnlyForANewWeight()
        {
            WeightItem item = new WeightItem();
            Assert.Equal( "g", item.MCDUnit );
            int raised = 0;
            item.PropertyChanged += ( sender, e ) => raised++;
            // Assigning the starting weight of 0 counts no event.
            item.MWeight = 0;
            Assert.Equal( 0, raised );
            item.MWeight = 5;
            Assert.Equal( 1, raised );
        }
    }
}
