/*
 * Runs the statement screen under test control. Each instance points the shared app settings at
 * its own database and log files and at a free local port, optionally starts the bank service
 * there, and opens the form for one account. A WinForms timer polls for modal dialogs, records
 * their message text and answers them from a queue filled by Answer and Save, or with OK when the
 * queue is empty. Tests reach the form's non-public fields and methods by reflection and drive it
 * by pumping the message loop, so Open must come before any member that reads Form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using eLogoBanking.Common;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Banks;
using fenmeLia;
using fenmeLia.Models;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Opens the statement screen as the host does, over fresh ERP and local databases and the
    /// banking stand-in started in-process, and answers the dialogs it raises.
    /// </summary>
    public sealed class Screen : IDisposable
    {
        public static readonly string DataFolder = Path.Combine(AppSettings.Folder, "data");

        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Read fresh for each instance; Open's index refers into this list.
        /// </summary>
        public readonly List<AccountInformation> Accounts = JsonConvert.DeserializeObject<List<AccountInformation>>(File.ReadAllText(Path.Combine(DataFolder, "accounts.json")));
        public AccountSummary Form;
        private readonly BankService.BankServiceHost _service;
        /// <summary>
        /// Handlers are used in order, one for each dialog found.
        /// </summary>
        private readonly Queue<Func<Form, bool>> _answers = new Queue<Func<Form, bool>>();
        /// <summary>
        /// A WinForms timer ticks on the UI thread only while messages are pumped. Dialogs are
        /// answered during Pump, PumpUntil or a modal dialog's own loop.
        /// </summary>
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 30 };

        public Screen(bool serviceRunning = true, string folder = null)
        {
            // Without a folder the databases start fresh. Passing the same folder to a later
            // Screen reopens what an earlier one saved.
            folder = folder ?? NewFolder();
            // These settings are global, so the Screen built last decides which files later calls
            // use, Erp included.
            AppSettings.Current.ErpDatabaseFile = Path.Combine(folder, "erp.db");
            AppSettings.Current.LocalDatabaseFile = Path.Combine(folder, "local.db");
            AppSettings.Current.LogFile = Path.Combine(folder, "log.txt");
            // The port is picked before the service starts. With serviceRunning false nothing
            // listens there, so both banking and rate requests fail.
            var port = FreePort();
            AppSettings.Current.BankingServiceUrl = $"http://127.0.0.1:{port}/";
            AppSettings.Current.ExchangeRatesUrl = $"http://127.0.0.1:{port}/rates/";
            if (serviceRunning)
            {
                _service = new BankService.BankServiceHost();
                _service.Start(port);
            }
            _timer.Tick += (s, e) => AnswerDialogs();
            _timer.Start();
        }

        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "fenmeLiaTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>Creates and shows the screen for the first account and the last 30 days, as the host does.</summary>
        public Screen Open(int accountIndex = 0)
        {
            var account = Accounts[accountIndex];
            var request = new BankAccountTransactionRequest
            {
                StartDate = DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd"),
                EndDate = DateTime.Today.ToString("yyyy-MM-dd"),
                Iban = account.Iban,
                AccountId = account.AccountId,
                BankId = account.BankId,
                IdmToken = account.IdmToken,
                TenantId = account.TenantId,
            };
            Form = new AccountSummary(request, account, Accounts);
            Form.Show();
            // Waits up to 30 seconds for the loading screen to hide and the firm settings field to
            // be set. The further 200 ms lets pending UI work run.
            PumpUntil(() => !fenmeLia.Process.ProcessHelper.LoadingScreen.Visible && Get<object>("_firmSettings") != null);
            Pump(200);
            return this;
        }

        /// <summary>Runs a statement on the ERP database of the screen last made.</summary>
        public static void Erp(string sql)
        {
            // Opens the ERP file named in the shared settings, that is, the one of the Screen
            // constructed last.
            using (var erp = NetOpenX50.ErpDatabase.Open(AppSettings.Current.ErpDatabaseFile))
            using (var command = erp.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Before data is loaded the grid has no source, and a new empty list is returned.
        /// Otherwise it is the grid's own list, so changes to its rows reach the grid's data.
        /// </summary>
        public List<DorlevelAccountSummaryData> Rows => (List<DorlevelAccountSummaryData>)Get<DevExpress.XtraGrid.GridControl>("grdAccountSummary").DataSource ?? new List<DorlevelAccountSummaryData>();

        public DevExpress.XtraGrid.Views.Grid.GridView Grid => Get<DevExpress.XtraGrid.Views.Grid.GridView>("gridView");

        /// <summary>
        /// Reads a field by name; for an unknown name GetField returns null, and the call throws a
        /// NullReferenceException.
        /// </summary>
        public T Get<T>(string field) => (T)typeof(AccountSummary).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form);

        /// <summary>
        /// Invokes a method by name, so the arguments must match its parameters; an event handler
        /// takes sender and event args.
        /// </summary>
        public object Call(string method, params object[] args) => typeof(AccountSummary).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Form, args);

        /// <summary>
        /// Handles are list indexes, and −1 when no row matches.
        /// </summary>
        public int Handle(Func<DorlevelAccountSummaryData, bool> match) => Rows.FindIndex(r => match(r));

        /// <summary>Selects just these rows and focuses the first.</summary>
        public void Select(params int[] handles)
        {
            Grid.ClearSelection();
            foreach (var handle in handles)
                Grid.SelectRow(handle);
            // At least one handle is needed; with none, handles[0] throws.
            Grid.FocusedRowHandle = handles[0];
            Pump(50);
        }

        /// <summary>Clicks Save, confirms it, and gives the later questions these answers.</summary>
        public void Save(params DialogResult[] answers)
        {
            // The confirmation answer goes first, as the confirmation is the first dialog Save
            // raises. The extra answers follow in the order the questions come.
            Answer(DialogResult.Yes);
            foreach (var answer in answers)
                Answer(answer);
            Get<DevExpress.XtraEditors.SimpleButton>("saveButton").PerformClick();
            // Pumps for a fixed 300 ms rather than waiting on a condition, so the save and its
            // dialogs must finish within that time.
            Pump(300);
        }

        /// <summary>The next dialog is handed to this; it returns true when it has dealt with it.</summary>
        public Screen Answer(Func<Form, bool> handler)
        {
            _answers.Enqueue(handler);
            return this;
        }

        public Screen Answer(DialogResult result) => Answer(f => { f.DialogResult = result; return true; });

        /// <summary>
        /// Set while a dialog is handled, so a tick raised by a handler's own message pumping
        /// doesn't handle the same dialog again.
        /// </summary>
        private bool _answering;

        private void AnswerDialogs()
        {
            if (_answering)
                return;
            _answering = true;
            try
            {
                // The last visible modal form in OpenForms is taken as the dialog now in front.
                var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (dialog == null)
                    return;
                // Message boxes keep their text in a non-public msgbox_text field; other forms
                // have no such field and add nothing to Messages.
                var text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(dialog) as string;
                if (text != null)
                    Messages.Add(text);
                if (_answers.Count > 0)
                    _answers.Dequeue()(dialog);
                else
                    dialog.DialogResult = DialogResult.OK;
            }
            finally
            {
                _answering = false;
            }
        }

        public static void Pump(int milliseconds)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        public static void PumpUntil(Func<bool> done, int seconds = 30)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                // The time is checked only after done() returns false, so a condition already true
                // returns at once.
                if (DateTime.Now > end)
                    throw new TimeoutException();
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the OS pick a free loopback port, and stopping the listener frees it for
            // the service.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // The timer stops first, so no queued answer is handed to forms being closed. The
            // short pump lets the close run before the service stops.
            _timer.Stop();
            if (Form != null && !Form.IsDisposed)
                Form.Close();
            Pump(50);
            _service?.Stop();
        }
    }
}
