using System;
using System.Collections.Generic;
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

            // The handler captures the items parameter itself. Reassigning it below therefore
            // changes what later events filter and what is restored when the text is cleared.
            TextChanged += (sender, e) => 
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
                        // After the first non-empty search, items holds only these.
                        items = items.Where (t =>
                            !(t.GetType () == typeof(Item)));

                        if (items != null && items.Any ()) 
                        {
                            // The match is a case-insensitive substring on Name. For example,
                            // "doc" matches "MyDocs". A null Name would throw here.
                            searchableListView.ItemsSource = items
                                .Where (t => (t.Name.ToLower ()
                                    .Contains (searchText.ToLower ())));
                            Insights.Track("SearchBar items filtered");
                        } 
                        else 
                        {                        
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
                    // Empty or whitespace text restores the captured list, which may already be
                    // reduced to subclass items.
                    searchableListView.ItemsSource = items;
                }
                Insights.Track("Exit SearchBar TextChanged");
            };    
        }
    }
}
