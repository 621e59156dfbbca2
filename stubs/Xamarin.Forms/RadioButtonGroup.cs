// Part of the Xamarin.Forms stand-in: RadioButtonGroup, a layout naming the group of its radio buttons and keeping the chosen Value.
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    public static class RadioButtonGroup
    {
        public static readonly BindableProperty GroupNameProperty = BindableProperty.CreateAttached("GroupName", typeof(string), typeof(RadioButtonGroup), null,
            propertyChanged: (b, o, n) => OnGroupNameChanged(b, (string)n));

        public static readonly BindableProperty SelectedValueProperty = BindableProperty.CreateAttached("SelectedValue", typeof(object), typeof(RadioButtonGroup), null,
            BindingMode.TwoWay, propertyChanged: (b, o, n) => OnSelectedValueChanged(b, n));

        public static string GetGroupName(BindableObject bindable)
        {
            return (string)bindable.GetValue(GroupNameProperty);
        }

        public static void SetGroupName(BindableObject bindable, string groupName)
        {
            bindable.SetValue(GroupNameProperty, groupName);
        }

        public static object GetSelectedValue(BindableObject bindable)
        {
            return bindable.GetValue(SelectedValueProperty);
        }

        public static void SetSelectedValue(BindableObject bindable, object value)
        {
            bindable.SetValue(SelectedValueProperty, value);
        }

        internal static IEnumerable<RadioButton> Descendants(Element root)
        {
            foreach (var child in root.LogicalChildren)
            {
                if (child is RadioButton radio)
                {
                    yield return radio;
                }
                foreach (var nested in Descendants(child))
                {
                    yield return nested;
                }
            }
        }

        internal static void OnRadioChecked(RadioButton radio)
        {
            for (var e = radio.Parent; e != null; e = e.Parent)
            {
                var name = GetGroupName(e);
                if (name != null && name == radio.GroupName)
                {
                    SetSelectedValue(e, radio.Value);
                    return;
                }
            }
        }

        static void OnGroupNameChanged(BindableObject bindable, string name)
        {
            if (!(bindable is Element layout))
            {
                return;
            }
            foreach (var radio in Descendants(layout))
            {
                radio.GroupName = name;
            }
            layout.ChildAdded -= OnLayoutChildAdded;
            layout.ChildAdded += OnLayoutChildAdded;
        }

        static void OnLayoutChildAdded(object sender, ElementEventArgs e)
        {
            var name = GetGroupName((BindableObject)sender);
            foreach (var radio in (e.Element is RadioButton r ? new[] { r } : Enumerable.Empty<RadioButton>()).Concat(Descendants(e.Element)))
            {
                radio.GroupName = name;
                if (radio.IsChecked)
                {
                    SetSelectedValue((BindableObject)sender, radio.Value);
                }
                else if (radio.Value != null && Equals(radio.Value, GetSelectedValue((BindableObject)sender)))
                {
                    radio.IsChecked = true;
                }
            }
        }

        static void OnSelectedValueChanged(BindableObject bindable, object value)
        {
            if (!(bindable is Element layout) || value == null)
            {
                return;
            }
            foreach (var radio in Descendants(layout))
            {
                if (Equals(radio.Value, value) && !radio.IsChecked)
                {
                    radio.IsChecked = true;
                }
            }
        }
    }
}
