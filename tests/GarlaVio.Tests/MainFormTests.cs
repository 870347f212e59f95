/*
 * Drives MainForm on the test thread against CameraServer or a raw listener on port 8000, pumping
 * its messages by hand. Modal dialogs block the call that opens them, so WhenShown acts on them
 * from a Windows Forms timer that keeps ticking inside the dialog's loop. An exception raised
 * there is parked in the static _failure and rethrown by the next PumpUntil. Flash is the common
 * path: it presses the upgrade button, records progress, reads the result dialog and waits for the
 * main window to close. Tests run one at a time because they share ports 8000 and 23, _failure and
 * the firmware file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Camera;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarlaVio.Tests
{
    // The main window as Program starts it, against the stand-in camera on 127.0.0.1.
    public class MainFormTests
    {
        private const string KeysFile = "/mnt/mtd/keys";
        /// <summary>
        /// Two 16-character CRLF lines, the shape ReadKeysToDevice accepts, so a test can tell
        /// whether flashing kept them.
        /// </summary>
        private const string HeldKeys = "AAAABBBBCCCCDDDD\r\nEEEEFFFFGGGGHHHH\r\n";
        /// <summary>
        /// Static so timer callbacks and PumpUntil share it; the constructor clears it because
        /// xUnit creates a new instance for each test.
        /// </summary>
        private static Exception _failure;
        private static readonly string FirmwarePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "firmware.bin");

        private class FlashResult
        {
            public string Header;
            public string Key;
            public bool KeyShown;
            public int MaxProgress;
        }

        public MainFormTests()
        {
            _failure = null;
            // 1000 zero bytes, written before every test because FlashWithoutFirmwareShowsFailure
            // deletes the file.
            File.WriteAllBytes(FirmwarePath, new byte[1000]);
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls; Single throws when the name is missing or taken twice,
            // failing the test.
            return (T)form.Controls.Find(name, true).Single();
        }

        // pumps the UI thread, as Application.Run would, until done or 20 s
        private static void PumpUntil(Func<bool> done)
        {
            DateTime deadline = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < deadline)
            {
                // Without this, nothing queued for the UI thread would run, including WhenShown's
                // timers.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // Checked before done, so a failure inside a dialog is reported as itself rather than
            // as a timeout.
            if (_failure != null)
            {
                throw _failure;
            }
            Assert.True(done());
        }

        // acts on a modal window from inside its own message loop; a failure closes it and fails the test
        private static void WhenShown(Func<Form, bool> match, Action<Form> act)
        {
            // A Windows Forms timer ticks on the UI thread and also inside a modal dialog's own
            // message loop, which is how a blocked ShowDialog can be reached.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form != null)
                {
                    // Stopped before act, since act may open another modal loop in which the timer
                    // would tick again and act twice.
                    timer.Stop();
                    try
                    {
                        act(form);
                    }
                    catch (Exception exception)
                    {
                        // Closing the form lets the blocked call that showed it return, so the
                        // pump can rethrow the stored exception.
                        _failure = exception;
                        form.Close();
                    }
                }
            };
            timer.Start();
        }

        private static void ClickButton(Form form, string text)
        {
            form.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        private static MainForm OpenConnected()
        {
            MainForm form = new MainForm();
            form.Show();
            PumpUntil(() => Find<Label>(form, "lblStatus").Text == "Подключена");
            return form;
        }

        // presses "Прошить", runs whileFlashing once the bar moves, reads and closes the result dialog
        private static FlashResult Flash(MainForm form, Action<Form> onResult = null, Action whileFlashing = null)
        {
            FlashResult result = new FlashResult();
            // Registered before the click, so its timer is already running when the result dialog
            // appears.
            WhenShown(f => f is UpgradeResultForm, dialog =>
            {
                result.Header = Find<Label>(dialog, "lblHeader").Text;
                // The four boxes joined, e.g. AAAA, BBBB, CCCC and DDDD give the first held key.
                result.Key = string.Concat(Enumerable.Range(1, 4).Select(i => Find<TextBox>(dialog, "tbKeyPart" + i).Text));
                result.KeyShown = Find<TextBox>(dialog, "tbKeyPart1").Visible && Find<Button>(dialog, "btnSaveKeyToFile").Visible;
                if (onResult != null)
                {
                    onResult(dialog);
                }
                dialog.Close();
            });
            bool closed = false;
            // Flash finishes only when the main window closes after the result dialog; a window
            // that stays open ends in the 20-second timeout.
            form.FormClosed += (sender, e) => closed = true;
            ProgressBar progressBar = Find<ProgressBar>(form, "upgradeProgressBar");
            Find<Button>(form, "btnStartUpgrade").PerformClick();
            PumpUntil(() =>
            {
                // Highest bar value seen between pumps; the bar is sampled every ten milliseconds
                // or so.
                result.MaxProgress = Math.Max(result.MaxProgress, progressBar.Value);
                if (whileFlashing != null && result.MaxProgress > 0)
                {
                    whileFlashing();
                    // Cleared so the action runs once, at the first pump after the bar left 0.
                    whileFlashing = null;
                }
                return closed;
            });
            return result;
        }

        [Fact]
        public void OpensWithInstructionsAndTooltipAndConnects()
        {
            using (new CameraServer())
            {
                MainForm form = OpenConnected();
                // The tooltip is a component, not a control, so it is read from the private field;
                // the field name must stay toolTipDhcp.
                ToolTip toolTip = (ToolTip)typeof(MainForm).GetField("toolTipDhcp",
                    BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

                Assert.Contains("Прошить", Find<RichTextBox>(form, "richTextBox1").Text);
                Assert.Contains("DHCP", toolTip.GetToolTip(Find<Label>(form, "lblDhcpInfo")));
                Assert.NotNull(Find<Label>(form, "lblDhcpInfo").Image);
                Assert.Equal(Color.SpringGreen, Find<Panel>(form, "statusPanel").BackColor);
                Assert.True(Find<Button>(form, "btnStartUpgrade").Enabled && Find<CheckBox>(form, "cbDhcp").Enabled);
                // Controls.Find also returns hidden controls, so both must exist and be invisible.
                Assert.False(Find<Button>(form, "button1").Visible || Find<CheckBox>(form, "changeKeyCamera").Visible);
                form.Close();
            }
        }

        [Fact]
        public void WithoutCameraShowsNotConnectedAndRetriesEveryFiveSeconds()
        {
            // No camera is running, so the first login fails.
            MainForm form = new MainForm();
            form.Show();
            PumpUntil(() => Find<Label>(form, "lblStatus").Text == "Не подключена");
            Assert.Equal(Color.OrangeRed, Find<Panel>(form, "statusPanel").BackColor);
            Assert.False(Find<Button>(form, "btnStartUpgrade").Enabled || Find<CheckBox>(form, "cbDhcp").Enabled);

            DateTime failedAt = DateTime.Now;
            using (new CameraServer())
            {
                PumpUntil(() => Find<Label>(form, "lblStatus").Text == "Подключена");
                // The retry is expected about five seconds after the failure; the range leaves
                // slack for pumping and the late listener start.
                Assert.InRange((DateTime.Now - failedAt).TotalSeconds, 4, 7);
                form.Close();
            }
        }

        [Fact]
        public void SetIpWarnsOnBadAddressAndLogsInAgain()
        {
            using (CameraServer camera = new CameraServer())
            {
                MainForm form = OpenConnected();
                // An out-of-range octet and an address with a port must both raise the box.
                foreach (string badAddress in new[] { "300.1.1.1", "127.0.0.1:8000" })
                {
                    bool warned = false;
                    WhenShown(f => f.Text == "Ошибка", box =>
                    {
                        warned = true;
                        box.Close();
                    });
                    Find<TextBox>(form, "tbIP").Text = badAddress;
                    // The assert right after relies on the box being modal: PerformClick returns
                    // only once the timer has closed it.
                    Find<Button>(form, "btnSetIp").PerformClick();
                    Assert.True(warned);
                }

                // Cleared so that only requests caused by the new address are compared.
                camera.Commands.Clear();
                Find<TextBox>(form, "tbIP").Text = "127.0.0.1";
                Find<Button>(form, "btnSetIp").PerformClick();
                PumpUntil(() => camera.Commands.Count == 2 && Find<Label>(form, "lblStatus").Text == "Подключена");
                // The old session is logged out before the login at the new address.
                Assert.Equal(new[] { "GET /cgi-bin/logout.cgi", "GET /cgi-bin/login.cgi" }, camera.Commands);
                Assert.True(camera.LoggedIn);
                form.Close();
            }
        }

        [Fact]
        public void OldLoginEndingAfterSetIpKeepsNewAddressStatus()
        {
            // a camera that holds the first request, the login at start, and refuses every later one
            TcpListener camera = new TcpListener(IPAddress.Loopback, 8000);
            // Set by the accept thread; the first connection is kept unanswered, so the startup
            // login stays pending.
            TcpClient heldLogin = null;
            Action<TcpClient, string> answer = (client, status) =>
            {
                // Content-Length 0 and Connection: close let the client finish reading without
                // waiting for more.
                byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                client.GetStream().Write(response, 0, response.Length);
                client.Close();
            };
            camera.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = camera.AcceptTcpClient();
                        StreamReader reader = new StreamReader(client.GetStream());
                        // Consumes the request headers up to the blank line, or up to the end of
                        // the stream.
                        while (!string.IsNullOrEmpty(reader.ReadLine()))
                        {
                        }
                        if (heldLogin == null)
                        {
                            heldLogin = client;
                        }
                        else
                        {
                            answer(client, "401 Unauthorized");
                        }
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
            try
            {
                MainForm form = new MainForm();
                form.Show();
                PumpUntil(() => heldLogin != null);
                // the same camera written another way, so the address differs
                Find<TextBox>(form, "tbIP").Text = "127.000.000.001";
                Find<Button>(form, "btnSetIp").PerformClick();
                // The new address gets 401 from the same listener, so the form shows not
                // connected.
                PumpUntil(() => Find<Label>(form, "lblStatus").Text == "Не подключена");

                // Releases the old login with success; the second of pumping gives any late
                // handler time to overwrite the status, which must not happen.
                answer(heldLogin, "200 OK");
                DateTime until = DateTime.Now.AddSeconds(1);
                PumpUntil(() => DateTime.Now > until);
                Assert.Equal("Не подключена", Find<Label>(form, "lblStatus").Text);
                Assert.False(Find<Button>(form, "btnStartUpgrade").Enabled);
                form.Close();
            }
            finally
            {
                // Frees port 8000 for the next test and, by making AcceptTcpClient throw, ends the
                // accept thread.
                camera.Stop();
            }
        }

        [Fact]
        public void FlashWritesNewKeysAndResultDialogDeliversKey()
        {
            string savedPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            string copied = null;
            using (CameraServer camera = new CameraServer())
            {
                MainForm form = OpenConnected();
                FlashResult result = Flash(form, dialog =>
                {
                    ClickButton(dialog, "Скопировать ключ в буфер обмена");
                    copied = Clipboard.GetText();
                    // Registered inside the result handler, so it waits for the next shown window
                    // that is neither of the two forms.
                    WhenShown(f => !(f is MainForm || f is UpgradeResultForm), save =>
                    {
                        // The exact-type filter skips ComboBox subclasses; the last plain one
                        // receives the file name.
                        save.Controls.OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox)).Text = savedPath;
                        ClickButton(save, "Save");
                    });
                    ClickButton(dialog, "Сохранить ключ в файл");
                });

                string[] keys = camera.Files[KeysFile].Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal("Процедура прошивки камеры завершена успешно.", result.Header);
                Assert.True(result.KeyShown);
                Assert.Equal(100, result.MaxProgress);
                // The 1000 bytes written by the constructor.
                Assert.Equal(1000, camera.FirmwareSize);
                Assert.Equal(2, keys.Length);
                Assert.NotEqual(keys[0], keys[1]);
                Assert.Equal(keys[0], result.Key);
                Assert.Equal(keys[0], copied);
                Assert.Equal(keys[0], File.ReadAllText(savedPath));
                Assert.False(camera.Telnet);
                // Left untouched, cbDhcp leads to DHCP being switched on; the held-keys test
                // unchecks it and expects false.
                Assert.True(camera.Dhcp);
                // logout.cgi is not filtered out, so this list also says flashing sends no logout.
                Assert.Equal(new[]
                    {
                        "GET /cgi-bin/config.cgi?action=restore", "GET /cgi-bin/config.cgi?action=set&Telnet=true",
                        "GET /cgi-bin/config.cgi?action=set&Telnet=false", "GET /cgi-bin/config.cgi?action=set&Dhcp=true",
                        "GET /cgi-bin/config.cgi?action=restore", "GET /cgi-bin/reboot.cgi"
                    },
                    camera.Commands.Where(c => !c.Contains("upgrade.cgi") && !c.Contains("login.cgi")));
            }
        }

        [Fact]
        public void FlashKeepsHeldKeysAndAsksBeforeClosing()
        {
            using (CameraServer camera = new CameraServer())
            {
                camera.Files[KeysFile] = HeldKeys;
                MainForm form = OpenConnected();
                Find<CheckBox>(form, "cbDhcp").Checked = false;
                bool asked = false;
                // Runs once the bar moves: closing mid-flash must ask first, and Cancel must keep
                // the form alive while flashing goes on.
                FlashResult result = Flash(form, null, () =>
                {
                    WhenShown(f => f.Text == "Процедура прошивки камеры не завершена!", box =>
                    {
                        asked = true;
                        ClickButton(box, "Cancel");
                    });
                    form.Close();
                    Assert.False(form.IsDisposed);
                });

                Assert.True(asked);
                Assert.Equal("AAAABBBBCCCCDDDD", result.Key);
                Assert.Equal(HeldKeys, camera.Files[KeysFile]);
                Assert.False(camera.Dhcp);
            }
        }

        [Fact]
        public void FlashWithChangeKeyBoxWritesNewKeys()
        {
            using (CameraServer camera = new CameraServer())
            {
                camera.Files[KeysFile] = HeldKeys;
                MainForm form = OpenConnected();
                // With this box checked, the held keys are replaced.
                Find<CheckBox>(form, "changeKeyCamera").Checked = true;
                FlashResult result = Flash(form);

                // The first 16 characters are the Key1 line.
                Assert.Equal(camera.Files[KeysFile].Substring(0, 16), result.Key);
                Assert.NotEqual(HeldKeys, camera.Files[KeysFile]);
            }
        }

        [Fact]
        public void FlashWithoutFirmwareShowsFailure()
        {
            File.Delete(FirmwarePath);
            using (CameraServer camera = new CameraServer())
            {
                FlashResult result = Flash(OpenConnected());

                Assert.Equal("Процедура прошивки камеры завершена неудачно.", result.Header);
                Assert.False(result.KeyShown);
                // A missing firmware file must stop the flash before any upload.
                Assert.DoesNotContain("POST /cgi-bin/upgrade.cgi", camera.Commands);
            }
        }

        [Fact]
        public void CameraGoneWhileFlashingShowsFailure()
        {
            // Not in a using block: whileFlashing disposes it, which closes the HTTP listener so
            // the next state poll fails.
            CameraServer camera = new CameraServer();
            FlashResult result = Flash(OpenConnected(), null, camera.Dispose);

            Assert.Equal("Процедура прошивки камеры завершена неудачно.", result.Header);
            Assert.False(result.KeyShown);
            // The bar moved before the camera went away and never reached 100.
            Assert.InRange(result.MaxProgress, 1, 99);
        }

        [Fact]
        public void HiddenButtonPrintsCameraKeys()
        {
            using (CameraServer camera = new CameraServer())
            {
                camera.Files[KeysFile] = HeldKeys;
                MainForm form = OpenConnected();
                StringWriter output = new StringWriter();
                TextWriter console = Console.Out;
                // Console output is captured and restored in finally, so later tests write to the
                // real console.
                Console.SetOut(output);
                try
                {
                    // The handler is private and its button hidden, so it is invoked directly with
                    // a null sender.
                    typeof(MainForm).GetMethod("button1_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(form, new object[] { null, EventArgs.Empty });
                }
                finally
                {
                    Console.SetOut(console);
                }

                Assert.Contains("AAAABBBBCCCCDDDD - EEEEFFFFGGGGHHHH", output.ToString());
                form.Close();
            }
        }
    }
}
