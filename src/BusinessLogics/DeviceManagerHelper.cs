namespace BusinessLogics
{
    public static class DeviceManagerHelper
    {
        // создание менеджера, через который приложение работает с камерой
        public static DeviceManager GetDeviceManager(Device device)
        {
            return new DeviceManager();
        }
    }
}
