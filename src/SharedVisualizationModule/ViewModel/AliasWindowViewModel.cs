/*
 * Exported view model for editing a BSSID's alias. It exposes the current alias, the BSSID as an
 * IMacAddress, the new alias and two command slots. The public auto-properties are separate from
 * the private fields, and the readonly alias service can be set only during construction.
 */
using RalnoVan.Infrastructure.ViewModels;
using PacketModel;
using RalnoVan.WiFi.Interfaces;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
namespace SharedVisualizationModule.ViewModel
{
	[Export]
	public class AliasWindowViewModel : NotificationObject
	{
		private readonly ApAliasService _aliasService;

		private string _currentAlias;

		private IMacAddress _currentBssid;

		private string _newAlias;

		private ICommand _edittingCompletedCommandVal;

		private ICommand _editCompletedCommandHandler;

		public ICommand ItsFinishedAliasEditingCommand
		{
			get;
			set;
		}

		public string ItsCurrentAlias
		{
			get;
			set;
		}

		public IMacAddress ItsBssid
		{
			get;
			set;
		}

		public string ItsNewAlias
		{
			get;
			set;
		}

		public ICommand ItsEditCompletedCommandHandler
		{
			get;
			set;
		}
	}
}
