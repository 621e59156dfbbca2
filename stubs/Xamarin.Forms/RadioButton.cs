// Part of the Xamarin.Forms stand-in: RadioButton (set IsChecked to choose it; others of its group are unchecked).
using System;
using System.Linq;

namespace Xamarin.Forms
{
    [ContentProperty("Content")]
    public class RadioButton : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(object), typeof(RadioButton), null);

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(object), typeof(RadioButton), null);

        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(RadioButton), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((RadioButton)b).OnIsCheckedChanged((bool)n));

        public static readonly BindableProperty GroupNameProperty = BindableProperty.Create(nameof(GroupName), typeof(string), typeof(RadioButton), null);

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(RadioButton), Color.Default);

        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public string GroupName
        {
            get => (string)GetValue(GroupNameProperty);
            set => SetValue(GroupNameProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        void OnIsCheckedChanged(bool isChecked)
        {
            if (isChecked)
            {
                foreach (var other in GroupMates())
                {
                    other.IsChecked = false;
                }
                RadioButtonGroup.OnRadioChecked(this);
            }
            CheckedChanged?.Invoke(this, new CheckedChangedEventArgs(isChecked));
        }

        System.Collections.Generic.IEnumerable<RadioButton> GroupMates()
        {
            if (string.IsNullOrEmpty(GroupName))
            {
                return Parent == null ? Enumerable.Empty<RadioButton>()
                    : Parent.LogicalChildren.OfType<RadioButton>().Where(r => r != this && string.IsNullOrEmpty(r.GroupName)).ToList();
            }
            Element root = this;
            while (root.Parent != null && !(root is Page))
            {
                root = root.Parent;
            }
            return RadioButtonGroup.Descendants(root).Where(r => r != this && r.GroupName == GroupName).ToList();
        }
    }
}
