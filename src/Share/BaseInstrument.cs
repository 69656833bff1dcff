/*
 * Base for an instrument's signal item. Assigning MConstName stores the name and then replaces
 * m_list with the subclass's CreateSignalList result, so the list follows the latest name.
 * OnPropertyChanged lets subclasses raise PropertyChanged and does nothing when there are no
 * subscribers.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace IxraLin.Share
{
    /// <summary>
    /// An instrument's signal item; setting MConstName rebuilds its signals.
    /// </summary>
    public abstract class BaseInstrument : INotifyPropertyChanged
    {
        private string m_constName;
        protected List<Signal> m_list;
        public event PropertyChangedEventHandler PropertyChanged;

        public string[] MConstNameList { get; set; }
        public string MDlyName { get; set; }
        public string MConstName
        {
            set
            {
                m_constName = value;
                m_list = CreateSignalList();
            }
            get { return m_constName; }
        }

        public abstract List<Signal> CreateSignalList();

        protected void OnPropertyChanged( string name )
        {
            PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( name ) );
        }
    }
}
