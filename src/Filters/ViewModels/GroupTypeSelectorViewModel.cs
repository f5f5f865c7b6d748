/*
 * MEF-exported view model for choosing a GroupType. It keeps the current selection, the
 * SelectedGroupTypeSynchronizer and the event aggregator, and exposes a Prism DelegateCommand that
 * takes an object parameter.
 */
using System.ComponentModel.Composition;
using Filters.Services;
using Infrastructure.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Enums;
using Microsoft.Practices.Prism.Commands;

namespace Filters.ViewModels
{
    [Export]
    public class GroupTypeSelectorViewModel
    {
        private readonly IEventAggregator _itsEventAggregator;
        private GroupType _itsSelectedGroupType;
        private readonly SelectedGroupTypeSynchronizer _itsSelectedGroupTypeSynchronizer;
        /// <summary>
        /// The command is typed on object, so a parameter of any type can be passed to it from
        /// XAML.
        /// </summary>
        private DelegateCommand<object> _itsGroupTypeSelectedCommand;

        public DelegateCommand<object> ItsGroupTypeSelectedCommand
        {
            get { return _itsGroupTypeSelectedCommand;  }
            private set { _itsGroupTypeSelectedCommand = value; }
        }
    }
}
