// Stand-in for the Precisa balance, a device that is not rebuilt here: it listens on 127.0.0.1 and
// answers each "P0" line with the load on the pan, so the program's balance link can run without one.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace IxraLin.Stubs
{
    public class PrecisaBalance
    {
        private TcpListener m_listener;

        /// <summary>
        /// The load on the pan, in grams.
        /// </summary>
        public double MLoad { get; set; }
        public int MPort
        {
            get { return ( (IPEndPoint)m_listener.LocalEndpoint ).Port; }
        }

        /// <summary>
        /// Listens on port, or on a free port when port is 0.
        /// </summary>
        public PrecisaBalance( int port )
        {
            m_listener = new TcpListener( IPAddress.Loopback, port );
            m_listener.Start();
            Thread thread = new Thread( Accept );
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Sign at offset 3, the number right-aligned with three decimals in bytes 4 to 13, CR LF;
        /// a number longer than ten characters is sent as it comes out.
        /// </summary>
        private byte[] Reply()
        {
            string number = Math.Abs( MLoad ).ToString( "F3", CultureInfo.InvariantCulture );
            return Encoding.ASCII.GetBytes( "   " + ( MLoad < 0 ? "-" : "+" ) + number.PadLeft( 10 ) + "\r\n" );
        }

        private void Accept()
        {
            while ( true )
            {
                TcpClient client = m_listener.AcceptTcpClient();
                Thread thread = new Thread( () => Serve( client ) );
                thread.IsBackground = true;
                thread.Start();
            }
        }

        private void Serve( TcpClient client )
        {
            try
            {
                using ( client )
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader( stream, Encoding.ASCII );
                    string line;
                    while ( ( line = reader.ReadLine() ) != null )
                    {
                        if ( line != "P0" )
                            continue;
                        byte[] reply = Reply();
                        stream.Write( reply, 0, reply.Length );
                    }
                }
            }
            catch ( IOException ) { }
        }

        /// <summary>
        /// PrecisaBalance &lt;tcp port&gt;: each line typed is the new load in grams.
        /// </summary>
        static void Main( string[] args )
        {
            PrecisaBalance balance = new PrecisaBalance( Convert.ToInt32( args[0] ) );
            Console.WriteLine( "Precisa stand-in on 127.0.0.1:" + balance.MPort + "; type a load in grams" );
            string line;
            while ( ( line = Console.ReadLine() ) != null )
            {
                double load;
                if ( Double.TryParse( line, NumberStyles.Float, CultureInfo.InvariantCulture, out load ) )
                    balance.MLoad = load;
            }
        }
    }
}
