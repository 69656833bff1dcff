using IxraLin.Communication;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IxraLin
{
    /// <summary>
    /// IxraLin &lt;serial port&gt; or IxraLin &lt;address&gt; &lt;port&gt;: finds the Precisa balance, then
    /// prints its weight once a second until a line is entered or standard input ends.
    /// </summary>
    class Program
    {
        static int Main( string[] args )
        {
            if ( args.Length == 0 )
            {
                Console.WriteLine( "usage: IxraLin <serial port> | IxraLin <address> <port>" );
                return 1;
            }
            ComConf conf = new ComConf();
            if ( args.Length == 1 )
            {
                conf.MCommunMode = EnumCommunMode.Com;
                conf.MPortName = args[0];
            }
            else
            {
                conf.MCommunMode = EnumCommunMode.TCP;
                conf.MAddress = args[0];
                conf.MPort = args[1];
            }
            conf.MModel = "Precisa";
            conf.MList.Add( new WeightItem() );

            ComWeightPrecisa com = new ComWeightPrecisa( conf );
            com.Start();
            com.ThreadStatus( ENUMThreadStatus.Version );
            // The check is given its time, so that its version can be printed.
            Thread.Sleep( 3000 );
            Console.WriteLine( conf.MVersion == null ? "no balance answered" : "version: " + conf.MVersion );

            com.ThreadStatus( ENUMThreadStatus.WriteOrRead );
            Task input = Task.Run( () => Console.ReadLine() );
            do
            {
                Console.WriteLine( com.GetRunDataValueList()[0] + " g " + com.MCommunState );
            } while ( !input.Wait( 1000 ) );

            com.ThreadStatus( ENUMThreadStatus.Abort );
            while ( com.MCommunState != ENUMCommunicationState.Over )
                Thread.Sleep( 100 );
            return 0;
        }
    }
}
