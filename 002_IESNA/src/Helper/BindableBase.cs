/*
 * Base for bindable models. SetProperty stores a new value and raises PropertyChanged under the
 * calling property's name; it returns false and raises nothing when the value equals the current
 * one.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace IESNA.Helper
{
    public class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value)) { return false; }
            field = value;
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) { handler(this, new PropertyChangedEventArgs(propertyName)); }
            return true;
        }
    }
}
