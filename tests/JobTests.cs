/*
 * Drives Form_Main through a Bench as a user does: tags written to ports, roles chosen, menu items
 * clicked, the program restarted; then checks labels, lists, menu marks, message texts and
 * iCAMS.ini. A row follows each listed port in port-number order from row 1, so COM3 is row 1
 * throughout. The last test drives UserCtrl_Comport alone, with no form.
 */
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace JalbeZo.Tests
{
    /// <summary>
    /// One test a job, through Form_Main as Program.Main starts it, with the stand-ins of stubs/;
    /// then the rules the jobs rest on.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void Start_lists_the_ports_marks_those_in_use_and_hides_the_rest()
        {
            // COM7 is listed but links to /dev/null, so four rows show.
            using (Bench bench = new Bench("COM3", "COM4", "COM5"))
            {
                bench.Unopenable("COM7");
                bench.Start();

                Assert.Equal(new[] { "COM3", "COM4", "COM5", "COM7" }, Enumerable.Range(1, 4).Select(row => bench.Comport(row).Text));
                // Row 1 is free; COM4 and COM5 carry the dispenser and iCAMS1000 marks; COM7, the
                // /dev/null link, shows "in Using".
                Assert.Equal(new[] { "", "Dispenser Using", "iCAMS1000 Using", "in Using" }, Enumerable.Range(1, 4).Select(row => bench.ScanValue(row).Text));
                Assert.True(bench.Comport(4).Visible);
                // Range(5, 6) is rows 5 to 10, none of which has a port.
                Assert.All(Enumerable.Range(5, 6), row => Assert.False(bench.Comport(row).Visible || bench.Target(row).Visible));

                // With COMPORT=4 in Cyverio.ini, the next start marks COM4 with the shared mark
                // and leaves COM5 blank.
                File.WriteAllText(bench.Profile("Cyverio.ini"), "[MELRORIA_CAMS]\r\nCOMPORT=4\r\n");
                bench.Restart();
                Assert.Equal(new[] { "", "Disp./iCAMS Using", "" }, Enumerable.Range(1, 3).Select(row => bench.ScanValue(row).Text));
            }
        }

        [Fact]
        public void Scan_at_a_free_port_fills_its_row_which_flashes_and_offers_the_roles()
        {
            using (Bench bench = new Bench("COM3"))
            {
                bench.Start();
                bench.Scan(1, "COM3", "E2000017");

                // A scan at a free port offers all four roles, in an enabled list.
                Assert.Equal(Bench.AllRoles, bench.Target(1).Items.Cast<string>());
                Assert.True(bench.Target(1).Enabled);
                // Each colour must show within five seconds of the last check.
                bench.WaitFor(() => bench.ScanValue(1).ForeColor == Color.Red, "the row to flash red");
                bench.WaitFor(() => bench.ScanValue(1).ForeColor == Color.Black, "the row to flash black");
            }
        }

        [Fact]
        public void Choosing_a_role_stops_the_flashing_locks_the_list_and_takes_the_role_from_later_scans()
        {
            using (Bench bench = new Bench("COM3", "COM6"))
            {
                bench.Start();
                bench.Scan(1, "COM3", "TAG1");
                // A role locks the row's list and enables save.
                bench.Choose(1, "Color Cans");

                Assert.False(bench.Target(1).Enabled);
                Assert.True(bench.Item("save").Enabled);
                // Twelve checks 100 ms apart, about 1.2 s, all find black: a row with a role
                // doesn't flash.
                for (int i = 0; i < 12; i++)
                {
                    bench.Pump(100);
                    Assert.Equal(Color.Black, bench.ScanValue(1).ForeColor);
                }
                bench.Scan(2, "COM6", "TAG2");
                // Color Cans, held by row 1, is gone from row 2's list.
                Assert.Equal(new[] { "None", "Low Conc. Solution Bottle", "High Conc. Solution Bottle" }, bench.Target(2).Items.Cast<string>());
            }
        }

        [Fact]
        public void Save_writes_each_roles_port_once_every_scanned_row_has_a_role()
        {
            // COM8 is never scanned, so only rows 1 and 2 need roles before save.
            using (Bench bench = new Bench("COM3", "COM6", "COM8"))
            {
                bench.Start();
                bench.Scan(1, "COM3", "A");
                bench.Scan(2, "COM6", "B");
                bench.Choose(1, "Low Conc. Solution Bottle");

                // Row 2 is scanned without a role: save warns and writes no key.
                bench.Click("save");
                Assert.Equal(new[] { "Find Comport unsetting !" }, bench.Messages);
                Assert.Null(bench.Ini("RFID", "LOWCONC_BOTTLE"));

                bench.Choose(2, "High Conc. Solution Bottle");
                bench.Click("save");
                Assert.Equal("Save Complete", bench.Messages.Last());
                // Keys hold port numbers: COM3 gives 3, COM6 gives 6, and Color Cans, on no port,
                // 0.
                Assert.Equal(new[] { "0", "3", "6" }, new[] { "PRODUCT_CODE", "LOWCONC_BOTTLE", "HIGHCONC_SOLUTION_BOTTLE" }.Select(key => bench.Ini("RFID", key)));
            }
        }

        [Fact]
        public void Save_refuses_two_ports_given_one_role_on_a_computer_with_two_ports()
        {
            using (Bench bench = new Bench("COM3", "COM6"))
            {
                bench.Start();
                bench.Scan(1, "COM3", "A");
                bench.Scan(2, "COM6", "B");
                bench.Choose(1, "High Conc. Solution Bottle");
                bench.Choose(2, "High Conc. Solution Bottle");

                bench.Click("save");
                // Both rows chose High Conc.: save warns and writes nothing.
                Assert.Equal(new[] { "Find many Comrports was setting same RFID type" }, bench.Messages);
                Assert.Null(bench.Ini("RFID", "HIGHCONC_SOLUTION_BOTTLE"));
            }
        }

        [Fact]
        public void Clear_empties_the_free_rows_and_offers_every_role_again()
        {
            using (Bench bench = new Bench("COM3", "COM4", "COM6"))
            {
                bench.Start();
                bench.Scan(1, "COM3", "A");
                bench.Choose(1, "Color Cans");

                bench.Click("clear");
                // Clear blanks free row 1, keeps the mark on COM4's row, and turns save off.
                Assert.Equal(new[] { "", "Dispenser Using" }, new[] { bench.ScanValue(1).Text, bench.ScanValue(2).Text });
                Assert.False(bench.Item("save").Enabled);
                bench.Scan(3, "COM6", "B");
                // Row 3 offers Color Cans again, which row 1 held before Clear.
                Assert.Equal(Bench.AllRoles, bench.Target(3).Items.Cast<string>());
            }
        }

        [Fact]
        public void Item_menu_switches_the_dispenser_and_iCAMS_marks_from_the_next_start()
        {
            using (Bench bench = new Bench("COM3", "COM4", "COM5"))
            {
                bench.Start();
                bench.Click("dispenser");
                bench.Click("iCAMS1000");
                // One click each leaves both items unchecked and writes 0 under SCAN_COMPORT.
                Assert.False(bench.Item("dispenser").Checked || bench.Item("iCAMS1000").Checked);
                Assert.Equal(new[] { "0", "0" }, new[] { bench.Ini("SCAN_COMPORT", "DISPENSER"), bench.Ini("SCAN_COMPORT", "iCAMS1000") });
                Assert.Equal("Dispenser Using", bench.ScanValue(2).Text);

                bench.Restart();
                Assert.False(bench.Item("dispenser").Checked || bench.Item("iCAMS1000").Checked);
                // After the restart neither COM4 nor COM5 is marked; a click on dispenser checks
                // it and writes 1.
                Assert.Equal(new[] { "", "" }, new[] { bench.ScanValue(2).Text, bench.ScanValue(3).Text });
                bench.Click("dispenser");
                Assert.True(bench.Item("dispenser").Checked);
                Assert.Equal("1", bench.Ini("SCAN_COMPORT", "DISPENSER"));
            }
        }

        [Fact]
        public void Scan_at_a_port_in_use_or_given_a_role_only_warns()
        {
            using (Bench bench = new Bench("COM3", "COM4"))
            {
                bench.Start();
                // "\x02A" would read as one escape, U+002A, so the STX stands apart.
                bench.Write("COM4", "\x02" + "A\x03");
                // A scan at an in-use port changes no label, so the wait is on the message count.
                bench.WaitFor(() => bench.Messages.Count == 1, "the in-use message");
                Assert.Equal("COM4   Dispenser Using", bench.Messages[0]);

                bench.Scan(1, "COM3", "B");
                bench.Choose(1, "Color Cans");
                bench.Write("COM3", "\x02" + "C\x03");
                bench.WaitFor(() => bench.Messages.Count == 2, "the role message");
                Assert.Equal("This Comport was setting !", bench.Messages[1]);
                // Row 1 keeps its first tag after the warning.
                Assert.Equal("B", bench.ScanValue(1).Text);
            }
        }

        [Fact]
        public void Exit_closes_the_window_and_its_ports()
        {
            using (Bench bench = new Bench("COM3"))
            {
                bench.Start();
                string port = Bench.LinkTarget("COM3");
                // COM3's link target is the pty device; the running form holds it open.
                Assert.Contains(port, Bench.OpenFiles());

                bench.Click("exit");
                Assert.True(bench.Form.IsDisposed);
                // Exit disposes the form, and the process no longer holds the device.
                Assert.DoesNotContain(port, Bench.OpenFiles());
            }
        }

        [Fact]
        public void Reader_gives_one_event_for_a_frame_that_comes_in_two_pieces()
        {
            using (Bench bench = new Bench("COM3"))
            {
                // With no form, the event runs on the reading thread, hence the ConcurrentQueue.
                UserCtrl_Comport reader = new UserCtrl_Comport();
                ConcurrentQueue<RFID_SCANE_Stru> scans = new ConcurrentQueue<RFID_SCANE_Stru>();
                reader.OnRFID_GetValue += (sender, e) => scans.Enqueue(e.Info);
                reader.Comport = "COM3";

                // Noise before STX is dropped; the 300 ms pause lets the tag arrive in two reads.
                bench.Write("COM3", "noise\x02" + "E200");
                Thread.Sleep(300);
                bench.Write("COM3", "0017\x03" + "noise");
                bench.WaitFor(() => scans.Count > 0, "the tag");
                // Another 300 ms lets a second event, if any, arrive before Assert.Single counts.
                Thread.Sleep(300);
                reader.CloseComport();

                RFID_SCANE_Stru scan = Assert.Single(scans);
                // The event carries the port name and the tag without STX and ETX.
                Assert.Equal(new[] { "COM3", "E2000017" }, new[] { scan.strComport, scan.strRFID });
            }
        }
    }
}
