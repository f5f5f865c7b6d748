/*
 * Backs the primary filter controls: channel, SSID or vendor, MAC address, data rate and RSSI
 * filters, plus a flag for showing invalid packets. Each filter has a command the view binds to,
 * and either a single FilterElement or a list of them. The SSID or vendor and MAC filters also get
 * suggestion lists, and MAC input gets an IValidator. FiltersView uses this instance as the data
 * context of its filter controls and also hands it to the subframe filter view.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Filters.Models;
using Infrastructure.Services;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using PacketModel.Interfaces;
using System.ComponentModel.Composition;
using Filters.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace Filters.ViewModels
{
    [Export]
    internal class PrimaryFiltersViewModel : NotificationObject
    {
        /// <summary>
        /// Injected services: the event aggregator, the shared IFilterTabHandler that owns the
        /// filter tab collection, the packet collection container, workflow status, logger and
        /// packet filter service.
        /// </summary>
        private readonly IEventAggregator _itsEventAggregator;
        private readonly IFilterTabHandler _itsFilterTabHandler;
        private readonly IPacketCollectionContainer _itsPacketCollectionContainer;
        private readonly IWorkflowStatusProvider _itsWorkflowStatusProvider;
        private readonly IUnilyticsLogger _itsUnilyticsLogger;
        private readonly IPacketsFilterService _itsPacketsFilterService;
        /// <summary>
        /// The channel, SSID or vendor, and MAC filters keep lists of FilterElement entries. SSID
        /// or vendor and MAC also have single-element fields below, while data rate and RSSI have
        /// only the single field.
        /// </summary>
        private IList<FilterElement> _itsChannelFilterElements;
        private IList<FilterElement> _itsSsidOrVendorFilterElements;
        private IList<FilterElement> _itsMacFilterElements;
        /// <summary>
        /// Child view model whose SelectableItem list and command drive the channel drop-down.
        /// </summary>
        private FilterDropDownViewModel _itsChannelDropDownViewModel;
        private ICommand _itsChannelFilterCommand;
        private ICommand _itsDataRateFilterCommand;
        private ICommand _itsMacFilterCommand;
        private ICommand _itsRssiFilterCommand;
        private bool _itsShowInvalidPacketsFlag;
        private ICommand _itsSsidOrVendorFilterCommand;
        private List<string> _itsSsidOrVendorList;
        private FilterElement _itsSsidOrVendorFilterElement;
        private List<string> _itsMacAddressList;
        private FilterElement _itsDataRateFilterElement;
        private FilterElement _itsMacFilterElement;
        private FilterElement _itsRssiFilterElement;
        private IValidator _itsMacAddressValidator;

        public FilterDropDownViewModel ItsChannelDropDownViewModel
        {
            get { return _itsChannelDropDownViewModel; }
            set { _itsChannelDropDownViewModel = value; }
        }

        /// <summary>
        /// The command setters are private, so the view can bind to these commands but cannot
        /// replace them.
        /// </summary>
        public ICommand ItsChannelFilterCommand
        {
            get { return _itsChannelFilterCommand; }
            private set { _itsChannelFilterCommand = value; }
        }

        /// <summary>
        /// This is the same IValidator type as FilterTextBox.Validator, so it can be bound there
        /// directly.
        /// </summary>
        public IValidator ItsMacAddressValidator { get { return _itsMacAddressValidator; } set { _itsMacAddressValidator = value; } }

        public ICommand ItsDataRateFilterCommand
        {
            get { return _itsDataRateFilterCommand; }
            private set { _itsDataRateFilterCommand = value; }
        }

        public FilterElement ItsDataRateFilterElement
        {
            get { return _itsDataRateFilterElement; }
            set { _itsDataRateFilterElement = value; }
        }

        public ICommand ItsMacFilterCommand
        {
            get { return _itsMacFilterCommand; }
            private set { _itsMacFilterCommand = value; }
        }

        public FilterElement ItsMacFilterElement
        {
            get { return _itsMacFilterElement; }
            set { _itsMacFilterElement = value; }
        }

        public ICommand ItsRssiFilterCommand
        {
            get { return _itsRssiFilterCommand; }
            private set { _itsRssiFilterCommand = value; }
        }

        public FilterElement ItsRssiFilterElement
        {
            get { return _itsRssiFilterElement; }
            set { _itsRssiFilterElement = value; }
        }

        public bool ItsShowInvalidPacketsFlag
        {
            get { return _itsShowInvalidPacketsFlag; }
            set { _itsShowInvalidPacketsFlag = value; }
        }

        public ICommand ItsSsidOrVendorFilterCommand
        {
            get { return _itsSsidOrVendorFilterCommand; }
            private set { _itsSsidOrVendorFilterCommand = value; }
        }

        public FilterElement ItsSsidOrVendorFilterElement
        {
            get { return _itsSsidOrVendorFilterElement; }
            set { _itsSsidOrVendorFilterElement = value; }
        }

        /// <summary>
        /// A List&lt;string&gt; can be bound to FilterTextBox.DropDownList, which accepts
        /// IEnumerable&lt;string&gt;.
        /// </summary>
        public List<String> ItsSsidOrVendorList
        {
            get { return _itsSsidOrVendorList; }
            set { _itsSsidOrVendorList = value; }
        }

        public List<String> ItsMacAddressList
        {
            get { return _itsMacAddressList; }
            set { _itsMacAddressList = value; }
        }
    }
}
