/*
 * Checks KeyGenerator's check characters by recomputing them independently, and runs TelnetClient
 * and DeviceManager against an in-process CameraServer on 127.0.0.1.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;

using BusinessLogics;
using Camera;
using Xunit;

namespace GarlaVio.Tests
{
    public class BusinessLogicsTests
    {
        private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        [Fact]
        public void GeneratedKeyHasCheckCharactersAndDiffers()
        {
            string key = new KeyGenerator().GenerateKey(13);
            // Weights run from 1 to 13 by position, and the sum is reduced modulo 36^3 = 46656.
            int sum = Enumerable.Range(0, 13).Sum(i => (i + 1) * Alphabet.IndexOf(key[i])) % (36 * 36 * 36);
            // Base-36 digits, most significant first: a sum of 1300 gives 1, 0 and 4, so the check
            // is "BAE".
            string check = new string(new[] { Alphabet[sum / 1296], Alphabet[sum / 36 % 36], Alphabet[sum % 36] });

            Assert.Equal(16, key.Length);
            Assert.True(key.All(c => Alphabet.Contains(c)));
            Assert.Equal(check, key.Substring(13));
            Assert.NotEqual(key, new KeyGenerator().GenerateKey(13));
        }

        [Fact]
        public void CameraWithoutKeysOrWithOtherCredentials()
        {
            Device device = new Device { IpAddress = "127.0.0.1", Port = 8000, UserName = "admin", Password = "admin" };
            using (CameraServer camera = new CameraServer())
            {
                // Telnet has to be switched on over HTTP before TelnetClient can connect.
                DeviceManagerHelper.GetDeviceManager(device).SetTelnet(device, true);
                Assert.False(new TelnetClient().ReadKeysToDevice(device));
                camera.Files["/mnt/mtd/keys"] = "SHORT\r\n";
                Assert.False(new TelnetClient().ReadKeysToDevice(device));
                Assert.Null(device.Key1);

                device.Password = "wrong";
                // With the wrong password the connection closes before the shell prompt, so
                // ReadUntil throws.
                Assert.Throws<IOException>(() => new TelnetClient().ReadKeysToDevice(device));
                Assert.Throws<WebException>(() => DeviceManagerHelper.GetDeviceManager(device).Login(device));
                Assert.False(camera.LoggedIn);
            }
        }
    }
}
