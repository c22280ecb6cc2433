// Stand-in for the DLToolkit.Forms.Controls.FlowListView package (a Forms ListView that lays its
// items out in columns). Each list row holds as many items as there are column templates; every
// item gets a view of its column's type, and tapping it raises FlowItemTapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public abstract class FlowColumnTemplateSelector
    {
        public abstract Type ViewType { get; set; }
    }

    public class FlowColumnSimpleTemplateSelector : FlowColumnTemplateSelector
    {
        public override Type ViewType { get; set; }
    }

    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(
            nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((FlowListView)bindable).ItemsSourceChanged(oldValue, newValue));

        List<FlowColumnTemplateSelector> flowColumnsTemplates = new List<FlowColumnTemplateSelector>();

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() =>
            {
                var grid = new Grid { ColumnSpacing = 0 };
                var cell = new ViewCell { View = grid };
                cell.BindingContextChanged += (sender, e) => Fill(grid, cell.BindingContext as IList);
                return cell;
            });
        }

        public event EventHandler<ItemTappedEventArgs> FlowItemTapped;

        public IList FlowItemsSource
        {
            get { return (IList)GetValue(FlowItemsSourceProperty); }
            set { SetValue(FlowItemsSourceProperty, value); }
        }

        public List<FlowColumnTemplateSelector> FlowColumnsTemplates
        {
            get { return flowColumnsTemplates; }
            set
            {
                flowColumnsTemplates = value;
                ForceReload();
            }
        }

        /// <summary>Follows the items: a changed collection is laid out again.</summary>
        void ItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= ItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += ItemsChanged;
            ForceReload();
        }

        void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => ForceReload();

        /// <summary>Groups the items into rows of one item per column again.</summary>
        public void ForceReload()
        {
            var columns = Math.Max(1, FlowColumnsTemplates?.Count ?? 1);
            var items = FlowItemsSource?.Cast<object>().ToList() ?? new List<object>();
            ItemsSource = Enumerable.Range(0, (items.Count + columns - 1) / columns)
                .Select(row => items.Skip(row * columns).Take(columns).ToList())
                .ToList();
        }

        /// <summary>Puts one view per item of the row into the row's grid.</summary>
        void Fill(Grid grid, IList row)
        {
            grid.Children.Clear();
            grid.ColumnDefinitions.Clear();
            for (int column = 0; column < FlowColumnsTemplates.Count; column++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                if (row == null || column >= row.Count)
                    continue;
                var item = row[column];
                var view = (View)Activator.CreateInstance(FlowColumnsTemplates[column].ViewType);
                view.BindingContext = item;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => FlowItemTapped?.Invoke(this, new ItemTappedEventArgs(row, item));
                view.GestureRecognizers.Add(tap);
                grid.Children.Add(view, column, 0);
            }
        }
    }
}
