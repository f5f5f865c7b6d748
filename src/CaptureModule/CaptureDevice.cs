/*
 * Describes one capture adapter as a plain settable data holder on a NotificationObject base: its
 * identity (index, name, description, MAC address), what it can tune (5 GHz flag, supported
 * channel list) and how it is configured.
 */
using RalnoVan.Infrastructure.Properties;
using System.Collections.Generic;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Interfaces;


namespace CaptureModule
{
    public class CaptureDevice : NotificationObject
    {
        int _deviceIndex;

        string _description;

        public string ItsDescription { get; set; }
        public int ItsDeviceIndex { get; set; }

        int _configuredChannelValue;

        string _name;

        public string ItsName { get; set; }

        IMacAddress _macAddress;

        public IMacAddress ItsMacAddress { get; set; }

        bool _supportFiveGHzFlag;

        public bool ItsSupportFiveGHzFlag { get; set; }

        List<int> _supportedChannels;
        /// <summary>
        /// Annotated NotNull so readers of the channel list can treat it as present.
        /// </summary>
        [NotNull]
        public List<int> ItsSupportedChannels { get; set; }

        public int ItsConfiguredChannel { get; set; }

        ChannelBondValuesEnum _configuredBonding;
        /// <summary>
        /// Bonding setting paired with ItsConfiguredChannel for the configured capture channel.
        /// </summary>
        public ChannelBondValuesEnum ItsConfiguredBonding { get; set; }
    }
}
