// Stand-in for the system's Files app, which cannot be had here: it calls the app's document provider
// (the DocumentsProvider that the Android stand-in created at process start) as the real one does, and
// prints the rows as text. Launcher commands: files roots, files children ID, files doc ID, files type ID,
// files search ROOT TEXT, files open ID, files write ID TEXT, files create PARENT MIME NAME, files delete ID.
// Each call runs on a worker thread while the main thread keeps pumping; a cursor marked "loading" is
// queried again once its notification URI is notified. No drawing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Database;
using Android.Provider;
using Headless;
using Document = Android.Provider.DocumentsContract.Document;
using Root = Android.Provider.DocumentsContract.Root;

namespace ALDEFEN.Launcher
{
    public static class FilesApp
    {
        /// <summary>How long a loading cursor waits for its notification before its rows stand.</summary>
        public static int LoadingMs { get; set; } = 30000;

        static readonly string[] RootColumns = { Root.ColumnRootId, Root.ColumnTitle, Root.ColumnSummary, Root.ColumnFlags, Root.ColumnDocumentId };
        static readonly string[] DocumentColumns = { Document.ColumnDocumentId, Document.ColumnDisplayName, Document.ColumnMimeType, Document.ColumnSize, Document.ColumnFlags };

        /// <summary>Acts on one "files ..." command line; returns what the Files app shows.</summary>
        public static string Do(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            var rest = parts.Length > 2 ? parts[2] : string.Empty;
            string[] Args(int count) => rest.Split(new[] { ' ' }, count, StringSplitOptions.RemoveEmptyEntries).Concat(new string[count]).ToArray();
            var provider = Phone.Providers.Values.OfType<DocumentsProvider>().FirstOrDefault();
            if (provider == null) return "[files] no document provider";
            try
            {
                switch (parts.Length > 1 ? parts[1] : string.Empty)
                {
                    case "roots":
                        var roots = Read(Query(() => provider.QueryRoots(RootColumns)), RootColumns);
                        return Show("roots", roots, RootColumns) + string.Concat((roots ?? new List<string[]>()).Select(root =>
                            "\n" + Show("root document " + root[4], Read(Query(() => provider.QueryDocument(root[4], DocumentColumns)), DocumentColumns), DocumentColumns)));
                    case "children":
                        return Show("children of " + rest, Read(Query(() => provider.QueryChildDocuments(rest, DocumentColumns, null)), DocumentColumns), DocumentColumns);
                    case "doc":
                        return Show("document " + rest, Read(Query(() => provider.QueryDocument(rest, DocumentColumns)), DocumentColumns), DocumentColumns);
                    case "type":
                        return $"[files] type of {rest}: {OnWorker(() => provider.GetDocumentType(rest))}";
                    case "search":
                        var search = Args(2);
                        return Show($"search {search[0]} for \"{search[1]}\"", Read(Query(() => provider.QuerySearchDocuments(search[0], search[1], DocumentColumns)), DocumentColumns), DocumentColumns);
                    case "open":
                        var bytes = OnWorker(() =>
                        {
                            using (var fd = provider.OpenDocument(rest, "r", null))
                            using (var copy = new MemoryStream())
                            {
                                fd.Stream.CopyTo(copy);
                                return copy.ToArray();
                            }
                        });
                        return $"[files] opened {rest}: {bytes.Length} bytes: {new string(Encoding.UTF8.GetString(bytes).Select(c => char.IsControl(c) && c != '\n' ? '.' : c).ToArray())}";
                    case "write":
                        var write = Args(2);
                        var written = OnWorker(() =>
                        {
                            var fd = provider.OpenDocument(write[0], "w", null);
                            var data = Encoding.UTF8.GetBytes(write[1] ?? string.Empty);
                            fd.Stream.Write(data, 0, data.Length);
                            fd.Close();
                            return data.Length;
                        });
                        return $"[files] wrote {written} bytes to {write[0]}";
                    case "create":
                        var create = Args(3);
                        return $"[files] created {create[2]} in {create[0]}: document {OnWorker(() => provider.CreateDocument(create[0], create[1], create[2]))}";
                    case "delete":
                        OnWorker(() => { provider.DeleteDocument(rest); return true; });
                        return "[files] deleted " + rest;
                    default:
                        return "files: roots, children ID, doc ID, type ID, search ROOT TEXT, open ID, write ID TEXT, create PARENT MIME NAME, delete ID";
                }
            }
            catch (Exception e)
            {
                return "[files] error: " + e.Message;
            }
        }

        /// <summary>Runs one provider call on a worker thread while the main thread keeps pumping.</summary>
        static T OnWorker<T>(Func<T> call)
        {
            var task = Task.Run(call);
            PumpUntil(() => task.IsCompleted, int.MaxValue);
            return task.GetAwaiter().GetResult();
        }

        static bool PumpUntil(Func<bool> done, int ms)
        {
            var until = DateTime.Now.AddMilliseconds(ms);
            while (!done())
            {
                if (DateTime.Now > until) return false;
                MainThread.Pump(10);
            }
            return true;
        }

        /// <summary>A query; a cursor marked loading is queried again once its notification URI is notified.</summary>
        static ICursor Query(Func<ICursor> query)
        {
            var notified = new HashSet<string>();
            Action<Android.Net.Uri> watch = uri => { lock (notified) notified.Add(uri.ToString()); };
            var resolver = Android.App.Application.Context.ContentResolver;
            resolver.Changed += watch;
            try
            {
                var cursor = OnWorker(query);
                var loading = cursor?.Extras?.GetBoolean(DocumentsContract.ExtraLoading) == true ? (cursor as MatrixCursor)?.NotificationUri?.ToString() : null;
                if (loading == null || !PumpUntil(() => { lock (notified) return notified.Contains(loading); }, LoadingMs)) return cursor;
                return OnWorker(query);
            }
            finally
            {
                resolver.Changed -= watch;
            }
        }

        /// <summary>The cursor's rows, the given columns of each; null for no cursor (the provider failed).</summary>
        static List<string[]> Read(ICursor cursor, string[] columns)
        {
            if (cursor == null) return null;
            var rows = new List<string[]>();
            while (cursor.MoveToNext()) rows.Add(columns.Select(c => cursor.GetString(cursor.GetColumnIndex(c))).ToArray());
            return rows;
        }

        static string Show(string what, List<string[]> rows, string[] columns) => rows == null
            ? $"[files] {what}: no cursor (the provider failed)"
            : $"[files] {what}: {rows.Count} row(s)" + string.Concat(rows.Select(r => "\n  " + string.Join(" | ", columns.Select((c, i) => c + "=" + r[i]))));
    }
}
