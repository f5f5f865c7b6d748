/*
 * Backs a filter drop-down with a list of SelectableItem entries, an enabled flag, and a command
 * with its target element. The command and target follow the same pairing that WPF's
 * ICommandSource uses.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Filters.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;

namespace Filters.ViewModels
{
    public class FilterDropDownViewModel : NotificationObject
    {
        private ObservableCollection<SelectableItem> _itsDropDownList;
        /// <summary>
        /// MEF fills this private readonly field by reflection, but only when a container composes
        /// the instance. An instance created with a plain new keeps it null.
        /// </summary>
        [Import]
        private readonly IEventAggregator _itsEventAggregator;
        private bool _itsDropDownEnabled;
        private ICommand _itsCommand;
        private IInputElement _itsCommandTarget;

        public ICommand ItsCommand
        {
            get { return _itsCommand; }
            set { _itsCommand = value; }
        }

        public bool ItsDropDownEnabled
        {
            get { return _itsDropDownEnabled; }
            set { _itsDropDownEnabled = value; }
        }

        public IInputElement ItsCommandTarget
        {
            get { return _itsCommandTarget; }
            set { _itsCommandTarget = value; }
        }

        public ObservableCollection<SelectableItem> ItsDropDownList
        {
            get { return _itsDropDownList; }
            set { _itsDropDownList = value; }
        }
    }
}
