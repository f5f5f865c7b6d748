using Infrastructure.Enums;
using RalnoVan.Infrastructure.Utils;
using RalnoVan.Packet.Models;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Enums;
using PacketModel.Models;
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SharedVisualizationModule.ViewModel
{
    //####################################################################################
    public class PacketTimeBucketPresenter : AbstractPresenter
    {
        //################################################################################
        private const Int32 PacketSizeKeyHeight = 15;
        private const Int32 PacketSizeKeyWidth = 5;
        private const Int32 TextSize = 50;
        private const Double TextDeltaY = 10;
        private IList<PacketModel.PacketTimeBucket> m_PacketTimeBucket;
        /// <summary>
        /// Static, so every presenter instance shares this dictionary.
        /// </summary>
        private static IDictionary<TreepieTypeEnum, double> m_PacketBucketsMaxDict;
        private Pen m_Pen;
        private IDictionary<TreepieTypeEnum, BitmapSource> m_Bitmaps;
        /// <summary>
        /// Per-instance limits per treepie type, kept apart from the shared static dictionary.
        /// </summary>
        private IDictionary<TreepieTypeEnum, Double> m_PacketBucketsMaxDictInternal;
        private IDictionary<TreepieTypeEnum, Double> m_PacketBucketsMinDictInternal;
        private TreepieTypeEnum m_Type;
        private Typeface m_Typeface;


        //################################################################################
        protected IDictionary<TreepieTypeEnum, BitmapSource> ItsBitmaps
        {
            get; set;
        }

        //####################################################################################
        public Int32 ItsCount
        {
            get
            {
                if (ItsPacketTimeBucket == null)
                    return 0;
                else return ItsPacketTimeBucket.Count;
            }
        }

        //####################################################################################
        public IDictionary<TreepieTypeEnum, double> ItsPacketBucketsMaxDict
        {
            get;
            set;
        }

        /// <summary>
        /// Lower value limit per treepie type, paired with ItsPacketBucketsMaxDict.
        /// </summary>
        public IDictionary<TreepieTypeEnum, double> ItsPacketBucketsMinDict
        {
            get; set;
        }
        public IList<PacketModel.PacketTimeBucket> ItsPacketTimeBucket
        {
            get;
            set;
        }

        //####################################################################################
        public TreepieTypeEnum ItsType
        {
            get;
            set;
        }

        /// <summary>
        /// Font used for the key text. Only this class and derived classes may change it.
        /// </summary>
        public Typeface ItsTypeface
        {
            get; protected set;
        }
    }
}
