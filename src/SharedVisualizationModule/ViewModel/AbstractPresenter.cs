/*
 * Base for bitmap producers: subclasses implement GetBitmap for a requested size and ClearBitmap,
 * and may use the protected FillBrush and ItsForeColor.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SharedVisualizationModule.ViewModel
{
	public abstract class AbstractPresenter
	{
		protected SolidColorBrush FillBrush;

		public Color ItsForeColor
		{
			get;
			set;
		}

		public abstract void ClearBitmap();

		public abstract BitmapSource GetBitmap(Size size);
	}
}
