/*
 * Weighing-scale driver on top of BaseComTcp. The Precisa variant reads a weight by sending a "P0"
 * command and parsing a fixed-width ASCII reply, and version detection succeeds whenever such a
 * read succeeds.
 */
using System;
using System.IO.Ports;
using System.Text;

namespace IxraLin.ComTcp
{
    public enum EnumWeightID
    {
        Precisa,
    };
    public class ComTcpWeight : BaseComTcp
    {
        public EnumWeightID MID { get; set; } = EnumWeightID.Precisa;
        public ComTcpWeight( string portName ) : base( portName ) { }
        public ComTcpWeight( string address, string port ) : base( address, port ) { }
    }

    public class ComTcpWeightPrecisa : ComTcpWeight
    {
        public ComTcpWeightPrecisa( string portName ) : base( portName )
        {
            // Serial framing of 7 data bits and even parity is set only in the port-name
            // constructor; the TCP constructor keeps the base defaults.
            m_serialPort.DataBits = 7;
            m_serialPort.Parity = Parity.Even;
        }
        public ComTcpWeightPrecisa( string address, string port ) : base( address, port ) { }

        public override bool ReadVersion( ref string version )
        {
            bool ret = false;
            try
            {
                Double weight = 0;
                // A successful weight read is taken as proof the scale answers, and the reported
                // version is a fixed label.
                if ( ReadValue( ref weight ) )
                {
                    version = "Precisa";
                    ret = true;
                }
            }
            catch { }
            return ret;
        }
        public override bool ReadSerial( ref string serial )
        {
            return true;
        }
        public override bool ReadModel( ref string model )
        {
            return true;
        }

        public bool ReadValue( ref double weight )
        {
            try
            {
                m_WriteByte = Encoding.ASCII.GetBytes( "P0\r\n" );
                if ( !Write( m_WriteByte.Length, 200 ) ) return false;
                if ( !Read( 200 ) ) return false;
                // A reply is accepted only at 16 or 17 bytes with a decimal point at index 10. The
                // number is then taken from the 10 characters at indices 4 to 13.
                if ( ( m_ReadLen == 17 || m_ReadLen == 16 ) && m_ReadByte[10] == '.' )
                {
                    weight = Convert.ToDouble( Encoding.ASCII.GetString( m_ReadByte, 4, 10 ) );
                    // A '-' at index 3 turns the reading into 0, so negative weights are reported
                    // as zero.
                    if ( m_ReadByte[3] == '-' ) weight = 0;
                    return true;
                }
            }
            catch { }
            // Write, read, length or parse failures all end here as false, and weight is left
            // untouched.
            return false;
        }

    }
}
