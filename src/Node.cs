namespace Founder.Year_2021_Rep.CustomControl
{
    using System.ComponentModel;

    /// <summary>
    /// One drop-down row. Every setter raises PropertyChanged, even for an unchanged value, so code
    /// that sets IsSelected also updates the bound checkbox.
    /// </summary>
    public class Node : INotifyPropertyChanged
    {
        private string _title;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        private bool _isSelected;

        private bool _isEnabled;

        private object _selectedValue;
        /// <summary>
        /// Initializes a new instance of the <see cref="Node"/> class.
        /// </summary>
        /// <param name="title">The title.</param>
        public Node(string title)
        {
            this.Title = title;
        }

        /// <summary>
        /// The selected value is the ItemsSource value for this key; a null value adds only a
        /// separator to SelectedValue.
        /// </summary>
        public Node(string title, object selectedValue)
        {
            this.Title = title;
            this.SelectedValue = selectedValue;
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title
        {
            get { return this._title; }
            set { this._title = value; this.NotifyPropertyChanged("Title"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get { return this._isSelected; }
            set { this._isSelected = value; this.NotifyPropertyChanged("IsSelected"); }
        }

        public bool IsEnabled
        {
            get { return this._isEnabled; }
            set { this._isEnabled = value; this.NotifyPropertyChanged("IsEnabled"); }
        }

        public object SelectedValue
        {
            get { return this._selectedValue; }
            set { this._selectedValue = value; this.NotifyPropertyChanged("SelectedValue"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
