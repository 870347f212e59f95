namespace BusinessLogics
{
    /// <summary>
    /// The camera: its address, its credentials and the two keys that TelnetClient reads or writes.
    /// </summary>
    public class Device
    {
        public string IpAddress { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Key1 { get; set; }
        public string Key2 { get; set; }
    }
}
