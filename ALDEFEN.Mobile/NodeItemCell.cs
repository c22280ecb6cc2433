/*
 * Builds a list cell that shows an image beside a name line and a smaller detail line. The
 * constructor sets up the layout once. Each new binding context binds the views to that object's
 * Source, Aspect, Name, NameColor and Details properties and rebuilds the swipe menu. The menu
 * items do no work themselves: they publish the current item through MessagingCenter under fixed
 * message names, and a subscriber that listens for this cell type as sender carries out the
 * action.
 */
namespace ALDEFEN.Mobile
{
    using System;

    using Xamarin.Forms;

    public class NodeItemCell : ViewCell
    {
        private Image image;
        private Label firstRowLabel;
        private Label detailRowLabel;

        public NodeItemCell()
        {
            image = new Image
            {
                WidthRequest = 30,
                HeightRequest = 30,
                VerticalOptions = LayoutOptions.Center,
            };

            // End and Start alignment pull the two labels toward each other so the pair sits
            // centred in the row, and MiddleTruncation keeps both ends of long text visible.
            firstRowLabel = new Label
            {
                LineBreakMode = LineBreakMode.MiddleTruncation,
                VerticalOptions = LayoutOptions.End,
            };
            detailRowLabel = new Label
            {
                LineBreakMode = LineBreakMode.MiddleTruncation,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Branding.Colors.OutlineColor.ColorFromHexColor(),
                FontSize = 12,
            };

            var labelStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children =
                    {
                        firstRowLabel,
                        detailRowLabel
                    },
                Spacing = 0,
            };

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                    {
                        image,
                        labelStackLayout,
                    },
                Spacing = 15,
                Padding = new Thickness(15, 5, 10, 5),
            };

            View = layout;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null)
            {
                // Path strings must match property names on the bound object, because bindings are
                // resolved by name at runtime.
                image.SetBinding(Image.SourceProperty, new Binding("Source"));
                image.SetBinding(Image.AspectProperty, new Binding("Aspect"));
                firstRowLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                firstRowLabel.SetBinding(Label.TextColorProperty, new Binding("NameColor"));

                detailRowLabel.SetBinding(Label.TextProperty, new Binding("Details"));

                var item = (BindingContext as Item);
                // More and delete actions are added only for items that allow context actions. A
                // reused cell drops the actions built for its previous item first.
                ContextActions.Clear();
                if (item.CanHaveContextActions)
                {
                    var moreAction = new MenuItem { Text = Branding.Texts.MainPageTextActionMoreTitle };
                    // The "." path binds the parameter to the whole binding context, which is the
                    // item itself.
                    moreAction.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
                    moreAction.Clicked += (sender, e) =>
                    {
                        // BindingContext is read at tap time rather than captured here, so a
                        // recycled cell reports the item it currently shows.
                        MessagingCenter.Send(this, "open_node_actions", (Item)BindingContext);
                    };

                    var deleteAction = new MenuItem { Text = Branding.Texts.MainPageTextActionDeleteTitle, IsDestructive = true };
                    deleteAction.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
                    deleteAction.Clicked += (sender, e) =>
                    {
                        if (Device.OS == TargetPlatform.iOS)
                        {
                            // On iOS an extra message goes out before the delete message, so
                            // subscribers receive the offset change first.
                            MessagingCenter.Send(this, "change_cell_offset", (Item)BindingContext);
                        }

                        MessagingCenter.Send(this, "delete_node_action", (Item)BindingContext);
                    };

                    if (!ContextActions.Contains(moreAction))
                    {
                        ContextActions.Add(moreAction);
                    }

                    if (!ContextActions.Contains(deleteAction))
                    {
                        ContextActions.Add(deleteAction);
                    }
                }
            }
        }
    }
}
