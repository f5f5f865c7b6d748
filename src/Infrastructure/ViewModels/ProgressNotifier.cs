using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.ViewModels;

namespace Infrastructure.ViewModels
{
    /// <summary>
    /// The progress of one long task, in percent, for the progress view to show.
    /// </summary>
    public class ProgressNotifier : NotificationObject
    {
        private float _itsValue;
        private bool _itsActiveFlag;

        public ProgressNotifier(string name, int priority)
        {
            ItsName = name;
            ItsPriority = priority;
        }

        public string ItsName { get; }

        public int ItsPriority { get; }

        public float ItsValue
        {
            get { return _itsValue; }
            set
            {
                _itsValue = value;
                OnPropertyChanged("ItsValue");
            }
        }

        public bool ItsActiveFlag
        {
            get { return _itsActiveFlag; }
            set
            {
                _itsActiveFlag = value;
                OnPropertyChanged("ItsActiveFlag");
            }
        }
    }

    /// <summary>
    /// The progress of loading a capture file.
    /// </summary>
    [Export]
    public class LoadingProgressNotifier : ProgressNotifier
    {
        public LoadingProgressNotifier() : base("Loading", 0)
        {
        }
    }

    /// <summary>
    /// The progress of processing the loaded packets.
    /// </summary>
    [Export]
    public class ProcessingProgressNotifier : ProgressNotifier
    {
        public ProcessingProgressNotifier() : base("Processing", 1)
        {
        }
    }

    /// <summary>
    /// The view model of the progress view; the parts that report progress hold it.
    /// </summary>
    [Export]
    public class ProgressNotificationViewModel : NotificationObject
    {
    }
}
