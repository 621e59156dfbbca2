// Part of the Xamarin.Forms stand-in: SelectableItemsView (SelectItemAt(n) is the user choosing item n).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class SelectableItemsView : StructuredItemsView
    {
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SelectableItemsView), SelectionMode.None);

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectableItemsView), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SelectableItemsView)b).OnSelectedItemChanged(o, n));

        /// <summary>
        /// Changing this list directly raises nothing in this stub; Xamarin.Forms raises
        /// SelectionChanged for such changes as well.
        /// </summary>
        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(nameof(SelectedItems), typeof(IList<object>), typeof(SelectableItemsView), null, BindingMode.OneWay, defaultValueCreator: b => new ObservableCollection<object>());

        public static readonly BindableProperty SelectionChangedCommandProperty = BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SelectableItemsView), null);

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public IList<object> SelectedItems
        {
            get => (IList<object>)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        public ICommand SelectionChangedCommand
        {
            get => (ICommand)GetValue(SelectionChangedCommandProperty);
            set => SetValue(SelectionChangedCommandProperty, value);
        }

        // The user chooses item n: with SelectionMode Single it becomes SelectedItem; with Multiple it is added to or
        // removed from SelectedItems. SelectionChangedCommand then SelectionChanged follow.
        public void SelectItemAt(int index)
        {
            if (index < 0 || index >= Items.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            var item = Items[index];
            if (SelectionMode == SelectionMode.Single)
            {
                SelectedItem = item;
            }
            else if (SelectionMode == SelectionMode.Multiple)
            {
                var previous = SelectedItems.ToList();
                if (SelectedItems.Contains(item))
                {
                    SelectedItems.Remove(item);
                }
                else
                {
                    SelectedItems.Add(item);
                }
                NotifySelectionChanged(previous, SelectedItems.ToList());
            }
        }

        void OnSelectedItemChanged(object oldItem, object newItem)
        {
            NotifySelectionChanged(oldItem == null ? new List<object>() : new List<object> { oldItem },
                newItem == null ? new List<object>() : new List<object> { newItem });
        }

        void NotifySelectionChanged(IReadOnlyList<object> previous, IReadOnlyList<object> current)
        {
            var command = SelectionChangedCommand;
            // This stub checks and runs the command with null; Xamarin.Forms passes
            // SelectionChangedCommandParameter.
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
            var args = new SelectionChangedEventArgs(previous, current);
            SelectionChanged?.Invoke(this, args);
        }
    }
}
