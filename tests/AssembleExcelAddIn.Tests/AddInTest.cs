using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using AssembleExcelAddIn.Models;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AssembleExcelAddIn.Tests
{
    /// <summary>
    /// Each test gets copies of the sample site, book and CSV in a folder of its own, and the add-in
    /// started over the book as Excel starts it.
    /// </summary>
    public abstract class AddInTest : IDisposable
    {
        protected const string SiteUrl = "https://assemble.example.com";
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "AddInTest" + Guid.NewGuid().ToString("N"));
        internal Excel.Application Excel;
        internal RibbonAssemble Ribbon;

        protected AddInTest()
        {
            Directory.CreateDirectory(Folder);
            foreach (var file in new[] { "site.json", "book.json", "parts.csv" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(Folder, file));
            }
            Environment.SetEnvironmentVariable("ASSEMBLE_SITE", SitePath);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
            // No connection drops what AssembleData cached for an earlier test.
            AssembleData.SetConnection(null);
            Open("book.json");
        }

        protected string SitePath => Path.Combine(Folder, "site.json");
        internal Excel.Worksheet Sheet => Excel.ActiveSheet;

        /// <summary>
        /// Opens a book of the test's folder, a new one if it is missing, its workbook connections
        /// pointed at that folder.
        /// </summary>
        internal void Open(string book)
        {
            Excel = new Excel.Application(Path.Combine(Folder, book));
            Excel.ActiveWorkbook.Connections.ForEach(c => c.OLEDBConnection.Connection = "OLEDB;Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + Folder);
            Ribbon = (RibbonAssemble)new ThisAddIn(Excel).CreateRibbonObjects().Single();
        }

        /// <summary>
        /// Saves a connection with the active sheet, as the Connection dialog's OK does.
        /// </summary>
        internal void Connect(int versionId, string user = "admin@example.com")
        {
            Sheet.CustomProperties.Add("AssembleConnection", new JavaScriptSerializer().Serialize(new AssembleConnection(SiteUrl, user, 1, 0, 10, versionId)));
        }

        /// <summary>
        /// A new sheet connected to a version, its header row mapped to the site, one mapping a
        /// column, as Map Column and Report Header leave it.
        /// </summary>
        internal void NewReport(int versionId, params Tuple<string, ColumnMapping>[] columns)
        {
            Open("new.json");
            Connect(versionId);
            for (var i = 0; i < columns.Length; i++)
            {
                var cell = Sheet.Cells[1, i + 1];
                cell.Value2 = "Column" + (i + 1);
                var mappings = new ColumnMappings(columns[i].Item1);
                mappings.Mapping[FormMapColumn._AssembleConnection] = columns[i].Item2;
                cell.AddComment(new JavaScriptSerializer().Serialize(mappings));
            }
            Sheet.Names.Add("AssembleReportHeader", Sheet.get_Range("A1:" + Sheet.Cells[1, columns.Length].Address));
        }

        /// <summary>
        /// A column of a type (Key, Data or Built In) mapped to site properties.
        /// </summary>
        internal static Tuple<string, ColumnMapping> Column(string type, params string[] propertyIds)
        {
            var mapping = new ColumnMapping();
            mapping.Columns.AddRange(propertyIds.Select(id => new Column(id)));
            return Tuple.Create(type, mapping);
        }

        /// <summary>
        /// The shown text of a sheet row from column A.
        /// </summary>
        internal string[] Row(int row, int columns = 11)
        {
            return Enumerable.Range(1, columns).Select(c => Sheet.Cells[row, c].Text.ToString()).ToArray();
        }

        /// <summary>
        /// Key column values below the header, down to the first blank.
        /// </summary>
        internal List<string> Keys(int column = 1)
        {
            var keys = new List<string>();
            for (var row = 2; Sheet.Cells[row, column].Value2 != null; row++)
            {
                keys.Add(Sheet.Cells[row, column].Text.ToString());
            }
            return keys;
        }

        internal static T Control<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        /// <summary>
        /// Clicks a control as the user does, raising its Click event.
        /// </summary>
        internal static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        internal static T OpenForm<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }

        static readonly BlockingCollection<Action> UiWork = new BlockingCollection<Action>();

        /// <summary>
        /// The one thread that runs forms, as Excel's: Mono's WinForms posts every continuation to
        /// the thread that first made a WindowsFormsSynchronizationContext.
        /// </summary>
        static readonly Thread UiThread = StartUiThread();

        static Thread StartUiThread()
        {
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (var work in UiWork.GetConsumingEnumerable())
                {
                    work();
                }
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return thread;
        }

        /// <summary>
        /// The texts of the message boxes answered in the latest AsUser run.
        /// </summary>
        internal static readonly List<string> Messages = new List<string>();

        /// <summary>
        /// Runs an action on the UI thread, as Excel runs the ribbon, and plays the user while it runs:
        /// one timer answers each message box with OK, keeping its text in Messages, and another
        /// tries the next step until that step returns true. Two timers, because Mono does not tick a
        /// timer again while its handler waits on a message box. Returns the message boxes' texts.
        /// </summary>
        internal static List<string> AsUser(Action action, params Func<bool>[] steps)
        {
            Messages.Clear();
            var pending = new Queue<Func<bool>>(steps);
            var deadline = DateTime.Now.AddSeconds(20);
            Exception failure = null;
            var busy = false;
            Action answer = () =>
            {
                foreach (var box in Application.OpenForms.OfType<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
                {
                    Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                    box.DialogResult = DialogResult.OK;
                }
            };
            Action tick = () =>
            {
                if (busy || pending.Count == 0)
                {
                    return;
                }
                busy = true;
                try
                {
                    if (DateTime.Now > deadline)
                    {
                        throw new TimeoutException("The user's step " + (steps.Length - pending.Count + 1) + " never came about.");
                    }
                    if (pending.Peek()())
                    {
                        pending.Dequeue();
                    }
                }
                catch (Exception exc)
                {
                    failure = failure ?? exc;
                    pending.Clear();
                    Application.OpenForms.OfType<Form>().ToList().ForEach(f => f.DialogResult = DialogResult.Cancel);
                }
                busy = false;
            };
            var done = new ManualResetEventSlim();
            UiWork.Add(() =>
            {
                // Mono starts a timer only on a thread whose message queue exists.
                Application.DoEvents();
                using (var boxes = new System.Windows.Forms.Timer { Interval = 50 })
                using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    boxes.Tick += (sender, e) => answer();
                    timer.Tick += (sender, e) => tick();
                    boxes.Start();
                    timer.Start();
                    try
                    {
                        action();
                        while (pending.Count > 0)
                        {
                            Application.DoEvents();
                            tick();
                            Thread.Sleep(20);
                        }
                    }
                    catch (Exception exc)
                    {
                        failure = failure ?? exc;
                    }
                }
                done.Set();
            });
            done.Wait();
            if (failure != null)
            {
                throw new Exception("The user's run failed", failure);
            }
            return Messages.ToList();
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
