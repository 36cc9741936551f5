// Stand-in for the maker's BLSoft library (not served): AgentStatus records a reader's heartbeat
// in the agent_status table (src/schema.sql), one row per module and machine, updated at each beat.
using System;
using MySql.Data.MySqlClient;

namespace BLSoft
{
    public class AgentStatus
    {
        private readonly string connString;

        public string ModuleName { get; set; }

        public AgentStatus(string server, int port, string database, string userid, string password)
        {
            connString = new MySqlConnectionStringBuilder
            {
                Server = server,
                Port = (uint)port,
                Database = database,
                UserID = userid,
                Password = password
            }.ConnectionString;
        }

        /// <summary>
        /// ok says whether the reader is well, message what it is doing, and interval how many
        /// minutes pass until its next beat. A failed beat goes to the error log.
        /// </summary>
        public void HeartBeat(bool ok, string message, int interval)
        {
            try
            {
                using (MySqlConnection conn = new MySqlConnection(connString))
                using (MySqlCommand cmd = new MySqlCommand("INSERT INTO agent_status (module, machine, ok, message, intervalMinutes, beat) " +
                    "VALUES (@module, @machine, @ok, @message, @interval, NOW()) " +
                    "ON DUPLICATE KEY UPDATE ok=@ok, message=@message, intervalMinutes=@interval, beat=NOW()", conn))
                {
                    cmd.Parameters.AddWithValue("@module", ModuleName);
                    cmd.Parameters.AddWithValue("@machine", Environment.MachineName);
                    cmd.Parameters.AddWithValue("@ok", ok);
                    cmd.Parameters.AddWithValue("@message", message);
                    cmd.Parameters.AddWithValue("@interval", interval);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Fatal, string.Format("{0}: Heartbeat failed: {1}", ModuleName, ex.Message));
            }
        }
    }
}
