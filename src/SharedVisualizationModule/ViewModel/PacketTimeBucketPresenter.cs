/*
 * Draws a list of packet time buckets as a bar chart bitmap for one measure at a time, chosen by
 * ItsType: air time, packets, or bytes for any other type. GetBitmap reads each bucket's value
 * through BucketValue and scales it against that type's entry in ItsPacketBucketsMaxDict. It
 * caches the frozen bitmap per type in ItsBitmaps, and ClearBitmap empties that cache so the next
 * call redraws.
 */
using Infrastructure.Enums;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Enums;
using System;
using System.Collections.Generic;
using System.Windows;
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
        private static IDictionary<TreepieTypeEnum, double> m_PacketBucketsMaxDict;
        private Pen m_Pen;
        private IDictionary<TreepieTypeEnum, BitmapSource> m_Bitmaps;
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
                // A null bucket list counts as empty, so GetBitmap draws no bars instead of
                // failing.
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

        public Typeface ItsTypeface
        {
            get; protected set;
        }

        //####################################################################################
        /// <summary>
        /// Draws one bar per time bucket, its height the bucket's value for ItsType over the
        /// largest value of that type, into a bitmap of the given size. The bitmap is kept for its
        /// type and handed out again until ClearBitmap.
        /// </summary>
        public override BitmapSource GetBitmap(Size size)
        {
            // The cache is created on first use, so ClearBitmap before any draw finds null and
            // does nothing.
            if (ItsBitmaps == null)
                ItsBitmaps = new Dictionary<TreepieTypeEnum, BitmapSource>();
            // The cache key is the type alone, not the size: a later call with another size gets
            // the bitmap drawn at the first size until ClearBitmap runs.
            if (ItsBitmaps.TryGetValue(ItsType, out BitmapSource kept))
                return kept;

            // RenderTargetBitmap needs positive pixel sizes, so fractional sizes are truncated and
            // zero is raised to 1.
            int width = Math.Max(1, (int)size.Width);
            int height = Math.Max(1, (int)size.Height);
            double maximum = 0;
            // A missing dictionary or type leaves maximum at 0, which skips the loop and yields an
            // empty bitmap of the requested size.
            if (ItsPacketBucketsMaxDict != null)
                ItsPacketBucketsMaxDict.TryGetValue(ItsType, out maximum);
            var visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                Brush brush = FillBrush ?? new SolidColorBrush(ItsForeColor);
                // Bars share the width evenly, e.g. 300 pixels over 6 buckets gives 50 each; with
                // no buckets the divisor stays 1.
                double barWidth = (double)width / Math.Max(1, ItsCount);
                for (int i = 0; maximum > 0 && i < ItsCount; i++)
                {
                    // Heights scale to the type's maximum and rise from the bottom edge: a value
                    // of 40 against a maximum of 80 in a 100-pixel bitmap gives a 50-pixel bar
                    // starting at y = 50.
                    double barHeight = BucketValue(ItsPacketTimeBucket[i]) / maximum * height;
                    context.DrawRectangle(brush, null, new Rect(i * barWidth, height - barHeight, barWidth, barHeight));
                }
            }
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            // Freezing makes the bitmap read-only, so WPF can share it across threads and the
            // cached copy cannot be changed.
            bitmap.Freeze();
            ItsBitmaps[ItsType] = bitmap;
            return bitmap;
        }

        //####################################################################################
        public override void ClearBitmap()
        {
            ItsBitmaps?.Clear();
        }

        private Double BucketValue(PacketModel.PacketTimeBucket bucket)
        {
            switch (ItsType)
            {
                case TreepieTypeEnum.AirTime:
                    return bucket.ItsAggregateAirTimeTicks;
                case TreepieTypeEnum.Packets:
                    return bucket.ItsPackets;
                default:
                    return bucket.ItsBytes;
            }
        }
    }
}
