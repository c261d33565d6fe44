using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CapstoneEventMusicEditor.UI
{
    public class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// Stores the value and raises PropertyChanged for the calling property only when it changes.
        /// </summary>
        protected virtual void SetProperty<T>(ref T member, T val, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(member, val)) return;

            member = val;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
