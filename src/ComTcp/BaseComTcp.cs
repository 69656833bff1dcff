/*
 * Keeps one byte link to a device, over a serial port or a TCP client, and moves raw bytes through
 * one shared Stream. Connect opens the link and sets m_stream. A subclass fills m_WriteByte and
 * calls Write, then calls Read, which fills m_ReadByte and m_ReadLen for it to parse. After Close,
 * Write and Read return false until Connect runs again. The three Read* methods return false here
 * and are virtual for device classes.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Threading;

namespace IxraLin.ComTcp
{
    /// <summary>
    /// One link to one device: a serial port, or a TCP connection when built with an address and a
    /// port (m_serialPort then stays null).
    /// </summary>
    public abstract class BaseComTcp
    {
        protected SerialPort m_serialPort = null;
        /// <summary>
        /// Filled by a subclass before each Write, which sends only its first len bytes.
        /// </summary>
        protected byte[] m_WriteByte = null;
        protected byte[] m_ReadByte = new byte[1024];
        /// <summary>
        /// Number of valid bytes in m_ReadByte from the last Read; a reply longer than 1024 bytes
        /// is cut off.
        /// </summary>
        protected int m_ReadLen = 0;
        private string m_address = null;
        private int m_port = 0;
        private TcpClient m_client = null;
        private Stream m_stream = null;

        public BaseComTcp( string portName )
        {
            m_serialPort = new SerialPort( portName );
        }
        public BaseComTcp( string address, string port )
        {
            m_address = address;
            // A port string that is not a number throws here, in the constructor, not later at
            // Connect.
            m_port = Convert.ToInt32( port );
        }

        public bool Connect()
        {
            try
            {
                if ( m_serialPort != null )
                {
                    // Opening only a closed port lets Connect be called again: on an open port it
                    // changes nothing.
                    if ( !m_serialPort.IsOpen )
                    {
                        m_serialPort.Open();
                        m_stream = m_serialPort.BaseStream;
                    }
                }
                else if ( m_client == null )
                {
                    m_client = new TcpClient();
                    m_client.Connect( m_address, m_port );
                    m_stream = m_client.GetStream();
                }
                return true;
            }
            catch
            {
                // Close resets m_client to null, so the next Connect builds a new TcpClient
                // instead of reusing the failed one.
                Close();
                return false;
            }
        }

        public void Close()
        {
            if ( m_serialPort != null )
            {
                m_serialPort.Close();
            }
            else if ( m_client != null )
            {
                m_client.Close();
                m_client = null;
            }
            // With m_stream null, Write and Read throw inside their try blocks and return false.
            m_stream = null;
        }

        protected bool Write( int len, int timeout )
        {
            try
            {
                m_stream.WriteTimeout = timeout;
                m_stream.Write( m_WriteByte, 0, len );
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Collects what arrives until timeout ms have passed or m_ReadByte is full.
        /// </summary>
        protected bool Read( int timeout )
        {
            m_ReadLen = 0;
            DateTime end = DateTime.Now.AddMilliseconds( timeout );
            try
            {
                while ( DateTime.Now < end && m_ReadLen < m_ReadByte.Length )
                {
                    // Reading only what is already waiting keeps each Read call from blocking past
                    // the deadline.
                    int count = m_serialPort != null ? m_serialPort.BytesToRead : m_client.Available;
                    if ( count > 0 )
                        m_ReadLen += m_stream.Read( m_ReadByte, m_ReadLen, Math.Min( count, m_ReadByte.Length - m_ReadLen ) );
                    else
                        Thread.Sleep( 10 );
                }
            }
            catch
            {
                return false;
            }
            // Read waits out the whole timeout even after a reply is complete; true means at least
            // one byte came.
            return m_ReadLen > 0;
        }

        public virtual bool ReadVersion( ref string version )
        {
            return false;
        }
        public virtual bool ReadSerial( ref string serial )
        {
            return false;
        }
        public virtual bool ReadModel( ref string model )
        {
            return false;
        }
    }
}
