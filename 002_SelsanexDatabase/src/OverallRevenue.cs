/*
 * Holds a set of revenue figures for a date as bindable properties, for consumers that watch
 * INotifyPropertyChanged. Every setter first compares the incoming value with the stored one and
 * returns early when they are equal. Only a real change stores the value and raises
 * PropertyChanged with that property's name, through a handler list that the class keeps itself.
 */
using Selsanex.Core;
using System;
using System.ComponentModel;

namespace Selsanex.Database
{
    public class OverallRevenue : INotifyPropertyChanged
    {
        private DateTime date;
        private string dateRelationship;
        private decimal revenue;
        private int serveMinuteAvg;
        private decimal averageSpend;
        private decimal refundTotal;
        private bool upPreviousDay;
        private decimal percentageUpDown;

        /// <summary>
        /// The attribute sits on this field so that serializers honoring it skip the subscriber
        /// list and serialize only the data fields.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler propertyChanged;

        public DateTime Date
        {
            get { return date; }
            set
            {
                // DateTime equality compares ticks and ignores Kind, so assigning the same instant
                // with a different Kind keeps the old value and raises nothing.
                if (DateTime.Equals(date, value)) return;
                date = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Date)));
            }
        }

        public string DateRelationship
        {
            get { return dateRelationship; }
            set
            {
                // An ordinal comparison treats two nulls as equal and a case change such as "a" to
                // "A" as a change.
                if (string.Equals(dateRelationship, value, StringComparison.Ordinal)) return;
                dateRelationship = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(DateRelationship)));
            }
        }

        public decimal Revenue
        {
            get { return revenue; }
            set
            {
                // Decimal equality ignores scale, so assigning 1.00 over a stored 1.0 keeps 1.0
                // and raises nothing.
                if (decimal.Equals(revenue, value)) return;
                revenue = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Revenue)));
            }
        }

        public int ServeMinuteAvg
        {
            get { return serveMinuteAvg; }
            set
            {
                if (serveMinuteAvg == value) return;
                serveMinuteAvg = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ServeMinuteAvg)));
            }
        }

        public decimal AverageSpend
        {
            get { return averageSpend; }
            set
            {
                if (decimal.Equals(averageSpend, value)) return;
                averageSpend = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(AverageSpend)));
            }
        }

        public decimal RefundTotal
        {
            get { return refundTotal; }
            set
            {
                if (decimal.Equals(refundTotal, value)) return;
                refundTotal = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(RefundTotal)));
            }
        }

        public bool UpPreviousDay
        {
            get { return upPreviousDay; }
            set
            {
                if (upPreviousDay == value) return;
                upPreviousDay = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(UpPreviousDay)));
            }
        }

        public decimal PercentageUpDown
        {
            get { return percentageUpDown; }
            set
            {
                if (decimal.Equals(percentageUpDown, value)) return;
                percentageUpDown = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(PercentageUpDown)));
            }
        }

        /// <summary>
        /// Explicit accessors route subscriptions to the private field above, which is what lets
        /// that field carry the serialization attribute.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // With no subscribers nothing happens. Handlers run synchronously after the field is
            // assigned, so they read the new value.
            propertyChanged?.Invoke(this, eventArgs);
        }
    }
}
