/*
 * Watches whether a camera accepts a login, then runs a firmware upgrade through DeviceManager
 * followed by camera setup, and reports the outcome in a modal result dialog. On load, SetDevice
 * builds the Device and its manager from the address box, and a one-shot timer runs
 * AuthorizationTimerCallback on a pool thread, which logs in and schedules another try every five
 * seconds while login fails. UpdateStatus brings each state to the UI thread and allows upgrading
 * only when connected. An upgrade goes PrepareUpgrade, StartUpgrade, then the manager's
 * UpgradeFinished event, whose handler configures the camera and calls CompleteUpgrade; closing
 * the result dialog closes this form.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using BusinessLogics;

namespace GarlaVio
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Delay in milliseconds before the next login attempt after a failure; the timer never
        /// repeats by itself, so each retry is scheduled explicitly.
        /// </summary>
        private const int AuthorizationTimerInterval = 5000;
        /// <summary>
        /// Guards _device and _deviceManager as a pair, because SetDevice on the UI thread can
        /// replace both while the timer callback reads them on a pool thread.
        /// </summary>
        private readonly object _deviceUpdateLockObject = new object();

        private System.Threading.Timer _authorizationTimeoutTimer;
        private Device _device;
        private DeviceManager _deviceManager;
        /// <summary>
        /// Volatile because CompleteUpgrade can run on the thread that raises UpgradeFinished,
        /// while MainForm_FormClosing reads the flag on the UI thread.
        /// </summary>
        private volatile bool _isUpgradeInProgress;
        private string _upgradeMessage = string.Empty;

        /// <summary>
        /// Null while an upgrade runs, and also after a failed or aborted upgrade; false once any
        /// setup step fails; true only when every setup step succeeded. CompleteUpgrade treats null
        /// the same as false.
        /// </summary>
        private bool? _upgradeResult;
        /// <summary>
        /// Created once on load and reused as the result dialog.
        /// </summary>
        private UpgradeResultForm _upgradeResultForm;

        public MainForm()
        {
            InitializeComponent();
        }

        // обработчик загрузки формы
        private void MainForm_Load(object sender, EventArgs e)
        {
            _upgradeResultForm = new UpgradeResultForm();
            // The configured address replaces the designer default before the first Device is
            // built from the box.
            tbIP.Text = System.Configuration.ConfigurationManager.AppSettings["IpAddress"];
            SetDevice();
            // Created stopped, then fired once immediately; the callback alone decides whether
            // another run is scheduled.
            _authorizationTimeoutTimer =
                new System.Threading.Timer(AuthorizationTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
            _authorizationTimeoutTimer.Change(0, Timeout.Infinite);
        }

        private void SetDevice()
        {
            lock (_deviceUpdateLockObject)
            {
                // Every address change builds a new Device, so keys read later are stored on this
                // instance.
                _device = new Device
                {
                    IpAddress = tbIP.Text,
                    Port = 8000,
                    UserName = "admin",
                    Password = "admin"
                };
                // Replaced under the same lock as _device, so the callback never pairs a new
                // device with an old manager.
                _deviceManager = DeviceManagerHelper.GetDeviceManager(_device);
            }
        }

        // обработчик таймера авторизации камеры
        private void AuthorizationTimerCallback(object state)
        {
            // Cancels any pending run so that attempts cannot overlap while Login blocks; only the
            // failure path schedules the next one.
            _authorizationTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite);

            // Shows the yellow connecting state before the blocking Login call.
            UpdateStatus(null);
            string ipAddress;
            Device device;
            DeviceManager deviceManager;
            lock (_deviceUpdateLockObject)
            {
                // Snapshot of the device, its manager and its address; the address tells whether
                // btnSetIp replaced the device while Login was running.
                ipAddress = _device.IpAddress;
                device = _device;
                deviceManager = _deviceManager;
            }

            try
            {
                // Login runs outside the lock so btnSetIp can swap the device meanwhile; the
                // snapshot keeps this attempt on one device and manager pair.
                deviceManager.Login(device);
                lock (_deviceUpdateLockObject)
                {
                    // The address changed, so this success belongs to the old device.
                    if (ipAddress != _device.IpAddress)
                    {
                        return;
                    }
                }
                // Success schedules no further attempt: the status stays connected until the
                // address is changed.
                UpdateStatus(true);
            }
            catch (Exception)
            {
                lock (_deviceUpdateLockObject)
                {
                    // A failure of the replaced device must neither show red nor start a second
                    // retry chain beside the one btnSetIp already started.
                    if (ipAddress != _device.IpAddress)
                    {
                        return;
                    }
                }

                UpdateStatus(false);
                // For example, a camera unreachable at startup is retried every 5000 ms until
                // Login succeeds or the address changes.
                _authorizationTimeoutTimer.Change(AuthorizationTimerInterval, Timeout.Infinite);
            }
        }

        // обновление статуса подключения к камере
        public void UpdateStatus(bool? status)
        {
            // Called from both the timer thread and the UI thread; Invoke blocks the caller until
            // the UI thread has applied the update.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => UpdateStatus(status)));
                return;
            }
            
            if (null == status)
            {
                lblStatus.Text = "Подключение";
            }
            else
            {
                lblStatus.Text = status.Value ? "Подключена" : "Не подключена";
            }
            if (null == status)
            {
                statusPanel.BackColor = System.Drawing.Color.Yellow;
            }
            else
            {
                statusPanel.BackColor = status.Value ? 
                    System.Drawing.Color.SpringGreen : System.Drawing.Color.OrangeRed;
            }

            // Upgrade button and DHCP checkbox are enabled only for true; null (connecting) and
            // false disable both.
            btnStartUpgrade.Enabled = cbDhcp.Enabled = null != status && status.Value;
        }

        // обработчик закрытия формы
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_isUpgradeInProgress)
            {
                // запрос подтверждения выхода во время процедуры прошивки камеры
                if (MessageBox.Show(
                        "Закрытие приложения до окончания процедуры может привести к выходу из строя камеры. Подтвердите выход из приложения",
                        "Процедура прошивки камеры не завершена!",
                        MessageBoxButtons.OKCancel) != DialogResult.OK)
                {
                    // Any answer other than OK keeps the form open; outside an upgrade the form
                    // closes without asking.
                    e.Cancel = true;
                    return;
                }
            }
        }

        // обработчик нажатия "Прошить"
        private void btnStartUpgrade_Click(object sender, EventArgs e)
        {
            // Handlers are attached before StartUpgrade so that progress or completion events
            // raised during it are not missed.
            PrepareUpgrade();

            try
            {
                _deviceManager.StartUpgrade(_device);
            }
            catch (Exception)
            {
                // Here _upgradeResult is still null, so CompleteUpgrade shows the failure dialog.
                CompleteUpgrade();
            }
        }

        // подготовка к процедуре прошивки
        private void PrepareUpgrade()
        {
            // Set first so that closing the form from now on asks for confirmation.
            _isUpgradeInProgress = true;
            btnSetIp.Enabled = false;
            btnStartUpgrade.Enabled = false;
            _upgradeResult = null;
            _upgradeMessage = string.Empty;

            // Removing before adding leaves exactly one subscription per handler even if the
            // upgrade is started more than once.
            _deviceManager.UpgradeProgressChanged -= DeviceManagerOnUpgradeProgressChanged;
            _deviceManager.UpgradeProgressChanged += DeviceManagerOnUpgradeProgressChanged;
            _deviceManager.UpgradeFinished -= DeviceManagerOnUpgradeFinished;
            _deviceManager.UpgradeFinished += DeviceManagerOnUpgradeFinished;
        }

        // процедура завершения процедуры прошивки
        private void CompleteUpgrade()
        {
            // Handlers are detached before the dialog so late manager events no longer touch this
            // form.
            _isUpgradeInProgress = false;
            _deviceManager.UpgradeProgressChanged -= DeviceManagerOnUpgradeProgressChanged;
            _deviceManager.UpgradeFinished -= DeviceManagerOnUpgradeFinished;

            // After the result dialog closes the main form closes too, so a session ends after one
            // upgrade attempt.
            _upgradeResultForm.FormClosed += OnApplicationExit;

            Invoke(new MethodInvoker(() =>
                {
                    upgradeProgressBar.Value = 0;
                    // Both buttons stay disabled whatever the result, since the application closes
                    // once the dialog is dismissed.
                    btnSetIp.Enabled = false;
                    btnStartUpgrade.Enabled = false;

                    _upgradeResultForm.btnCopyKeyToClipBoard.Visible = 
                        _upgradeResultForm.btnSaveKeyToFile.Visible = _upgradeResult.HasValue && _upgradeResult.Value;
                    _upgradeResultForm.lblSeparator1.Visible = _upgradeResultForm.lblSeparator2.Visible = _upgradeResultForm.lblSeparator3.Visible = _upgradeResult.HasValue && _upgradeResult.Value;
                    _upgradeResultForm.tbKeyPart1.Visible = _upgradeResultForm.tbKeyPart2.Visible = _upgradeResultForm.tbKeyPart3.Visible = _upgradeResultForm.tbKeyPart4.Visible = _upgradeResult.HasValue && _upgradeResult.Value;

                    // Key1 must be at least 16 characters or Substring throws; it is shown as
                    // characters 0-3, 4-7, 8-11 and 12-15 in four boxes.
                    if (_upgradeResult.HasValue && _upgradeResult.Value)
                    {
                        _upgradeResultForm.Key1 = _device.Key1;
                        _upgradeResultForm.lblHeader.Text = "Процедура прошивки камеры завершена успешно.";
                        _upgradeResultForm.richTextBox.Text =
                            "Внимание! Обязательно сохраните сгенерированный приложением 16-значный ключ активации. Данный ключ Вам потребуется при подключении камеры к сервису LanmeTia.";
                        _upgradeResultForm.tbKeyPart1.Text = _device.Key1.Substring(0, 4);
                        _upgradeResultForm.tbKeyPart2.Text = _device.Key1.Substring(4, 4);
                        _upgradeResultForm.tbKeyPart3.Text = _device.Key1.Substring(8, 4);
                        _upgradeResultForm.tbKeyPart4.Text = _device.Key1.Substring(12, 4);
                    }
                    else
                    {
                        _upgradeResultForm.lblHeader.Text = "Процедура прошивки камеры завершена неудачно.";
                        _upgradeResultForm.richTextBox.Text =
                            "Возможные причины неудачного завершения процедуры прошивки камеры:\n- Потеряна физическая связь с камерой (сетевой кабель отсоединен, на камере отсутствует питание).\n- Камера зависла, не отвечает долгое время.\n- Камера не может установить новую прошивку (выбрана неверная модель камеры, камера повреждена).\n- Невозможно авторизоваться на камере под учетными данными логин \"admin\" и пароль \"admin\". \nПодключите еще раз камеру к компьютеру и повторите процедуру прошивки камеры.";
                    }
                    // ShowDialog inside Invoke keeps the calling thread waiting until the user
                    // closes the dialog.
                    _upgradeResultForm.ShowDialog();
                }
            ));
        }

        // обработчик закрытия формы процедуры прошивки
        private void OnApplicationExit(object sender, EventArgs e)
        {
            try
            {
                // Posted, because a form does not close while the modal dialog that raised this
                // event is still open (Mono ignores the request).
                BeginInvoke(new MethodInvoker(Close));
            }
            catch (Exception)
            {
            }
        }

        // обработчик изменения статуса прогресса прошивки процесса прошивки
        private void DeviceManagerOnUpgradeProgressChanged(
            object sender, UpgradeProgressChangedEventArgs upgradeProgressChangedEventArgs)
        {
            // Progress arrives off the UI thread; the value must stay within the bar's default
            // 0-100 range, or ProgressBar throws.
            this.Invoke(new MethodInvoker(() =>
                {
                    upgradeProgressBar.Value = upgradeProgressChangedEventArgs.Progress;
                }
            ));
        }

        // обработчик завершения процесса прошивки
        private void DeviceManagerOnUpgradeFinished(
            object sender, UpgradeFinishedEventArgs upgradeFinishedEventArgs)
        {
            // A failed upgrade skips all setup and leaves _upgradeResult null, which produces the
            // failure dialog.
            if (upgradeFinishedEventArgs.IsFinishedSuccessfully)
            {
                // включаем текущую конфигурацию камеры на девайсе
                try
                {
                    // Each setup step has its own try, so a failing step sets the result to false
                    // and appends its message while the later steps still run.
                    _deviceManager.RestoreConfig(_device);
                }
                catch (Exception exception)
                {
                    _upgradeResult = false;

                    _upgradeMessage += exception.Message + System.Environment.NewLine;
                }

                // включаем устройству режим Telnet и записываем в него ключи камеры
                // и получаем сгенерированный 16-значный ключ
                bool isTelnetModeEnabled = false;
                try
                {
                    _deviceManager.SetTelnet(_device, true);
                    isTelnetModeEnabled = true;
                    TelnetClient telnetClient = new TelnetClient();
                    // New keys are written when the user asked for a key change or when no keys
                    // could be read from the camera; otherwise the keys read onto _device are
                    // kept.
                    if (changeKeyCamera.Checked || !telnetClient.ReadKeysToDevice(_device))
                    {
                        string key1 = new KeyGenerator().GenerateKey(13);
                        string key2 = new KeyGenerator().GenerateKey(13);
                        telnetClient.WriteKeysToDevice(_device, key1, key2);
                    }
                }
                catch (Exception exception)
                {
                    _upgradeResult = false;

                    _upgradeMessage += exception.Message + System.Environment.NewLine;
                }
                finally
                {
                    try
                    {
                        // Telnet is switched off again only if switching it on succeeded; an error
                        // while switching it off is ignored and does not change the result.
                        if (isTelnetModeEnabled)
                        {
                            _deviceManager.SetTelnet(_device, false);
                        }
                    }
                    catch
                    {
                    }
                }
                
                // устанавливаем DHCP-режим на камере
                try
                {
                    // Uses the checkbox state at this moment, read from the event thread, not the
                    // state when the upgrade started.
                    _deviceManager.SetDhcp(_device, cbDhcp.Checked);
                }
                catch (Exception exception)
                {
                    _upgradeResult = false;

                    _upgradeMessage += exception.Message + System.Environment.NewLine;
                }
                
                // перегружаем камеру, чтобы она применила конфигурацию
                try
                {
                    // RestoreConfig runs again after the Telnet and DHCP steps; if it throws,
                    // Reboot is skipped.
                    _deviceManager.RestoreConfig(_device);
                    _deviceManager.Reboot(_device);
                }
                catch (Exception exception)
                {
                    _upgradeResult = false;

                    _upgradeMessage += exception.Message + System.Environment.NewLine;
                }

                // The result becomes true only if no step above set it to false.
                if (!_upgradeResult.HasValue)
                {
                    _upgradeResult = true;
                }
            }

            CompleteUpgrade();
        }
        
        private void btnSetIp_Click(object sender, EventArgs e)
        {
            string ipAddressExpression = @"^(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$";

            // проверка введенного текста в textbox на корректность IP-адреса
            if (!System.Text.RegularExpressions.Regex.IsMatch(tbIP.Text, ipAddressExpression))
            {
                MessageBox.Show(
                    string.Format("Введённая строка\n{0}\nне является IP-адресом.\nИсправьте введенное значение.",
                                  tbIP.Text), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            
            // Polling stops before the old device is logged out and replaced; Logout errors are
            // ignored because the old camera may be unreachable.
            _authorizationTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite);

            try
            {
                _deviceManager.Logout(_device);
            }
            catch (Exception)
            {
            }
            SetDevice();
            // Polling restarts at once for the new address; an attempt still inside Login for the
            // old address discards its result through the address comparison.
            _authorizationTimeoutTimer.Change(0, Timeout.Infinite);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                _deviceManager.SetTelnet(_device, true);
                TelnetClient telnetClient = new TelnetClient();
                telnetClient.ReadKeysToDevice(_device);
                Console.WriteLine(_device.Key1 + " - " + _device.Key2 );
            }
            catch (Exception exception)
            {
                _upgradeResult = false;
                _upgradeMessage += exception.Message + System.Environment.NewLine;
            }
        }
    }
}
