/*
 * Declares the state of an ICaptureHandler that MEF exports under the contract name
 * "AirpcapCaptureHandler", which is the name a container import must ask for to get it.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using CaptureModule;
using CaptureModule.Interfaces;
using CaptureModule.Services;

#pragma warning disable 169

namespace RalnoVan.Airpcap
{
	[Export("AirpcapCaptureHandler", typeof(ICaptureHandler))]
	public class AirpcapCaptureHandler : ICaptureHandler
	{
		/// <summary>
		/// With C# escapes this holds the Windows device path \\.\airpcap_any.
		/// </summary>
		private const string AnyAdapterName = "\\\\.\\airpcap_any";
		/// <summary>
		/// Get-only auto-properties can be set only in a constructor or initializer, so they stay
		/// fixed after construction.
		/// </summary>
		public List<CaptureDevice> ItsAdapterList
		{
			get;
		}
		public int ItsBondingValue
		{
			get;
			set;
		}
		public bool ItsBondingSupportedFlag
		{
			get;
		}
		public int ItsPriority
		{
			get;
		}
		public bool ItsSupportsMultipleCaptureStreamsFlag
		{
			get;
		}
		public string ItsCaptureFileName
		{
			get;
			// The private setter lets callers read this value but only this class change it.
			private set;
		}
		public bool ItsCaptureActiveFlag
		{
			get;
			private set;
		}
		public bool ItsTrimmingSupportedFlag
		{
			get;
		}
		public bool ItsTrimDataPacketsFlag
		{
			get;
			set;
		}
		private readonly LivePacketCounter itsPacketCounter;
		private List<CaptureDevice> itsAdapters;
		private int itsChannel;
		private bool itsStopRequestedFlag;
		private readonly bool itsInitializedFlag;
		private CancellationTokenSource itsCancellationTokenSource;
		private List<string> itsCaptureFiles;
		private string itsAdapterName;
		private bool itsAdapterOpenFlag;
	}
}
