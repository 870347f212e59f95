/*
 * Each public call opens a new telnet connection through Execute, which answers the login and
 * password prompts, sends the commands one by one, collects each answer up to the shell prompt and
 * then sends exit. ReadUntil reads byte by byte, so if the camera closes the connection instead of
 * showing the expected prompt, the call fails with IOException.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace BusinessLogics
{
    /// <summary>
    /// Reads and writes the camera's keys over telnet, which SetTelnet must have turned on.
    /// </summary>
    public class TelnetClient
    {
        /// <summary>
        /// Fixed; Device.Port is used only for HTTP.
        /// </summary>
        private const int TelnetPort = 23;
        /// <summary>
        /// KeyGenerator.GenerateKey(13) gives 13 random and 3 check characters, exactly this
        /// length.
        /// </summary>
        private const int KeyLength = 16;
        private const string Prompt = "# ";
        private const string KeysFile = "/mnt/mtd/keys";

        // чтение ключей камеры в device; false, если на камере нет двух ключей
        public bool ReadKeysToDevice(Device device)
        {
            // Empty entries are dropped, so the trailing CRLF adds no third key; any single line,
            // such as an error message, gives false.
            string[] keys = Execute(device, "cat " + KeysFile)[0]
                .Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (keys.Length != 2 || keys[0].Length != KeyLength || keys[1].Length != KeyLength)
            {
                return false;
            }

            device.Key1 = keys[0];
            device.Key2 = keys[1];
            return true;
        }

        // запись ключей на камеру, Key1 первой строкой, Key2 второй
        public void WriteKeysToDevice(Device device, string key1, string key2)
        {
            // The first echo truncates the file and the second appends, so the file ends up
            // holding exactly the two keys.
            Execute(device,
                    string.Format("echo {0} > {1}", key1, KeysFile),
                    string.Format("echo {0} >> {1}", key2, KeysFile));
            // Set only after both commands returned their prompts; if Execute throws, the device
            // keeps its old keys.
            device.Key1 = key1;
            device.Key2 = key2;
        }

        // вход на камеру и выполнение команд; возвращает ответы без приглашения
        private static string[] Execute(Device device, params string[] commands)
        {
            using (TcpClient client = new TcpClient(device.IpAddress, TelnetPort))
            using (NetworkStream stream = client.GetStream())
            {
                ReadUntil(stream, "login: ");
                Send(stream, device.UserName);
                ReadUntil(stream, "Password: ");
                Send(stream, device.Password);
                ReadUntil(stream, Prompt);

                string[] answers = new string[commands.Length];
                for (int i = 0; i < commands.Length; i++)
                {
                    Send(stream, commands[i]);
                    string answer = ReadUntil(stream, Prompt);
                    // Drops the trailing prompt; an echo answers with an empty string.
                    answers[i] = answer.Substring(0, answer.Length - Prompt.Length);
                }
                Send(stream, "exit");
                return answers;
            }
        }

        private static void Send(NetworkStream stream, string line)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(line + "\r\n");
            stream.Write(bytes, 0, bytes.Length);
        }

        // чтение до ожидаемого окончания; закрытое камерой соединение - ошибка
        private static string ReadUntil(NetworkStream stream, string end)
        {
            StringBuilder text = new StringBuilder();
            while (!text.ToString().EndsWith(end))
            {
                int value = stream.ReadByte();
                if (value < 0)
                {
                    throw new IOException(string.Format("Камера закрыла соединение telnet: {0}", text));
                }
                text.Append((char)value);
            }
            return text.ToString();
        }
    }
}
