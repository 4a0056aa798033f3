using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace miviZo.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        private string title;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get => title;
            set => SetValue(ref title, value);
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged, unless it is unchanged.
        /// </summary>
        protected void SetValue<T>(ref T backingField, T value, [CallerMemberName] string propertyName = null)
        {
            // The default comparer means reference equality for classes without an Equals
            // override, so reassigning the same mutated instance raises nothing.
            if (EqualityComparer<T>.Default.Equals(backingField, value))
                return;

            backingField = value;
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Defaults to the caller's name; pass a name to raise the event for another property.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
