namespace ReaderUtils
{
    /// <summary>
    /// The saved settings of one FormMain. The program keeps these in instances.xml.
    /// </summary>
    public class Instance
    {
        public string name = string.Empty;
        public string MySQLServer = string.Empty;
        public string MySQLUserid = string.Empty;
        public string MySQLPassword = string.Empty;
        public string DatabaseName = string.Empty;
        public int clockInterval = 1;
        public bool enabled = false;
        public string flowURL = string.Empty;
        public string contentGroup = string.Empty;
        public string accessToken = string.Empty;
        public string locations = string.Empty;
    }
}
