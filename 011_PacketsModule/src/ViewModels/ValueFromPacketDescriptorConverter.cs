using System;
using System.Windows;
using System.Windows.Data;
using ParserLibInterface;
using PacketsModule.Views;
using SharedVisualizationModule.DataModel.Converters;

namespace PacketsModule.ViewModels
{
    /// <summary>
    /// Declared as IPacketDescriptor to float, though the type also holds an image path format.
    /// </summary>
    [ValueConversion(typeof(IPacketDescriptor), typeof(float))]
    public class ValueFromPacketDescriptorConverter : IValueConverter
    {
        /// <summary>
        /// The {0} placeholder takes an image file name, giving a path relative to the view.
        /// </summary>
        private const String ImagePathFormatString = "../Resources/Images/{0}";
        private readonly int valueIndex;
    }
}
