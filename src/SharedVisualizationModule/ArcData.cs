/*
 * Plain data holder for one arc's figures: data rates, bytes, packet count, channels, child and
 * grandchild counts, parent flag, retry rate and time. Arc reads ItsChildrenCount for its client
 * count. The auto-properties do not use the private fields above them, and ItsChannels keeps the
 * caller's list reference.
 */
using System.Collections.Generic;

namespace SharedVisualizationModule
{
	public class ArcData
	{
		private List<float> _channels;

		private double _dataRate;

		private double _dataRateOfOverChunk;

		private uint _highestChannel;

		private int _thisNodesKids;

		private int _thisNodesGrandnKids;

		private bool _hasParent;

		private double _normalUsage;

		private double _minimumDataRate;

		private float _ratry;

		private double _bytes;

		public double ItsAggregateDataRate
		{
			get;
			set;
		}

		public double ItsBytes
		{
			get;
			set;
		}

		public uint ItsChannel
		{
			get;
			set;
		}

		public List<float> ItsChannels
		{
			get;
			set;
		}

		public int ItsChildrenCount
		{
			get;
			set;
		}

		public int ItsGrandChildrenCount
		{
			get;
			set;
		}

		public bool ItsHasParentFlag
		{
			get;
			set;
		}

		public double ItsMinimumDataRate
		{
			get;
			set;
		}

		public double ItsPacketCount
		{
			get;
			set;
		}

		public float ItsRetryRate
		{
			get;
			set;
		}

		public double ItsTime
		{
			get;
			set;
		}
	}
}
