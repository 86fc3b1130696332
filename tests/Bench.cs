/*
 * Builds one test's world and drives Form_Main from the test thread. The constructor makes a fresh
 * folder, makes it current, seeds it and joins each named port to a file under readers/ through
 * socat; Write feeds that file and the form reads the port. Start shows the form without its own
 * message loop, so the test thread runs messages through Pump and WaitFor, and a timer closes
 * message boxes, keeping their text in Messages. Dispose ends the form, socat and the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using JalbeZo;
using JalbeZo.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalbeZo.Tests
{
    /// <summary>
    /// A working folder laid out by stubs/seed.sh, a stand-in reader on each port given, and
    /// Form_Main started as Program.Main starts it, whose message boxes are answered and kept.
    /// </summary>
    public sealed class Bench : IDisposable
    {
        public static readonly string[] AllRoles = { "None", "Color Cans", "Low Conc. Solution Bottle", "High Conc. Solution Bottle" };

        /// <summary>
        /// Runs once per process: the patch makes SerialPort.GetPortNames list the current folder's
        /// COMn entries in this domain too.
        /// </summary>
        static Bench()
        {
            Launcher.Patch_GetPortNames();
            Application.EnableVisualStyles();
        }

        public readonly string Work = Path.Combine(Path.GetTempPath(), "JalbeZo." + Guid.NewGuid().ToString("N"));
        public readonly List<string> Messages = new List<string>();
        public Form_Main Form;
        readonly List<Process> readers = new List<Process>();
        System.Windows.Forms.Timer answer;

        public Bench(params string[] ports)
        {
            Directory.CreateDirectory(Path.Combine(Work, "readers"));
            // The current folder is process-wide and the patched GetPortNames reads it; the
            // assembly turns off parallel tests.
            Directory.SetCurrentDirectory(Work);
            Process.Start("bash", Path.Combine(Environment.GetEnvironmentVariable("STUBS"), "seed.sh")).WaitForExit();
            // Two raw ptys with echo off: the form opens the COMn link, Write feeds readers/COMn,
            // and bytes pass unchanged.
            foreach (string port in ports)
                readers.Add(Process.Start("socat", "pty,raw,echo=0,link=" + port + " pty,raw,echo=0,link=readers/" + port));
            // socat makes its links after Process.Start returns.
            WaitFor(() => ports.All(port => File.Exists(port) && File.Exists("readers/" + port)), "the readers");
        }

        /// <summary>A listed port that can't be opened.</summary>
        public void Unopenable(string port)
        {
            // The link's name passes the ^COM\d+$ filter of the patched GetPortNames, so the port
            // is listed.
            Process.Start("ln", "-s /dev/null " + port).WaitForExit();
        }

        public void Start()
        {
            Form = new Form_Main();
            Form.Show();
            // Ticks run only while messages are pumped, by Pump or by a modal box's own loop.
            answer = new System.Windows.Forms.Timer { Interval = 50, Enabled = true };
            answer.Tick += delegate
            {
                // ToList copies first, as closing a box changes Application.OpenForms; the text
                // comes from a private field by reflection.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.Close();
                }
            };
        }

        public void Restart()
        {
            Form.Close();
            answer.Dispose();
            Start();
        }

        T Field<T>(string name)
        {
            return (T)typeof(Form_Main).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public Label Comport(int row) { return Field<Label>("lbl_Comport" + row); }
        public Label ScanValue(int row) { return Field<Label>("lbl_ScanValue" + row); }
        public ComboBox Target(int row) { return Field<ComboBox>("cb_Target" + row); }
        public ToolStripMenuItem Item(string name) { return Field<ToolStripMenuItem>(name + "ToolStripMenuItem"); }

        public void Click(string item)
        {
            Item(item).PerformClick();
            Pump(100);
        }

        /// <summary>Chooses a role as the user does: the item, then the list closing.</summary>
        public void Choose(int row, string role)
        {
            Target(row).SelectedItem = role;
            // OnDropDownClosed is protected, so reflection raises DropDownClosed, the second half
            // of a user's choice after SelectedItem.
            typeof(ComboBox).GetMethod("OnDropDownClosed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Target(row), new object[] { EventArgs.Empty });
        }

        public void Write(string port, string bytes)
        {
            using (FileStream reader = new FileStream(Path.Combine(Work, "readers", port), FileMode.Open, FileAccess.Write))
            {
                byte[] data = Encoding.ASCII.GetBytes(bytes);
                reader.Write(data, 0, data.Length);
            }
        }

        public void Scan(int row, string port, string tag)
        {
            // A C# \x escape takes up to four hex digits, so "\x02E200" joined would be the char
            // U+02E2; the STX stands apart.
            Write(port, "\x02" + tag + "\x03");
            WaitFor(() => ScanValue(row).Text == tag, "the tag on row " + row);
        }

        public void WaitFor(Func<bool> done, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 5000, "waited for " + what);
                Pump(20);
            }
        }

        public void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            do
            {
                // DoEvents runs queued messages, among them BeginInvoke calls and timer ticks; the
                // loop makes at least one pass.
                Application.DoEvents();
                Thread.Sleep(10);
            } while (watch.ElapsedMilliseconds < milliseconds);
        }

        public string Profile(string file)
        {
            // On Unix, "C:" is a plain folder name here, giving Work/C:/MelroRia/Profile.
            return Path.Combine(Work, "C:", "MelroRia", "Profile", file);
        }

        /// <summary>A key's value in iCAMS.ini, or null where the file, section or key is missing.</summary>
        public string Ini(string section, string key)
        {
            string current = null;
            foreach (string line in File.Exists(Profile("iCAMS.ini")) ? File.ReadAllLines(Profile("iCAMS.ini")) : new string[0])
            {
                // A header must start with "[", a key must start its line with key and "=", and
                // the first match wins: under "[RFID]", "LOWCONC_BOTTLE=3" gives "3".
                if (line.StartsWith("["))
                    current = line.Trim().Trim('[', ']');
                else if (current == section && line.StartsWith(key + "="))
                    return line.Substring(key.Length + 1).Trim();
            }
            return null;
        }

        [DllImport("libc")]
        static extern int readlink(string path, byte[] buffer, int size);

        public static string LinkTarget(string path)
        {
            byte[] buffer = new byte[512];
            // readlink writes no closing zero and returns the byte count, or -1; targets past 512
            // bytes come back cut short.
            int length = readlink(path, buffer, buffer.Length);
            return length < 0 ? null : Encoding.UTF8.GetString(buffer, 0, length);
        }

        /// <summary>What this process holds open.</summary>
        public static string[] OpenFiles()
        {
            // Each entry is a link to what that descriptor holds; one closed before readlink gives
            // null.
            return Directory.GetFiles("/proc/self/fd").Select(LinkTarget).ToArray();
        }

        public void Dispose()
        {
            if (Form != null && !Form.IsDisposed)
                Form.Close();
            if (answer != null)
                answer.Dispose();
            foreach (Process reader in readers)
            {
                reader.Kill();
                reader.WaitForExit();
            }
            // The current folder leaves Work before Work is deleted with everything under it.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(Work, true);
        }
    }
}
