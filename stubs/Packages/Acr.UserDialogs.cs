// Stand-in for the Acr.UserDialogs package (native alerts, toasts, progress, confirm, prompt and
// action sheets). Alerts, toasts and progress are printed on the console; confirm, prompt and
// action sheet print their choices and take the answer as a typed line (the user's hand).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum InputType { Default, Number, Password }

    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public Action OnOk { get; set; }
    }

    public class ActionSheetOption
    {
        public ActionSheetOption(string text, Action action = null)
        {
            Text = text;
            Action = action;
        }

        public string Text { get; }
        public Action Action { get; }
    }

    public class ActionSheetConfig
    {
        public string Title { get; set; }
        public IList<ActionSheetOption> Options { get; } = new List<ActionSheetOption>();

        public ActionSheetConfig SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public ActionSheetConfig Add(string text, Action action = null)
        {
            Options.Add(new ActionSheetOption(text, action));
            return this;
        }
    }

    public class PromptResult
    {
        public bool Ok { get; set; }
        public string Text { get; set; }
    }

    public class PromptConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public string Placeholder { get; set; }
        public InputType InputType { get; set; }
        public bool IsCancellable { get; set; } = true;
        public Action<PromptResult> OnResult { get; set; }
    }

    public class ProgressDialogConfig
    {
        public string Title { get; set; }
        public string CancelText { get; set; }
        public bool IsDeterministic { get; set; }
        public bool AutoShow { get; set; } = true;
        public Action OnCancel { get; set; }
    }

    public interface IProgressDialog : IDisposable
    {
        int PercentComplete { get; set; }
        bool IsShowing { get; }
        void Show();
        void Hide();
    }

    public interface IUserDialogs
    {
        void Alert(string message, string title = null, string okText = "Ok");
        void Alert(AlertConfig config);
        Task AlertAsync(string message, string title = null, string okText = "Ok");
        void ActionSheet(ActionSheetConfig config);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = "Ok", string cancelText = "Cancel");
        IDisposable Prompt(PromptConfig config);
        Task<PromptResult> PromptAsync(PromptConfig config);
        Task<PromptResult> PromptAsync(string message, string title = null, string okText = "Ok", string cancelText = "Cancel", string placeholder = "", InputType inputType = InputType.Default);
        void InfoToast(string title, string description = null, int timeoutMillis = 3000);
        IProgressDialog Progress(ProgressDialogConfig config);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new ConsoleDialogs();

        /// <summary>The platform hook; the console needs no top activity.</summary>
        public static void Init(Func<object> topActivityFactory)
        {
        }
    }

    /// <summary>Every dialog is a few lines on the console; answers are read on the calling thread.</summary>
    public class ConsoleDialogs : IUserDialogs
    {
        static readonly object consoleLock = new object();

        static void Print(string text)
        {
            lock (consoleLock)
            {
                Console.WriteLine(text);
            }
        }

        /// <summary>Prints the title and the numbered choices, reads a line and returns the chosen index, or -1.</summary>
        static int Choose(string title, IList<string> choices)
        {
            string line;
            lock (consoleLock)
            {
                Console.WriteLine("[choose] " + title);
                for (int i = 0; i < choices.Count; i++)
                    Console.WriteLine($"  {i + 1}. {choices[i]}");
                Console.Write("> ");
                line = Console.In.ReadLine()?.Trim();
            }

            if (int.TryParse(line, out var n) && n >= 1 && n <= choices.Count)
                return n - 1;
            for (int i = 0; i < choices.Count; i++)
                if (string.Equals(choices[i], line, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        public void Alert(string message, string title = null, string okText = "Ok")
        {
            Alert(new AlertConfig { Message = message, Title = title, OkText = okText });
        }

        public void Alert(AlertConfig config)
        {
            Print($"[alert] {config.Title}: {config.Message} [{config.OkText}]");
            // OnOk runs at once, as soon as the line is printed, while the package calls it only
            // when the user taps the button.
            config.OnOk?.Invoke();
        }

        public Task AlertAsync(string message, string title = null, string okText = "Ok")
        {
            Alert(message, title, okText);
            // The task is already complete when returned, while the package completes it only when
            // the alert is dismissed.
            return Task.CompletedTask;
        }

        public void ActionSheet(ActionSheetConfig config)
        {
            var texts = new List<string>();
            foreach (var option in config.Options)
                texts.Add(option.Text);
            var chosen = Choose(config.Title, texts);
            if (chosen >= 0)
                config.Options[chosen].Action?.Invoke();
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = "Ok", string cancelText = "Cancel")
        {
            return Task.FromResult(Choose($"{title}: {message}", new[] { okText, cancelText }) == 0);
        }

        /// <summary>An empty line (or the end of input) cancels.</summary>
        PromptResult Ask(PromptConfig config)
        {
            string line;
            lock (consoleLock)
            {
                Console.WriteLine($"[prompt] {config.Title}: {config.Message} [{config.Placeholder}] ({config.OkText}: type a line, {config.CancelText}: an empty line)");
                Console.Write("> ");
                line = Console.In.ReadLine();
            }

            // An empty answer always counts as cancel here, so OK with empty text cannot happen,
            // unlike the package, where OK with an empty field gives Ok true; IsCancellable and
            // InputType play no part.
            return new PromptResult { Ok = !string.IsNullOrEmpty(line), Text = line ?? string.Empty };
        }

        public IDisposable Prompt(PromptConfig config)
        {
            config.OnResult?.Invoke(Ask(config));
            // The answer has already been given when this returns, so disposing the result closes
            // nothing, while the package's result dismisses a still-open prompt.
            return new ProgressDialog(null);
        }

        public Task<PromptResult> PromptAsync(PromptConfig config)
        {
            return Task.FromResult(Ask(config));
        }

        public Task<PromptResult> PromptAsync(string message, string title = null, string okText = "Ok", string cancelText = "Cancel", string placeholder = "", InputType inputType = InputType.Default)
        {
            return PromptAsync(new PromptConfig { Message = message, Title = title, OkText = okText, CancelText = cancelText, Placeholder = placeholder, InputType = inputType });
        }

        public void InfoToast(string title, string description = null, int timeoutMillis = 3000)
        {
            Print($"[toast] {title} {description}".TrimEnd());
        }

        public IProgressDialog Progress(ProgressDialogConfig config)
        {
            // CancelText, OnCancel and IsDeterministic are ignored here: no cancel choice is
            // offered, and a percentage is printed whatever the mode.
            var dialog = new ProgressDialog(config.Title);
            if (config.AutoShow)
                dialog.Show();
            return dialog;
        }

        class ProgressDialog : IProgressDialog
        {
            readonly string title;
            int percent;

            public ProgressDialog(string title)
            {
                this.title = title;
            }

            public bool IsShowing { get; private set; }

            public int PercentComplete
            {
                get { return percent; }
                set
                {
                    if (value == percent)
                        return;
                    percent = value;
                    if (IsShowing)
                        Print($"[progress] {title} {percent}%");
                }
            }

            public void Show()
            {
                if (!IsShowing)
                    Print($"[progress] {title} {percent}%");
                IsShowing = true;
            }

            public void Hide()
            {
                IsShowing = false;
            }

            public void Dispose()
            {
                Hide();
            }
        }
    }
}
