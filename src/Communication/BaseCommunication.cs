/*
 * Base for one instrument's polling loop. Start runs ThreadRun on a background thread, and callers
 * steer it with ThreadStatus while they read MCommunState and the run data lists. MComConf carries
 * the link settings, and MBaseComTcp stays null unless a subclass returns its link.
 */
using IxraLin.ComTcp;
using System;
using System.Collections.Generic;
using System.Threading;

namespace IxraLin.Communication
{
    /// <summary>
    /// One instrument's polling thread; ThreadStatus steers it and MCommunState tells how it fares.
    /// </summary>
    public abstract class BaseCommunication
    {
        protected ComConf m_scInfo;
        public BaseCommunication( ComConf info )
        {
            MComConf = info;
        }

        public virtual ComConf MComConf
        {
            set { m_scInfo = value; }
            get { return m_scInfo; }
        }
        public virtual BaseComTcp MBaseComTcp
        {
            get { return null; }
        }
        public ENUMCommunicationState MCommunState { get; set; }

        protected virtual void ThreadRun() { }
        public abstract void ThreadStatus( ENUMThreadStatus status );
        public abstract List<Object> GetRunDataValueList();
        public abstract List<Object> SetRunDataValueList();

        public void Start()
        {
            Thread thread = new Thread( ThreadRun );
            // A background thread does not keep the process alive once Main returns.
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
