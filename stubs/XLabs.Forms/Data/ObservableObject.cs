// Stand-in for XLabs.Data.ObservableObject (XLabs packages): a base raising PropertyChanged when SetProperty changes a value.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace XLabs.Data
{
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
