/*
 * Holds static native handles, link-type constants and a validation enum, so all users share one
 * state.
 */
using System;

#pragma warning disable 169

namespace RalnoVan.Airpcap
{
	public sealed class Capture
	{
		private enum ValidationType : int
		{
			AcceptEverything = 1,
			AcceptCorrectFrames = 2,
			AcceptCorruptFrames = 3,
			Unknown = 4,
		}
		/// <summary>
		/// Static and get-only, so only a static initializer or constructor can assign it.
		/// </summary>
		public static byte[] ItsCurrentPacketData
		{
			get;
		}
		private const int LinkType80211 = 105;
		private const int LinkTypePpi = 192;
		private const int LinkTypeRadiotap = 127;
		private static IntPtr itsAdapterHandle;
		private static IntPtr itsErrorBuffer;
		private static IntPtr itsPacketHeader;
		private static IntPtr itsPacketData;
		private static IntPtr itsDumpHandle;
	}
}
