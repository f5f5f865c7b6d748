/*
 * Code-behind for a filter text box that acts as a WPF ICommandSource, exposing Command,
 * CommandParameter and CommandTarget. It also offers a label, a suggestion list, a validator, two
 * option texts and a box-only switch. Every property is a dependency property, so view model
 * values such as commands, validators and string lists from PrimaryFiltersViewModel can be bound
 * to it from XAML.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Filters.ViewModels;
using RalnoVan.Infrastructure.Interfaces;

namespace Filters.Views
{
    /// <summary>
    /// Interaction logic for FilterTextBox.xaml
    /// </summary>
    public partial class FilterTextBox : UserControl, ICommandSource
    {
        /// <summary>
        /// Every registration here passes no metadata. Defaults are therefore null for reference
        /// types and false for ShowBoxOnly, and no change callback runs.
        /// </summary>
        public static DependencyProperty LabelTextProperty = DependencyProperty.Register("LabelText", typeof(string), typeof(FilterTextBox));
        /// <summary>
        /// Each registered name matches its CLR wrapper, and XAML and bindings find the property by
        /// that name, so a rename must change both together.
        /// </summary>
        public static readonly DependencyProperty DropDownListProperty = DependencyProperty.Register("DropDownList", typeof(IEnumerable<string>), typeof(FilterTextBox));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(FilterTextBox));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(FilterTextBox));
        public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(FilterTextBox));
        public static readonly DependencyProperty ValidatorProperty = DependencyProperty.Register("Validator", typeof(IValidator), typeof(FilterTextBox));
        public static readonly DependencyProperty FirstOptionTextProperty = DependencyProperty.Register("FirstOptionText", typeof(string), typeof(FilterTextBox));
        public static readonly DependencyProperty SecondOptionTextProperty = DependencyProperty.Register("SecondOptionText", typeof(string), typeof(FilterTextBox));
        public static readonly DependencyProperty ShowBoxOnlyProperty = DependencyProperty.Register("ShowBoxOnly", typeof(bool), typeof(FilterTextBox));

        /// <summary>
        /// The wrappers only call GetValue and SetValue. Bindings and XAML set the dependency
        /// property directly and skip the wrapper, so logic added to a setter would not run for
        /// them.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }

        public IEnumerable<string> DropDownList
        {
            get { return (IEnumerable<string>)GetValue(DropDownListProperty); }
            set { SetValue(DropDownListProperty, value); }
        }

        public string FirstOptionText
        {
            get { return (string)GetValue(FirstOptionTextProperty); }
            set { SetValue(FirstOptionTextProperty, value); }
        }

        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        public string SecondOptionText
        {
            get { return (string)GetValue(SecondOptionTextProperty); }
            set { SetValue(SecondOptionTextProperty, value); }
        }

        /// <summary>
        /// The unboxing cast works because an unset bool dependency property returns false, not
        /// null.
        /// </summary>
        public bool ShowBoxOnly
        {
            get { return (bool)GetValue(ShowBoxOnlyProperty); }
            set { SetValue(ShowBoxOnlyProperty, value); }
        }

        public IValidator Validator
        {
            get { return (IValidator)GetValue(ValidatorProperty); }
            set { SetValue(ValidatorProperty, value); }
        }
    }
}
