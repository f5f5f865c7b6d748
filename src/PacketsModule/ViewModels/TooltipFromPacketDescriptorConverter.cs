/*
 * A one-way WPF value converter that swaps a string for its tooltip text from a dictionary given
 * at construction, leaving any other value unchanged.
 */
using System.Collections.Generic;
using System.Windows.Data;
using ParserLibInterface;
using PacketsModule.Views;

namespace PacketsModule.ViewModels
{
    [ValueConversion(typeof(string), typeof(string))]
    public class TooltipFromPacketDescriptorConverter : IValueConverter
    {
        /// <summary>
        /// Holds the caller's dictionary by reference, so later changes made through the caller's
        /// reference show up in lookups.
        /// </summary>
        private Dictionary<string, string> tooltipDictionary;

        public TooltipFromPacketDescriptorConverter(Dictionary<string, string> tooltipDictionary)
        {
            this.tooltipDictionary = tooltipDictionary;
        }

        /// <summary>
        /// The tooltip text for the given text, or the text itself where the dictionary has none.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string text = value as string;
            // Non-string values and strings with no entry are returned as the original object, not
            // as a copy or an empty string.
            return text != null && tooltipDictionary.TryGetValue(text, out string tooltip) ? tooltip : value;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the forward direction is supported, so a binding that writes back through this
            // converter throws.
            throw new System.NotSupportedException();
        }
    }
}
