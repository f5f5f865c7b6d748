using System.Collections.Generic;
using System.Windows.Data;
using ParserLibInterface;
using PacketsModule.Views;
using SharedVisualizationModule.DataModel.Converters;

namespace PacketsModule.ViewModels
{
    /// <summary>
    /// Declared as a string-to-string conversion; the tooltip text comes from tooltipDictionary.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class TooltipFromPacketDescriptorConverter : IValueConverter
    {
        private Dictionary<string, string> tooltipDictionary;
    }
}
