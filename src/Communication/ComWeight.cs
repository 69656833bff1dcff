/*
 * ComWeightPrecisa runs a polling loop driven by m_state, which ThreadStatus in ComWeight sets
 * from outside the loop. Readings go into the shared WeightItem, taken from the first
 * configuration entry when one exists, and GetRunDataValueList reports them. The loop's own state
 * moves use CompareExchange, so they happen only if no new state was requested during that pass.
 */
using IxraLin.ComTcp;
using System;
using System.Collections.Generic;
using System.Threading;

namespace IxraLin.Communication
{
    class ComWeightPrecisa : ComWeight
    {
        public override BaseComTcp MBaseComTcp
        {
            get { return m_comtcp; }
        }

        public ComTcpWeightPrecisa m_comtcp = null;
        public ComWeightPrecisa( ComConf info ) : base( info )
        {
            // The configured mode chooses a serial-port or a TCP connection.
            switch ( MComConf.MCommunMode )
            {
                case EnumCommunMode.Com:
                    m_comtcp = new ComTcpWeightPrecisa( MComConf.MPortName );
                    break;
                case EnumCommunMode.TCP:
                    m_comtcp = new ComTcpWeightPrecisa( MComConf.MAddress, MComConf.MPort );
                    break;
            }
            m_comtcp.MID = m_id;
        }

        protected override void ThreadRun()
        {
            Double weight = 0;
            while ( true )
            {
                switch ( m_state )
                {
                    // Free keeps the link closed and idles in one-second steps.
                    case EnumState.Free: // free
                        m_comtcp.Close();
                        Thread.Sleep( 1000 );
                        MCommunState = ENUMCommunicationState.Free;
                        break;
                    case EnumState.Version:
                        // Version detection connects only for one read, then closes and falls back
                        // to Free, unless another state was asked for meanwhile.
                        if ( m_comtcp.Connect() )
                        {
                            String version = null;
                            m_comtcp.ReadVersion( ref version );
                            m_scInfo.MVersion = version;
                            m_comtcp.Close();
                        }
                        Interlocked.CompareExchange( ref m_state, EnumState.Free, EnumState.Version );
                        break;
                    case EnumState.First:
                        // First is a single pass that moves on to ReadWrite, unless ThreadStatus
                        // changed the state meanwhile.
                        Interlocked.CompareExchange( ref m_state, EnumState.ReadWrite, EnumState.First );
                        break;
                    case EnumState.ReadWrite:
                        weight = m_item.MWeight;
                        // Connect is called on every pass, but Close runs only on the failure
                        // path, so a successful read leaves the link open for the next poll.
                        if ( m_comtcp.Connect() && m_comtcp.ReadValue( ref weight ) )
                        {
                            m_item.MWeight = weight;
                            MCommunState = ENUMCommunicationState.Success;
                        }
                        else
                        {
                            m_comtcp.Close();
                            // After a failure, waits up to 10 s in 1 s steps and reports Error
                            // each step. It leaves early when the state changes, so Free or Abort
                            // take effect within about a second.
                            for ( int i = 0; i < 10; i++ )
                            {
                                if ( m_state != EnumState.ReadWrite ) break;
                                MCommunState = ENUMCommunicationState.Error;
                                Thread.Sleep( 1000 );
                            }
                        }
                        break;
                    case EnumState.Abort:
                        // Abort is the only exit from the loop: it closes the link and reports
                        // Over.
                        m_comtcp.Close();
                        MCommunState = ENUMCommunicationState.Over;
                        return;
                }
            }
        }
    };

    /// <summary>
    /// Shared base for weight devices. It holds the WeightItem whose MWeight is polled, the state
    /// requested through ThreadStatus and the model id parsed from the configuration.
    /// </summary>
    class ComWeight : BaseCommunication
    {
        protected WeightItem m_item = new WeightItem();
        protected EnumState m_state = EnumState.Free;
        protected EnumWeightID m_id = EnumWeightID.Precisa;
        public ComWeight( ComConf info ) : base( info )
        {
            // Uses the configured item, cast to WeightItem, when the list has one; otherwise keeps
            // the new default item.
            if ( m_scInfo.MList.Count != 0 )
                m_item = (WeightItem)m_scInfo.MList[0];
        }

        public override List<Object> GetRunDataValueList()
        {
            List<Object> runInfoList = new List<Object>();
            runInfoList.Add( m_item.MWeight );
            return runInfoList;
        }
        public override List<Object> SetRunDataValueList()
        {
            List<Object> runInfoList = new List<Object>();
            // There is no writable value, so the list holds only the text N/A.
            runInfoList.Add( "N/A" );
            return runInfoList;
        }
        public override ComConf MComConf
        {
            set
            {
                m_scInfo = value;
                // An empty model keeps the previous m_id. Otherwise the model text must match an
                // EnumWeightID name exactly, such as "Precisa", or Enum.Parse throws.
                if ( String.IsNullOrEmpty( m_scInfo.MModel ) )
                    return;
                m_id = (EnumWeightID)Enum.Parse( typeof( EnumWeightID ), m_scInfo.MModel );
            }
            get { return m_scInfo; }
        }

        /// <summary>
        /// Only records the requested state; the polling thread acts on it on its next pass, which
        /// may follow a sleep of up to a second.
        /// </summary>
        public override void ThreadStatus( ENUMThreadStatus status )
        {
            switch ( status )
            {
                case ENUMThreadStatus.Free:
                    m_state = EnumState.Free;
                    break;
                case ENUMThreadStatus.Version:
                    m_state = EnumState.Version;
                    break;
                case ENUMThreadStatus.WriteOrRead:
                    // WriteOrRead maps to First, not straight to ReadWrite; the polling loop moves
                    // First on to ReadWrite.
                    m_state = EnumState.First;
                    break;
                case ENUMThreadStatus.Abort:
                    m_state = EnumState.Abort;
                    break;
            }
            return;
        }
    }
}
