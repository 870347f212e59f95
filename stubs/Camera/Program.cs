// Stand-in for the IP camera: serves the camera's protocol on 127.0.0.1 until the process is killed.
using System;
using System.Threading;

namespace Camera
{
    internal static class Program
    {
        private static void Main()
        {
            using (new CameraServer())
            {
                Console.WriteLine("Камера-заглушка: HTTP 127.0.0.1:8000, telnet 127.0.0.1:23, admin/admin");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
