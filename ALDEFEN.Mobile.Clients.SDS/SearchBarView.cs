using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using static ALDEFEN.Mobile.Branding;
using Xamarin;
using Xamarin.Forms;

namespace ALDEFEN.Mobile.Clients.SDS
{
    public class SearchBarView : Entry
    {
        /// <summary>
        /// Provides a searchable entry view.
        /// </summary>
        /// <param name="searchableListView">ListView that should be searched. This view automatically updates with the search result.</param>
        /// <param name="items">List of items that should be searched in. If list is not updated this list provides the filtered result when the serch text is emptied.</param>
        public SearchBarView (ListView searchableListView, IEnumerable<Item> items)
        {
            Placeholder = Texts.NavigationTextSearchPlaceholder;
            BackgroundColor = Color.White;
            HeightRequest = 25;
            this.SetBinding (Entry.TextProperty, (MainPageViewModel vm) => vm.SearchText);

            // The filter runs when the text changes and, while there is one, when the items change,
            // so the list follows the items; cleared text gives the items themselves back.
            EventHandler<TextChangedEventArgs> filter = (sender, e) => 
            {
                Insights.Track("Enter SearchBar TextChanged");

                if (searchableListView == null)
                {
                    Insights.Track("SearchBar ListView is empty");
                    return;
                }
                string searchText = ((SearchBarView)sender).Text;
                Insights.Track("SearchBar SearchText: " + searchText);

                if (!string.IsNullOrWhiteSpace(searchText))
                {
                    if (items != null) 
                    {
                        // Keeps only instances of subclasses of Item and drops plain Item objects.
                        var shown = items.Where (t =>
                            !(t.GetType () == typeof(Item)));

                        if (shown.Any ()) 
                        {
                            // The match is a case-insensitive substring on Name. For example,
                            // "doc" matches "MyDocs". A null Name would throw here.
                            searchableListView.ItemsSource = shown
                                .Where (t => (t.Name.ToLower ()
                                    .Contains (searchText.ToLower ())));
                            Insights.Track("SearchBar items filtered");
                        } 
                        else 
                        {                        
                            searchableListView.ItemsSource = shown;
                            Insights.Track("SearchBar list is empty"); 
                        }
                    }
                    else 
                    {                        
                        Insights.Track("SearchBar list is empty");
                    }
                } 
                else 
                {
                    // Empty or whitespace text restores the list as it was given.
                    searchableListView.ItemsSource = items;
                }
                Insights.Track("Exit SearchBar TextChanged");
            };    
            TextChanged += filter;
            if (items is INotifyCollectionChanged changes)
                changes.CollectionChanged += (sender, e) => { if (!string.IsNullOrWhiteSpace (Text)) filter (this, null); };
        }
    }
}
