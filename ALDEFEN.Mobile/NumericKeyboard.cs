/*
 * Builds an on-screen numeric keypad as a grid of four equal rows and three equal columns. Digits
 * 7-9, 4-6 and 1-3 fill the first three rows, 0 sits in the bottom middle, and a backspace key
 * sits in the bottom right. Each digit press appends to both the ResultText label and the
 * ResultInput entry. Backspace trims the label and copies it into the entry, and Clear empties
 * both. Each constructor sets the colours and the entry before calling drawKeyboard, because the
 * buttons copy those values when they are created.
 */
using Xamarin.Forms;

namespace ALDEFEN.Mobile
{
	public class NumericKeyboard : Grid
	{
		readonly Color buttonColor;
		readonly Color buttonTextColor;

		public NumericKeyboard()
		{
			// Buttons copy BorderRadius when they are built, so changing this property after
			// construction does not reach existing buttons.
			BorderRadius = 0;
			this.buttonColor = Color.White;
			this.buttonTextColor = Color.Black;
			this.ResultInput = new RoundedEntry(string.Empty, null, true, true, false, null);
			this.drawKeyboard();
		}

		public NumericKeyboard(Color buttonColor, Color buttonTextColor)
		{
			this.BorderRadius = 0;
			this.buttonColor = buttonColor;
			this.buttonTextColor = buttonTextColor;
			this.ResultInput = new RoundedEntry(string.Empty, null, true, true, false, null);
			this.drawKeyboard();
		}

		public NumericKeyboard(Color buttonColor, Color buttonTextColor, RoundedEntry entry)
		{
			this.BorderRadius = 0;
			this.buttonColor = buttonColor;
			this.buttonTextColor = buttonTextColor;
			// The caller's entry is switched to masked input, and keypresses are then typed into
			// it.
			entry.Entry.IsPassword = true;
			this.ResultInput = entry;
			this.drawKeyboard();
		}

		public ALDEFENLabel ResultText { get; private set; }

		public RoundedEntry ResultInput { get; private set; }

		public int BorderRadius { get; set; }

		/// <summary>
		/// initializes the keyboard
		/// </summary>
		void drawKeyboard()
		{
			this.Padding = new Thickness(5, 0);
			this.RowSpacing = 5;
			this.ColumnSpacing = 5;

			this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

			this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			Children.Add(this.CreateNumberButton("7", 0, 0));
			Children.Add(this.CreateNumberButton("8", 0, 1));
			Children.Add(this.CreateNumberButton("9", 0, 2));
			Children.Add(this.CreateNumberButton("4", 1, 0));
			Children.Add(this.CreateNumberButton("5", 1, 1));
			Children.Add(this.CreateNumberButton("6", 1, 2));
			Children.Add(this.CreateNumberButton("1", 2, 0));
			Children.Add(this.CreateNumberButton("2", 2, 1));
			Children.Add(this.CreateNumberButton("3", 2, 2));
			Children.Add(this.CreateNumberButton("0", 3, 1));

			var back = new Button
			{
				Text = "<",
				BackgroundColor = this.buttonColor,
				TextColor = this.buttonTextColor,
				Font = Font.SystemFontOfSize(36),
				BorderRadius = this.BorderRadius
			};
			back.Clicked += this.OnBackspace;
			// Grid's Children.Add takes column before row, so this puts backspace in column 2, row
			// 3, the bottom right. This is the reverse of CreateNumberButton's (row, col) order.
			Children.Add(back, 2, 3);

			this.ResultText = new ALDEFENLabel
			{
				TextColor = Color.Black,
				XAlign = TextAlignment.End,
				YAlign = TextAlignment.Center,
				HeightRequest = 50,
				LineBreakMode = LineBreakMode.NoWrap
			};

			// Clear must run after ResultText is created just above, since it writes to the
			// label's Text.
			this.Clear();
		}

		private Button CreateNumberButton(string digit, int row, int col)
		{
			var button = new Button
			{
				Text = digit,
				BackgroundColor = this.buttonColor,
				TextColor = this.buttonTextColor,
				Font = Font.SystemFontOfSize(36),
				BorderRadius = this.BorderRadius
			};

			// These attached grid positions place the button when it is later added without
			// coordinates. For example, "0" gets row 3, column 1.
			SetRow(button, row);
			SetColumn(button, col);

			button.Clicked += this.OnSelectNumber;

			return button;
		}

		/// <summary>
		/// how we capture numeric input
		/// </summary>
		private void OnSelectNumber(object sender, System.EventArgs e)
		{
			// The cast relies on this handler being wired only to digit buttons, whose Text is the
			// digit to append.
			var button = (Button)sender;
			var pressed = button.Text;

			this.ResultText.Text += pressed;
			this.ResultInput.Entry.Text += pressed;
		}

		/// <summary>
		/// gets rid of characters that have been entered
		/// </summary>
		public void Clear()
		{
			this.ResultText.Text = string.Empty;
			this.ResultInput.Entry.Text = string.Empty;
		}

		private void OnBackspace(object sender, System.EventArgs e)
		{
			// The guard prevents Remove from being called with -1 on an empty label, which would
			// throw. For example, "123" becomes "12".
			if (this.ResultText.Text.Length > 0)
			{
				this.ResultText.Text = this.ResultText.Text.Remove(this.ResultText.Text.Length - 1);
				// The entry is overwritten with the label's text rather than trimmed on its own,
				// so any text that reached the entry another way is replaced.
				this.ResultInput.Entry.Text = this.ResultText.Text;
			}
		}
	}
}
