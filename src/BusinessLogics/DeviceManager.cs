/*
 * Sends Basic-authenticated HTTP requests to the camera's CGI paths, one per public method, all
 * through Request. StartUpgrade uploads the firmware and then hands over to a background thread.
 * That thread polls the upgrade state every 500 ms and raises both events on itself, not on the
 * caller's thread.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace BusinessLogics
{
    /// <summary>
    /// HTTP client of the camera. Each method throws when the camera does not answer with 2xx.
    /// </summary>
    public class DeviceManager
    {
        private const string FirmwareFileName = "firmware.bin";
        /// <summary>
        /// Milliseconds; the sleep comes before each poll, so the first state is read about half a
        /// second after the upload returns.
        /// </summary>
        private const int UpgradeStateInterval = 500;

        public event EventHandler<UpgradeProgressChangedEventArgs> UpgradeProgressChanged;
        public event EventHandler<UpgradeFinishedEventArgs> UpgradeFinished;

        public void Login(Device device)
        {
            Request(device, "/cgi-bin/login.cgi", null);
        }

        public void Logout(Device device)
        {
            Request(device, "/cgi-bin/logout.cgi", null);
        }

        // загрузка прошивки на камеру и запуск опроса прогресса прошивки
        public void StartUpgrade(Device device)
        {
            // A missing file throws here, before any request, so nothing is uploaded and no
            // polling starts.
            byte[] firmware = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FirmwareFileName));
            Request(device, "/cgi-bin/upgrade.cgi", firmware);

            // Started only after the upload request succeeded; a failed upload throws to the
            // caller and UpgradeFinished is never raised.
            Thread upgradeStateThread = new Thread(() => WatchUpgradeState(device));
            upgradeStateThread.IsBackground = true;
            upgradeStateThread.Start();
        }

        public void RestoreConfig(Device device)
        {
            Request(device, "/cgi-bin/config.cgi?action=restore", null);
        }

        public void SetTelnet(Device device, bool isEnabled)
        {
            Request(device, "/cgi-bin/config.cgi?action=set&Telnet=" + (isEnabled ? "true" : "false"), null);
        }

        public void SetDhcp(Device device, bool isEnabled)
        {
            Request(device, "/cgi-bin/config.cgi?action=set&Dhcp=" + (isEnabled ? "true" : "false"), null);
        }

        public void Reboot(Device device)
        {
            Request(device, "/cgi-bin/reboot.cgi", null);
        }

        // опрос прогресса прошивки до 100 или до ошибки; UpgradeFinished вызывается один раз
        private void WatchUpgradeState(Device device)
        {
            int progress = 0;
            try
            {
                // Ends only when the camera reports 100 or more; a reply of 110 also stops the
                // loop, but then counts as a failure below.
                while (progress < 100)
                {
                    Thread.Sleep(UpgradeStateInterval);
                    // A failed request or a non-numeric reply throws, which the empty catch turns
                    // into the end of polling at the last progress.
                    int state = int.Parse(Request(device, "/cgi-bin/upgrade.cgi?action=getState", null).Trim());
                    // Only changed values are reported: replies 30, 30, 40 raise two events.
                    if (state != progress)
                    {
                        progress = state;
                        EventHandler<UpgradeProgressChangedEventArgs> progressChanged = UpgradeProgressChanged;
                        if (progressChanged != null)
                        {
                            progressChanged(this, new UpgradeProgressChangedEventArgs { Progress = progress });
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reached once per thread; success means the last accepted value is exactly 100, so a
            // camera lost at 40 reports false.
            EventHandler<UpgradeFinishedEventArgs> finished = UpgradeFinished;
            if (finished != null)
            {
                finished(this, new UpgradeFinishedEventArgs { IsFinishedSuccessfully = progress == 100 });
            }
        }

        // запрос к камере с Basic-авторизацией; body, если задан, отправляется методом POST
        private static string Request(Device device, string pathAndQuery, byte[] body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(
                string.Format("http://{0}:{1}{2}", device.IpAddress, device.Port, pathAndQuery));
            // The header is sent with the first request instead of waiting for a 401 challenge;
            // non-ASCII characters in the credentials become '?'.
            request.Headers[HttpRequestHeader.Authorization] = "Basic " +
                Convert.ToBase64String(Encoding.ASCII.GetBytes(device.UserName + ":" + device.Password));
            if (body != null)
            {
                request.Method = "POST";
                request.ContentType = "application/octet-stream";
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(body, 0, body.Length);
                }
            }

            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
