/*
 * Backs the subframe filter view with an ObservableCollection of SubframeSuperFilter groups, each
 * holding its child SubframeFilter entries. It exposes two commands, one for a selection change on
 * a child and one for a selection change on a group. It takes the IFilterTabHandler and packet
 * filter service that PrimaryFiltersViewModel also uses, and FiltersView sets it as the subframe
 * view's data context.
 */
using Filters.Models;
using Infrastructure.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using PacketModel.Interfaces;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Filters.Views;
using System.Windows.Automation;
using RalnoVan.UnilyticsLogger.Interfaces;
using Filters.Interfaces;

namespace Filters.ViewModels
{
    [Export]
    internal class SubframeFilterViewModel : NotificationObject
    {
        private readonly IEventAggregator _itsEventAggregator;
        private readonly IFilterTabHandler _itsFilterTabHandler;
        private readonly IPacketsFilterService _itsPacketsFilterService;
        private readonly IWorkflowStatusProvider _itsWorkflowStatusProvider;
        private readonly IUnilyticsLogger _itsUnilyticsLogger;
        private ObservableCollection<SubframeSuperFilter> _itsSubframeSuperFilters;
        private ICommand _itsSubframeFilterSelectionChangedCommand;
        /// <summary>
        /// Separate commands let a group-level toggle and a single-entry toggle be handled apart.
        /// Both setters are private, so only this class can assign them.
        /// </summary>
        private ICommand _itsSubframeSuperFilterSelectionChangedCommand;

        public ICommand ItsSubframeFilterSelectionChangedCommand
        {
            get { return _itsSubframeFilterSelectionChangedCommand; }
            private set { _itsSubframeFilterSelectionChangedCommand = value; }
        }

        public ObservableCollection<SubframeSuperFilter> ItsSubframeSuperFilters
        {
            get { return _itsSubframeSuperFilters; }
            set { _itsSubframeSuperFilters = value; }
        }

        public ICommand ItsSubframeSuperFilterSelectionChangedCommand
        {
            get { return _itsSubframeSuperFilterSelectionChangedCommand; }
            private set { _itsSubframeSuperFilterSelectionChangedCommand = value; }
        }
    }
}
